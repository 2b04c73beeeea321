using UnityEngine;

/// <summary>
/// Counts the race's time limit down from StartTimer and shows what is left; it stops at 0.
/// </summary>
[RequireComponent(typeof(GUIText))]
public class Timer : MonoBehaviour
{
	public float timeLimit = 60;

	private float timeLeft;
	private bool isRunning;

	void Update()
	{
		if(isRunning)
		{
			timeLeft -= Time.deltaTime;
			if(timeLeft <= 0)
			{
				timeLeft = 0;
				isRunning = false;
			}
			GetComponent<GUIText>().text = timeLeft.ToString("0");
		}
	}

	public void StartTimer()
	{
		timeLeft = timeLimit;
		isRunning = true;
	}

	public float GetTime()
	{
		return timeLeft;
	}

	/// <summary>
	/// Stores the time left under the name of the level being played.
	/// </summary>
	public void SaveTime()
	{
		PlayerPrefs.SetFloat(Application.loadedLevelName + "Time", timeLeft);
	}
}
