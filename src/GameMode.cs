/// <summary>
/// Unity serializes enum fields by integer value, so inserting or reordering modes changes saved
/// selections.
/// </summary>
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
