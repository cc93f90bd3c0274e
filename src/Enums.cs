public enum TargetType
{
    STATIONARY,
    MOVING,
    CORNER
}

public enum GKAnim
{
    NONE,
    LEFT_DOWN,
    RIGHT_DOWN,
    LEFT_UP,
    RIGHT_UP,
    NEAR_LEFT,
    NEAR_RIGHT,
    FAR_LEFT,
    FAR_RIGHT
}

public enum EnvironmentType
{
    DAY,
    NIGHT
}

public enum TargetHitType
{

    BULLSEYE,
    TARGET_HIT
}

/// <summary>
/// NONE comes last, so an unassigned ShotHitType field defaults to PERFECT_HIT, not NONE.
/// </summary>
public enum ShotHitType
{
    PERFECT_HIT,
    MIDDLE_PART_HIT,
    OUTER_PART_HIT,
    CORNER_HIT,
    NONE

}
