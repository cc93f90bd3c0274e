using UnityEngine;

/// <summary>
/// A round target of three concentric zones, perfect inside middle inside outer. The zone radii are
/// given at scale 1 and grow with localScaleMultiplier, as does the target's visual.
/// </summary>
public class StationaryTarget : BaseTarget
{
    public Transform target;
    public Vector3 initialTargetPosition;
    public float localScaleMultiplier = 1f;

    [Header("Zone Radii At Scale 1")]
    public float perfectZoneRadius;
    public float middleZoneRadius;
    public float outerZoneRadius;

    /// <summary>
    /// The radius of the whole target at its current scale, so placement must set
    /// localScaleMultiplier before reading it.
    /// </summary>
    public float outerRadius
    {
        get
        {
            return outerZoneRadius * localScaleMultiplier;
        }
    }

    public override void Init()
    {
        target.position = initialTargetPosition;
        target.localScale = Vector3.one * localScaleMultiplier;
    }

    public override Vector3 GetTargetPos()
    {
        return target.position;
    }

    public override Vector3 GetLeftMostLimit()
    {
        return target.position + Vector3.left * outerRadius;
    }

    public override Vector3 GetRightMostLimit()
    {
        return target.position + Vector3.right * outerRadius;
    }

    /// <summary>
    /// A point on a boundary counts for the inner zone.
    /// </summary>
    protected override ShotHitType GetHitZone(Vector3 point)
    {
        float distance = Vector2.Distance(point, target.position);
        if (distance <= perfectZoneRadius * localScaleMultiplier)
            return ShotHitType.PERFECT_HIT;
        if (distance <= middleZoneRadius * localScaleMultiplier)
            return ShotHitType.MIDDLE_PART_HIT;
        if (distance <= outerRadius)
            return ShotHitType.OUTER_PART_HIT;
        return ShotHitType.NONE;
    }
}
