/*
 * When the car's collider enters, reports this checkpoint id to the Finish trigger and, if one
 * exists, to the wrong-way detector.
 */
using UnityEngine;

public class CheckpointTrigger : MonoBehaviour {

	public int id;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "CarCollider")
		{
			GameObject.Find("Finish").GetComponent<FinishTrigger>().SetCheckPointState(id);
			if(GameObject.Find("WrongWayDetector"))
				GameObject.Find("WrongWayDetector").GetComponent<WrongWayDetector>().SetNextCheckPoint(id);
		}
	}
}
