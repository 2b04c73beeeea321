/*
 * Optionally starts Unity Ads and, when asked, shows one ad and then quits the app.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class UnityAdis : MonoBehaviour
{
    public bool initUnityAds;

    public bool showUnityAds;

    public string GameId = string.Empty;

    [System.NonSerialized]
    public bool initIsReady;

    void Start()
    {
        if (initUnityAds)
        {
            Advertisement.Initialize(GameId, false);
            // This only records that Initialize was called, not that an ad is loaded.
            initIsReady = true;
        }
        if (showUnityAds)
        {
            if (Advertisement.isReady())
            {
                Advertisement.Show();
                // The app quits one second after the ad starts, or at once when none is ready.
                StartCoroutine("Exit");
            }
            else
                Application.Quit();

        }
    }

    IEnumerator Exit()
    {
        yield return new WaitForSeconds(1);
        Application.Quit();
    }
}
