/*
 * Holds whether a car is locked and the price to unlock it.
 */
using UnityEngine;

public class CarLocked : MonoBehaviour
{
    public bool carLocked;
    public int carPrice;
}
