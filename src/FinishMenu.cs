/*
 * Hides the drawn textures of its children on Awake; Show reveals them and hides the
 * DisplayTexture children of the object named UI, swapping the race interface for the finish menu.
 */
using UnityEngine;

public class FinishMenu : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		foreach(Transform tr in transform)
		{
			tr.GetComponent<DisplayTexture>().enabled = false;
		}
	}
	
	public void Show()
	{
		foreach(Transform tr in this.transform)
		{
			if(tr.GetComponent<DisplayTexture>())
				tr.GetComponent<DisplayTexture>().enabled = true;
		}
		Transform uiObj = GameObject.Find("UI").transform;
		foreach(Transform tr in uiObj)
		{
			if(tr.GetComponent<DisplayTexture>())
				tr.GetComponent<DisplayTexture>().enabled = false;
		}
	}
}
