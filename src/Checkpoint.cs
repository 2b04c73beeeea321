/*
 * Reports the first time a car collider enters this trigger to the parent object by message, and
 * the message it sends depends on the checkpoint type.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

    public CheckpointType checkpointType;
    public int index;

    private bool isTriggered;

    void OnTriggerEnter(Collider other)
    {
        
        // isTriggered latches after the first report, so each gate counts once per scene load.
        if (other.gameObject.tag == "CarCollider" && !isTriggered)
        {
            switch (checkpointType)
            {
                case CheckpointType.StartLine:                    
                    // SendMessage calls a method by name, so the parent needs methods with exactly
                    // these names.
                    transform.parent.SendMessage("StartLineTriggered");
                    break;
                case CheckpointType.Checkpoint:                    
                    transform.parent.SendMessage("CheckpointTriggered", index);
                    break;
                case CheckpointType.FinishLine:                    
                    transform.parent.SendMessage("FinishLineTriggered");
                    break;
            }
            isTriggered = true;
        }
    }
}
