/*
 * Decides the outcome when the car crosses the finish. Checkpoints are set in order through
 * SetCheckPointState, and a crossing counts only when all of them are set. A positive timer value
 * saves the time, shows the win labels for five seconds and offers the next level; otherwise the
 * finish button offers a restart.
 */
using UnityEngine;
using System.Collections;

public class FinishTrigger : MonoBehaviour {

	public bool[] checkpoint;

	public GUIText[] winLabels;
	public GUIText newCar;
	public ButtonFinish bf;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "CarCollider" && AllCheckPointsChecked())
		{
			if(GameObject.Find("WrongWayDetector"))
				GameObject.Find("WrongWayDetector").GetComponent<WrongWayDetector>().Off();
			if(GameObject.Find("Timer").GetComponent<Timer>().GetTime() > 0)
			{
				GameObject.Find("Timer").GetComponent<Timer>().SaveTime();
				StartCoroutine("ShowWinLabels");
				bf.SetState(State.Next);
			}
			else
			{
				bf.SetState(State.Restart);
			}
		}
	}

	private IEnumerator ShowWinLabels()
	{
		for(int i=0; i<winLabels.Length; i++)
		{
			winLabels[i].enabled = true;
		}
		int curLevel = PlayerPrefs.GetInt("curLevel");
		GA.API.Design.NewEvent("playerWinTrack :" + curLevel);
		// Advances the saved level index; reaching level 1 or 3 this way also shows the new car
		// label.
		PlayerPrefs.SetInt("curLevel", ++curLevel);
		if(curLevel == 1 || curLevel == 3)
		{
			if(newCar != null)
				newCar.enabled = true;
		}
		yield return new WaitForSeconds(5f);
		for(int i=0; i<winLabels.Length; i++)
		{
			winLabels[i].enabled = false;
		}
		if(curLevel == 1 || curLevel == 3)
		{
			if(newCar != null)
				newCar.enabled = false;
		}
	}

	private bool AllCheckPointsChecked()
	{
		bool state = false;
		int count = 0;
		foreach(bool st in checkpoint)
		{
			if(st == true)
			{
				count++;
			}
		}

		if(count == checkpoint.Length)
		{
			state = true;
		}
		return state;
	}

	public void SetCheckPointState(int _id)
	{
		// Checkpoint 0 is always accepted; a higher id counts only if the one before it is set,
		// and ids out of range are ignored.
		if(_id == 0)
		{
			checkpoint[_id] = true;
		}
		else if(_id > 0 && _id < checkpoint.Length)
		{
			if(checkpoint[_id-1] == true)
			{
				checkpoint[_id] = true;
			}
			else 
			{
				return;
			}
		}
	}
}
