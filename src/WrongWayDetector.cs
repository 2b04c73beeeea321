/*
 * Shows a wrong-way texture when the car faces away from the next checkpoint. The check runs once
 * per delayCheckWrongWay seconds until Off is called.
 */
using UnityEngine;
using System.Collections;

public class WrongWayDetector : MonoBehaviour {

    public Transform car;

	public Transform[] checkpointT;
	public Transform nextCheckPoint;
	
    public float delayCheckWrongWay = 1;

    private bool readynow = true;

    private bool off;

void Start()
{
    GetComponent<DisplayTexture>().enabled = false;
    if (checkpointT.Length > 0 && checkpointT[0] != null)
    {
        nextCheckPoint = checkpointT[0];
    }
}
	
	// Update is called once per frame
	void Update ()
    {
        if (readynow && !off)
        {
            // readynow stays false while a check is waiting, so only one DetectWrongWay runs at a
            // time.
            StartCoroutine("DetectWrongWay");
        }
    }

IEnumerator DetectWrongWay()
{
    readynow = false;
		Vector3 forward = car.TransformDirection(Vector3.forward);
		Vector3 toOther = nextCheckPoint.position - car.position;
		// A negative dot product means the checkpoint is behind the car. For example, forward
		// (0,0,1) and a target offset of (0,0,-10) give -10, which shows the warning.
		if (Vector3.Dot(forward, toOther) < 0)
	    {
			GetComponent<DisplayTexture>().enabled = true;
	    }
	    else
	    {
			GetComponent<DisplayTexture>().enabled = false;
	    }
    yield return new WaitForSeconds(delayCheckWrongWay);
    readynow = true;
}

	public void SetNextCheckPoint(int _id)
	{
		// After checkpoint _id is passed, the target becomes the next one. At the last checkpoint,
		// or for an id out of range, the target stays as it is.
		if (_id >= 0 && _id < checkpointT.Length)
		{
			if (checkpointT.Length > _id + 1 &&  checkpointT[_id + 1] != null)
			{
				nextCheckPoint = checkpointT[_id + 1];
			}
			else
			{
				//accept the last checkpoint as the correct direction
				return;
			}

		}

	}
	

    public void Off()
    {
        GetComponent<DisplayTexture>().enabled = false;
        off = true;
    }
}
