/*
 * Swaps sets of scene meshes off and on when the car passes a trigger, using entries set up in the
 * inspector.
 */
using UnityEngine;
using System;

public class LoadController : MonoBehaviour {

    [Serializable]
    public class TriggerSys
    {
        [SerializeField] public Transform trigger;
        [SerializeField] public Transform triggerBack;
        [SerializeField] public  Transform[] meshOff ;
        [SerializeField] public  Transform[] meshOn ;
    }

    public TriggerSys[] triggerInst;

    public void LoadMeshes(Transform trig)
    {

        for (int j = 0; j < triggerInst.Length; j++)
        {
            // Only the first entry whose trigger or triggerBack matches is applied before the loop
            // stops, and a transform matching no entry changes nothing.
            if (triggerInst[j].trigger == trig || triggerInst[j].triggerBack == trig)
            {
                for (int i = 0; i < triggerInst[j].meshOff.Length; i++)
                {
                    if (triggerInst[j].meshOff != null)
                        triggerInst[j].meshOff[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < triggerInst[j].meshOn.Length; i++)
                {
                    if (triggerInst[j].meshOn != null)
                        triggerInst[j].meshOn[i].gameObject.SetActive(true);
                }
                break;
            }
        }
    }
}
