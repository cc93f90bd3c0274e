/*
 * Holds only string constants, with no logic: TAG_ names and keys for match length, targets, wind,
 * obstacles, scoring, streaks and point rings.
 */
using UnityEngine;

public class Constants{

    /// <summary>
    /// Being const, each value is copied into every call site at compile time, so changing one
    /// needs every using assembly rebuilt.
    /// </summary>
    public const string TAG_GOAL = "Goal";
    public const string TAG_ENVIRONMENT = "Env";
    public const string TAG_NET = "Net";
    public const string TAG_GOALKEEPER = "Goalkeeper";
    public const string TAG_OBSTACLE = "Obstacle";
    public const string TAG_POINT_RING = "PointRing";

    public const string Match_Length = "Match_Length";

    public const string Stationary_Target = "Stationary_Target";
    public const string Corner_Target = "Corner_Target";
    public const string Moving_Target = "Moving_Target";
    public const string Moving_Target_Horizontal = "Moving_Target_Horizontal";
    public const string Moving_Target_Vertical = "Moving_Target_Vertical";

    public const string Wind = "Wind";
    public const string Min_Wind = "Min_Wind";
    public const string Max_Wind = "Max_Wind";

    public const string Obstacles = "Obstacles";
    public const string Obstacles_Probability = "Obstacles_Probability";
    public const string Min_Player_Distance = "Min_Player_Distance";
    public const string Max_Player_Distance = "Max_Player_Distance";

    public const string Targets = "Targets";
    public const string Yellow_Target_Points = "Yellow_Target_Points";
    public const string Red_Target_Points = "Red_Target_Points";
    public const string Blue_Target_Points = "Blue_Target_Points";
    /// <summary>
    /// The stored string differs from the identifier ("Moving_Target_Mul"), so anything matching by
    /// value must use the string.
    /// </summary>
    public const string Moving_Target_Multiplier = "Moving_Target_Mul";
    /// <summary>
    /// Here too the value, "Corner_Target_Points", is not the identifier's text.
    /// </summary>
    public const string Corner_Points = "Corner_Target_Points";

    public const string Streak_Count = "Streak_Count";
    public const string Bonus_Mode_Duration = "Bonus_Mode_Duration";

    public const string Is_Point_Ring_Generate = "Is_Point_Ring_Generate";
    public const string Point_Ring_Multiplier = "Point_Ring_Multiplier";
    public const string Point_Ring_Probability = "Point_Ring_Probability";
    /// <summary>
    /// Identifier and value share the spelling "Obtacle"; renaming only one side changes the key.
    /// </summary>
    public const string Point_Ring_Probability_While_Obtacle = "Point_Ring_Probability_While_Obtacle";
}
