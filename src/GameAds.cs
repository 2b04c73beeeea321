using UnityEngine;

public class GameAds : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}
}
