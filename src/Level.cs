/*
 * A level-select button: a locked level unlocks when PlayerPrefs holds 1 under openingLevelName
 * plus Complete, the Lock child is shown to match, and clicks are forwarded to the MAIN-tagged
 * object.
 */
using UnityEngine;

public class Level : MonoBehaviour {

	public string levelName;
	public bool isLocked;
	public string openingLevelName; 

	void Start()
	{
		if(isLocked)
		{
			int lvlComplete = 0;
			if(PlayerPrefs.HasKey(openingLevelName + "Complete"))
			{
				lvlComplete = PlayerPrefs.GetInt(openingLevelName + "Complete");
			}

			if(lvlComplete == 1)
			{
				isLocked = false;
			}
			else
			{
				isLocked = true;
			}
		}

		foreach(Transform tr in transform)
		{
			if(tr.gameObject.name == "Lock")
			{
				tr.gameObject.SetActive(isLocked);
			}
		}
		GetComponent<UnityEngine.UI.Button>().interactable = !isLocked;

	}

	public void OnBtnLevel()
	{
		GameObject.FindGameObjectWithTag("MAIN").SendMessage("OnBtnLevelPressed", gameObject);
	}
}
