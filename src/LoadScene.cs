/*
 * Handles the Escape key by showing a Chartboost interstitial first and then returning to the main
 * menu.
 */
using UnityEngine;
using ChartboostSDK;

public class LoadScene : MonoBehaviour
{
	private bool isShowAds;
	
	private void OnEnable()
	{
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
	}

	private void OnDisable()
	{
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The first press queues the ad, and once one has been displayed, another press loads
			// the menu.
			if (!isShowAds)
                Invoke("ShowAds", 0.25f);
			else
				Invoke("LoadLevel", 0.25f);
		}
    }

	private void ShowAds()
	{
		Chartboost.showInterstitial(CBLocation.Default);
	}
	
	private void LoadLevel()
	{
		Application.LoadLevel("MainMenuScene");
	}
	
	private void didCloseInterstitial(CBLocation location)
	{
		// Closing the ad leads to the menu after a short delay, and a failed load goes there at
		// once, so a missing ad still reaches the menu.
		Invoke("LoadLevel", 0.25f);
    }
	
	private void didDisplayInterstitial(CBLocation location)
	{
		isShowAds = true;
	}
	
	private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		LoadLevel();
	}
}
