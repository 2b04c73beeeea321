/*
 * Configures AdColony in Start when the inspector flag asks for it, and can then show a video,
 * falling back to a Chartboost interstitial when no video is available; initIsReady tells the
 * scene loader that setup has run.
 */
using UnityEngine;

public class ADCVideoZone 
{
	public ADCVideoZone (string newZoneId, ADCVideoZoneType newVideoZoneType)
	{
		zoneId = newZoneId;
		zoneType = newVideoZoneType;
	}
	
	public ADCVideoZoneType zoneType;
	public string zoneId = string.Empty;
}

public class AdcolonyAdis : MonoBehaviour {

	public string version;
	public string appId;
	public string zoneInterstitial;

	public bool initAdcolonyAds;
	public bool showAdcolonyAds;
	public bool onlyOneRequestForAds;

	/// <summary>
	/// Not serialized, so it starts false in every scene.
	/// </summary>
	[System.NonSerialized]
	public bool initIsReady;

	// Use this for initialization
	void Start () 
	{
		if(initAdcolonyAds)
		{
			AdColony.Configure(version, appId, zoneInterstitial); 
			initIsReady = true;
		}
		if(showAdcolonyAds)
			ShowAdColony();
		if(onlyOneRequestForAds)
			AdColony.ShowVideoAd(zoneInterstitial);
	}
	
	private void ShowAdColony()
	{
		if(AdColony.IsVideoAvailable(zoneInterstitial))
			AdColony.ShowVideoAd(zoneInterstitial);
		else
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}
}
