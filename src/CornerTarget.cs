using UnityEngine;

/// <summary>
/// A right triangle tucked into a top corner of the goal. initialTargetPosition is the corner, and
/// both legs, triangleLength long, run along the crossbar and down the post. A hit anywhere in it
/// is a corner hit.
/// </summary>
public class CornerTarget : BaseTarget
{
    public Vector3 initialTargetPosition;
    public float triangleLength;

    /// <summary>
    /// The visual is a unit triangle drawn for the top right corner, so a left corner mirrors it.
    /// </summary>
    public override void Init()
    {
        transform.position = initialTargetPosition;
        transform.localScale = new Vector3(-GetInwardSign() * triangleLength, triangleLength, 1f);
    }

    /// <summary>
    /// The triangle's centroid, a third of a leg in from the corner on each axis.
    /// </summary>
    public override Vector3 GetTargetPos()
    {
        return initialTargetPosition + new Vector3(GetInwardSign() * triangleLength / 3f, -triangleLength / 3f, 0f);
    }

    public override Vector3 GetLeftMostLimit()
    {
        return initialTargetPosition + Vector3.right * Mathf.Min(0f, GetInwardSign() * triangleLength);
    }

    public override Vector3 GetRightMostLimit()
    {
        return initialTargetPosition + Vector3.right * Mathf.Max(0f, GetInwardSign() * triangleLength);
    }

    /// <summary>
    /// Inside when the point is in from the post, below the bar, and the two distances add up to
    /// no more than the leg.
    /// </summary>
    protected override ShotHitType GetHitZone(Vector3 point)
    {
        float inward = (point.x - initialTargetPosition.x) * GetInwardSign();
        float down = initialTargetPosition.y - point.y;
        if (inward >= 0f && down >= 0f && inward + down <= triangleLength)
            return ShotHitType.CORNER_HIT;
        return ShotHitType.NONE;
    }

    /// <summary>
    /// +1 when the goal's centre lies to the right of the corner (a left corner), -1 otherwise.
    /// </summary>
    private float GetInwardSign()
    {
        return initialTargetPosition.x < 0f ? 1f : -1f;
    }
}
