// Stand-ins for two of Unity's Standard Assets: AxisTouchButton (a touch pedal's axis value) and
// AutoCam (a camera that follows its target; here it takes the target's place, with no smoothing).
using UnityEngine;

public class AxisTouchButton : MonoBehaviour
{
    public float axisValue = 1;
}

public class AutoCam : MonoBehaviour
{
    Transform target;

    public void SetTarget(Transform newTransform) => target = newTransform;

    void Update()
    {
        if (target)
        {
            transform.position = target.position;
            transform.rotation = target.rotation;
        }
    }
}
