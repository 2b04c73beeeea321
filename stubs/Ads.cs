// Stand-ins for the ad SDKs: Unity Ads (UnityEngine.Advertisements.Advertisement and the UnityAdsHelper
// script), Chartboost (ChartboostSDK) and AdColony. They answer as a phone with no ad network would: no
// ad is ready, an interstitial fails to load, no video is available. Each has one static setting that
// only a test's own call sets, to say that an ad is ready. No stand-in opens a connection.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool ready;
        public static void Initialize(string appId, bool testMode) => Debug.Log("Unity Ads: initialized " + appId);
        public static bool isReady() => ready;
        public static void Show() { if (ready) Debug.Log("Unity Ads: ad shown"); }
    }
}

public static class UnityAdsHelper
{
    public static bool ready;
    public static bool IsReady(string zone) => ready;

    /// <summary>A ready video plays to its end and calls finished.</summary>
    public static void ShowAd(string zone, Action finished) { if (ready) finished(); }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public enum CBImpressionError { NoAdFound }

    /// <summary>Closing a displayed interstitial is the viewer's act: the host or a test raises didCloseInterstitial.</summary>
    public class Chartboost : MonoBehaviour
    {
        public static bool interstitialReady;
        public static Action<CBLocation> didDisplayInterstitial, didCloseInterstitial;
        public static Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        public static void showInterstitial(CBLocation location)
        {
            if (interstitialReady) didDisplayInterstitial?.Invoke(location);
            else
            {
                Debug.Log("Chartboost: no interstitial loaded");
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
            }
        }

        public static void showMoreApps(CBLocation location) => Debug.Log("Chartboost: more apps");
    }
}

public enum ADCVideoZoneType { Interstitial, V4VC }

public static class AdColony
{
    public static bool videoReady;
    /// <summary>The reward result of a V4VC video: success, zone and amount.</summary>
    public static Action<bool, string, int> OnV4VCResult;

    public static void Configure(string version, string appId, params string[] zoneIds) => Debug.Log("AdColony: configured " + appId);
    public static bool IsVideoAvailable(string zoneId) => videoReady;
    public static bool IsV4VCAvailable(string zoneId) => videoReady;
    public static void ShowVideoAd(string zoneId) { if (videoReady) Debug.Log("AdColony: video shown"); }

    /// <summary>A ready reward video plays to its end and reports success.</summary>
    public static void OfferV4VC(bool showPopup, string zoneId) { if (videoReady) OnV4VCResult?.Invoke(true, zoneId, 1); }
}
