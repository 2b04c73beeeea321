using UnityEngine;

/// <summary>
/// On PreviewSceneController: while an interstitial is on screen the preview's buttons don't react.
/// </summary>
public class LevelLoader : MonoBehaviour
{
	public ButtonGeneric[] buttons;

	public void WaitAds(bool wait)
	{
		foreach(ButtonGeneric button in buttons)
		{
			button.SetDontClickable(wait);
		}
	}
}
