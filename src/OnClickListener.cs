/*
 * Maps numeric button ids to scene loads, a store link and ad calls, and any id outside 1 to 9
 * does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using ChartboostSDK;

public class OnClickListener : MonoBehaviour
{
    public string app_url = "https://play.google.com/store/apps/details?id=com.DalsaRex.RealTaz2";

    /// <summary>
    /// _id comes from the UI button events, and every case except 7 and 8 ends in a scene load.
    /// </summary>
    public void DoAction(int _id)
    {
        switch (_id)
        {
            case 1:
                Application.LoadLevel("PreviewScene");
                break;
            case 2:
                Application.LoadLevel("UnityAdsScene");
                break;
            case 3:
                Application.LoadLevel("MainMenuScene");
                break;
            case 4:
                // The loading texture is swapped in only when ButtonGo exists, and LoadingLabel is
                // then expected to exist too.
                if (GameObject.Find("ButtonGo"))
                {
                    GameObject.Find("ButtonGo").GetComponent<DisplayTexture>().enabled = false;
                    GameObject.Find("LoadingLabel").GetComponent<DisplayTexture>().enabled = true;
                }
                Application.LoadLevel("main_scene");
                break;
            case 5:
                // Reloads the scene that is currently open.
                Application.LoadLevel(Application.loadedLevelName);
                break;
            // Scenes with build index below 4 go back to preview; later ones mark the level
            // complete under the key that Level reads and return to the menu.
            case 6:
                if (Application.loadedLevel < 4)
                    Application.LoadLevel("PreviewScene");
                else
                {
                    PlayerPrefs.SetInt(Application.loadedLevelName + "Complete", 1);
                    Application.LoadLevel("MainMenuScene");
                }
                break;
            case 7:
                // Opens the page held in app_url.
                Application.OpenURL(app_url);
                break;
            case 8:
                // Shows a Unity ad when one is ready, plus the Chartboost more-apps page. This is
                // the same pair as the MoreGames case in AdsManager, but without setting its flag.
                if (Advertisement.isReady())
                {
                    Advertisement.Show();
                }
                Chartboost.showMoreApps(CBLocation.Default);
                break;
            case 9:
                Application.LoadLevel("GarageScene");
                break;
        }
    }
}
