/*
 * Spawns the car chosen in PlayerPrefs at this point's position and rotation, and makes the camera
 * follow it.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour
{


    public Transform[] carList;

    public AutoCam autoCam;

    public string playerCarOption_Name;

    // Use this for initialization
    void Awake()
    {
        int selectCarID = 0;
        // Without a saved choice the first car is used, and any saved value must be a valid index
        // into carList.
        if (PlayerPrefs.HasKey(playerCarOption_Name))
        {
            selectCarID = PlayerPrefs.GetInt(playerCarOption_Name);
        }


        Transform playercarInstance = Instantiate(carList[selectCarID], transform.position, transform.rotation) as Transform;
        autoCam.SetTarget(playercarInstance);
    }
}
