/// <summary>
/// Enumerations naming targets, goalkeeper animations, lighting, hit grades, game modes, movement,
/// comparisons, game state, ring hits and tracked properties. No member sets an explicit value, so
/// each one's integer is its declaration position from zero.
/// </summary>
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

public enum ShotHitType
{
    /// <summary>
    /// PERFECT_HIT is member zero, so default(ShotHitType) is PERFECT_HIT, while NONE sits last at
    /// 4.
    /// </summary>
    PERFECT_HIT,
    MIDDLE_PART_HIT,
    OUTER_PART_HIT,
    CORNER_HIT,
    NONE

}

public enum GameMode
{
    MISSION,
    CHALLENGE,
    ARCADE,
    TIME_ATTACK,
    GOALKEEPER,
    NOT_MISS,
    PRACTICE,
    MULTI_PLAYER,
    MINI_GAME,
    NEW_CHALLENGE,
    ACCEPT_CHALLENGE
}
public enum MovementType
{
    HORIZONTAL,
    VERTICLE
}

public enum Comparision
{
    GRATER_OR_EQUAL,
    EXACT_EQUAL
}

public enum GameState
{
    NONE,
    GAME_PLAY,
    TUTORIAL
}

public enum HitStateOfRing
{
    NONE,
    NOT_HIT,
    HIT
}

public enum Property
{
    SCORE,
    GOAL,
    GOAL_IN_ROW,
    MIDDLE_HIT_COUNT,
    INNER_HIT_COUNT
}
