using UnityEngine;

public class AdsRunAtStart : MonoBehaviour
{
	public Location loc;

	// Use this for initialization
	void Start ()
	{
		// Nothing shows when no AdsManager has been created yet, for example when a scene is run
		// on its own.
		if(AdsManager.Instance)
		{
			AdsManager.Instance.ShowAds(loc);
		}
	}
}
