/*
 * A slot on the goal whose two limit transforms bound where its target may sit. SetTarget snaps
 * those limits to the target's own extents so neighbouring slots place against it, and Disable
 * clears the target and hides the slot.
 */
using UnityEngine;

public class TargetRegion : MonoBehaviour
{
    public Transform leftMostPos;
    public Transform rightMostPos;
    public BaseTarget myTarget;

    public void SetTarget(BaseTarget target)
    {
        myTarget = target;
        leftMostPos.position = target.GetLeftMostLimit();
        rightMostPos.position = target.GetRightMostLimit();
    }

    public void Disable()
    {
        myTarget = null;
        gameObject.SetActive(false);
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }
}
