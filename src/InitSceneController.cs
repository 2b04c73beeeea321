/*
 * From one second on, polls every second until both ad components report ready, then loads the
 * main menu; after waitForAds seconds the menu loads regardless.
 */
using UnityEngine;
using System.Collections;

public class InitSceneController : MonoBehaviour {

	public float waitForAds = 5f;

	// Use this for initialization
	void Start () 
	{
		InvokeRepeating("LoadAdsTest", 1f, 1f);
		StartCoroutine("LoadGame");
	}

	void LoadAdsTest()
	{
		if(GameObject.Find("AdColonyAdis").GetComponent<AdcolonyAdis>().initIsReady && 
		   GameObject.Find("UnityAdis").GetComponent<UnityAdis>().initIsReady) 
		{
			Application.LoadLevel("MainMenuScene");
		}
	}

	IEnumerator LoadGame()
	{
		yield return new WaitForSeconds(waitForAds);
		Debug.Log("Some of Ads fail on load");
		Application.LoadLevel("MainMenuScene");
	}
	 
}
