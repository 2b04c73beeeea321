using UnityEngine;

/// <summary>
/// On the MAIN object of the garage: a watched reward video adds reward to the player's coins.
/// </summary>
public class GarageController : MonoBehaviour
{
	public int reward = 100;
	public string playerCoins_Name = "coins";

	public void FreeCoinsReward()
	{
		PlayerPrefs.SetInt(playerCoins_Name, PlayerPrefs.GetInt(playerCoins_Name) + reward);
	}
}
