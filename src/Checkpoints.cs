/*
 * Counts race progress over the gates among its children and sends it to the GameController as
 * "passed /total" text. The finish line counts toward the total and is hidden at start. It only
 * appears once every ordinary checkpoint has been passed.
 */
using UnityEngine;

public class Checkpoints : MonoBehaviour {

    int checkpointsCount = 0;
    int tmpCheckpointsCount = 0;    
    bool allCheckpointsTriggered;
    GameObject finish;

    private GameController gameCtrl;

    // Use this for initialization
    void Awake()
    {
        gameCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>();
    }

	// Use this for initialization
	void Start ()
    {        
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<Checkpoint>())
            {
                if (child.gameObject.GetComponent<Checkpoint>().checkpointType ==
                    CheckpointType.Checkpoint)
                {
                    checkpointsCount++;
                }
                else if (child.gameObject.GetComponent<Checkpoint>().checkpointType ==
                         CheckpointType.FinishLine)
                {
                    checkpointsCount++;
                    finish = child.gameObject;
                    finish.SetActive(false);
                }
            }
        }
        tmpCheckpointsCount = checkpointsCount;
        gameCtrl.DisplayCpCounter("0 /" + checkpointsCount);
    }

    void StartLineTriggered()
    {
        gameCtrl.StartTimer();
    }

    void CheckpointTriggered(int index)
    {
        gameCtrl.CheckpointTriggered(
            (checkpointsCount - --tmpCheckpointsCount) + " /" + checkpointsCount);        
        if (tmpCheckpointsCount == 1)
        {
            allCheckpointsTriggered = true;
            finish.SetActive(true);
        }
    }   

    void FinishLineTriggered()
    {
        gameCtrl.FinishLineTriggered(
           (checkpointsCount - --tmpCheckpointsCount) + " /" + checkpointsCount);
    }
}
