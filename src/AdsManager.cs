/*
 * Routes requests for ads from points in the game to Chartboost, AdColony and Unity Ads, and
 * passes rewarded-video results on to the garage. One instance survives scene loads. Start
 * initialises the networks whose ids are set and can then move on to another scene. ShowAds picks
 * a network per Location and checks the matching inspector flag. ShowAdsReward starts a rewarded
 * video whose reward arrives later through RewardUser or OnV4VCResult, and the Chartboost handlers
 * tell a LevelLoader in the preview scene to wait while an interstitial is on screen.
 */
using UnityEngine;
using System;
using System.Collections;
using ChartboostSDK;

public enum Location
{
    MainMenu,
    Garage,
    Preview,
    Pause,
    MissionEnd,
    Quit,
    MoreGames
}

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance {get; private set;}

    public string unityadsGameId;
	public string bundleVersion;
	public string adcolonyAppId;
	public string adcolonyZone;
	public string adcolonyZoneV4VC;
	public string unityadsZoneV4VC;
	public bool adsInMainMenu;
	public bool adsInGarage;
	public bool adsInPreview;
	public bool adsAtPause;
	public bool adsAtMissionEnd;
    public bool adsAtQuit;

	[System.NonSerialized]
	public bool isMoreGames;

    public bool autoLoadNextScene;
    public string levelName;
	public GameObject chartboostPrefab;
	
	void Awake()
	{
		// The Chartboost object is created before the duplicate check and parented here, so a
		// duplicate manager destroys its own copy along with itself.
		GameObject obj = (GameObject)Instantiate(chartboostPrefab, Vector3.zero, Quaternion.identity);
		obj.transform.parent = transform;
		obj.name = "Chartboost";

       
		// Instance is a Unity object, so this test is false until the first manager has set it.
		if (Instance)
			DestroyImmediate(gameObject);
		else 
        {
			DontDestroyOnLoad(gameObject);
            Instance = this;
		}
	}

	
    void OnEnable()
    {
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
    }

    void OnDisable()
    {
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
    }
	
    void Start()
    {
        // Each network is set up only when its id is non-empty. AdColony gets both the
        // interstitial zone and the rewarded zone in one call, and its rewarded callback is
        // attached right after.
        if (unityadsGameId != null && !unityadsGameId.Equals(string.Empty))
            UnityEngine.Advertisements.Advertisement.Initialize(unityadsGameId, false);
        if (adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty))
        {
            AdColony.Configure(bundleVersion, adcolonyAppId, new string[]{adcolonyZone,adcolonyZoneV4VC});
            AdColony.OnV4VCResult = OnV4VCResult;
        }

        // The load runs after initialisation, and the manager itself survives it because of
        // DontDestroyOnLoad.
        if (autoLoadNextScene)
            Application.LoadLevel(levelName);
    }

    public void ShowAds(Location loc)
	{
		// Every Location except MoreGames is gated by its inspector flag, and a false flag shows
		// nothing.
		switch(loc)
		{
            case Location.MainMenu:
				if (adsInMainMenu)
				{
                    // The main menu prefers an AdColony video and falls back to a Chartboost
                    // interstitial when no video is available.
                    if (AdColony.IsVideoAvailable(adcolonyZone))
                    {
                        AdColony.ShowVideoAd(adcolonyZone);
                    }
                    else
                    {
						Chartboost.showInterstitial(CBLocation.Default);
                    }
				}
                break;
            case Location.Garage:
                if (adsInGarage)
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
                break;
            case Location.Preview:
                if (adsInPreview)
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
                break;
            case Location.Pause:
                if (adsAtPause)
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
                break;
            case Location.MissionEnd:
                if (adsAtMissionEnd)
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
                break;
            case Location.Quit:
                if (adsAtQuit)
				{
					if (UnityEngine.Advertisements.Advertisement.isReady())
					{
						UnityEngine.Advertisements.Advertisement.Show();
					}
					// The app quits 5 seconds later whether or not a Unity ad was shown.
					Invoke("ExitFromApp", 5);
				}
                break;
            case Location.MoreGames:
				// MoreGames ignores the inspector flags and shows both a Unity ad, if one is
				// ready, and the Chartboost more-apps page.
				isMoreGames = true;
				if (UnityEngine.Advertisements.Advertisement.isReady())
				{
					UnityEngine.Advertisements.Advertisement.Show();
				}
                Chartboost.showMoreApps(CBLocation.Default);
                StartCoroutine("DisableMoreGames");
                break;
		}
	}


	
	/// <summary>
	/// Clears isMoreGames after 60 seconds. A second MoreGames call within that time starts another
	/// timer, so the flag clears 60 seconds after the earlier call.
	/// </summary>
	IEnumerator DisableMoreGames()
	{
		yield return new WaitForSeconds(60f);
		isMoreGames = false;
	}

	/// <summary>
	/// Returns true when a rewarded video was started, trying Unity Ads first and AdColony second,
	/// and false when neither has one ready. The coins are granted later by the callbacks, not by
	/// this return value.
	/// </summary>
	public bool ShowAdsReward()
	{
        bool result;

		if(UnityAdsHelper.IsReady(unityadsZoneV4VC))
		{	
			result = true;
			UnityAdsHelper.ShowAd(unityadsZoneV4VC,RewardUser);
		}
		else if(AdColony.IsV4VCAvailable(adcolonyZoneV4VC))
		{			
			result = true;
			AdColony.OfferV4VC(true,adcolonyZoneV4VC);
		}
		else
		{
            result = false;
        }

        return result;
	}
	
	private void RewardUser()
	{
		// Both reward paths look up the object tagged MAIN, so a reward only pays out in a scene
		// that has a GarageController on that object.
		GameObject.FindGameObjectWithTag("MAIN").GetComponent<GarageController>().FreeCoinsReward();
	}	
	
	private void OnV4VCResult(bool success, string name, int amount)
	{	
		if(success)
		{
		  GameObject.FindGameObjectWithTag("MAIN").GetComponent<GarageController>().FreeCoinsReward();
		}
	}
	
    private void didCloseInterstitial(CBLocation location)
	{
		GameObject prevCntrl = null;

		try
		{
			prevCntrl = GameObject.Find("PreviewSceneController");
		}
		catch
		{
		}

		// The lookup by name finds nothing outside the preview scene, so these handlers do nothing
		// there. On display WaitAds gets true, and on close it gets false.
		if(prevCntrl)
		{
			prevCntrl.GetComponent<LevelLoader>().WaitAds(false);
		}
    }

	
    private void didDisplayInterstitial(CBLocation location)
	{
		GameObject prevCntrl = null;

		try
		{
			prevCntrl = GameObject.Find("PreviewSceneController");
		}
		catch
		{
		}

		if(prevCntrl)
		{
			prevCntrl.GetComponent<LevelLoader>().WaitAds(true);
		}
    }


	void ExitFromApp()
	{
		Application.Quit();
	}

}
