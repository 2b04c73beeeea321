/*
 * Shows a start countdown in a GUIText, computed from the time since the level loaded, and holds
 * the car pedals at zero until it ends. It then shows GoText, starts the race timer, sets the
 * accelerator to 1 and the brake to -1, and hides the text after disableTextTime.
 */
using UnityEngine;
using System.Collections;

public class Countdown : MonoBehaviour {

	private float timeLeft;
	private bool stopTimer;

	public float count = 4;
	public string GoText = "Погнали";
	public float disableTextTime = 2;

	// Use this for initialization
	void Start () 
	{
		if(GameObject.Find("CarAccelerator"))
			GameObject.Find("CarAccelerator").GetComponent<AxisTouchButton>().axisValue = 0;
		if(GameObject.Find("CarBrakePedal"))
			GameObject.Find("CarBrakePedal").GetComponent<AxisTouchButton>().axisValue = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!stopTimer)
		{
			timeLeft = count - Time.timeSinceLevelLoad;
			// With count 4 the label rounds to show 4, 3, 2, 1, and the go text replaces it once
			// 3.5 seconds have passed.
			if(timeLeft > 0.5f)
			{
				GetComponent<GUIText>().text = timeLeft.ToString("0");
			}
			else
			{
				GetComponent<GUIText>().text = GoText;
				stopTimer = true;
				GameObject.Find("Timer").GetComponent<Timer>().StartTimer();
				if(GameObject.Find("CarAccelerator"))
					GameObject.Find("CarAccelerator").GetComponent<AxisTouchButton>().axisValue = 1;
				if(GameObject.Find("CarBrakePedal"))
					GameObject.Find("CarBrakePedal").GetComponent<AxisTouchButton>().axisValue = -1;

				StartCoroutine("DisableText");
			}
		}
	}

	IEnumerator DisableText() 
	{
		yield return new WaitForSeconds(disableTextTime);
		GetComponent<GUIText>().enabled = false;
	}
}
