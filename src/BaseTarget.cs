using UnityEngine;

/// <summary>
/// A target in the goal mouth. Subclasses give its shape: the zone a goal position falls in, its
/// centre and its horizontal extent. Scoring goes through ScoreManager, and the zone of the last
/// hit is kept for the score text's colour.
/// </summary>
public abstract class BaseTarget : MonoBehaviour
{
    public TargetType targetType;
    public TargetRegion myRegion;

    private ShotHitType hitRegion = ShotHitType.NONE;

    /// <summary>
    /// Places the target from the values its generator set. Call after setting them.
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// The target's centre, which obstacles and point rings aim at.
    /// </summary>
    public abstract Vector3 GetTargetPos();

    public abstract Vector3 GetLeftMostLimit();

    public abstract Vector3 GetRightMostLimit();

    /// <summary>
    /// The zone the goal position falls in, or NONE outside the target. Only x and y are tested.
    /// </summary>
    protected abstract ShotHitType GetHitZone(Vector3 point);

    public bool IsTargetHit(Vector3 point)
    {
        return GetHitZone(point) != ShotHitType.NONE;
    }

    /// <summary>
    /// Returns ScoreManager's text for the shot. A hit remembers its zone and becomes the
    /// generator's hitTarget, so the next ball removes it. A miss is scored as NONE, which only
    /// ends the perfect streak.
    /// </summary>
    public string GetScore(Vector3 point)
    {
        ShotHitType zone = GetHitZone(point);
        if (zone == ShotHitType.NONE)
        {
            return ScoreManager.Instance.OnShotHit(ShotHitType.NONE, targetType);
        }

        hitRegion = zone;
        TargetGenerator.instance.hitTarget = this;
        SoundManager.Instance.PlayRandomGlassBreakSound();
        return ScoreManager.Instance.OnShotHit(zone, targetType);
    }

    /// <summary>
    /// The zone of the last hit as its ShotHitType value: 0 perfect, 1 middle, 2 outer, 3 corner;
    /// 4 (NONE) before any hit.
    /// </summary>
    public int GetTargetHitRegion()
    {
        return (int)hitRegion;
    }
}
