using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The rule tests' common steps: a Skillz match started from its rules table, then the Play button.
/// </summary>
public abstract class RuleTests : GameTest
{
    /// <summary>Every key SetGameParameters reads, at the scene's default values.</summary>
    protected static Dictionary<string, string> DefaultRules()
    {
        return new Dictionary<string, string>
        {
            ["Match_Length"] = "90", ["Stationary_Target"] = "1", ["Corner_Target"] = "1", ["Moving_Target"] = "1",
            ["Moving_Target_Horizontal"] = "1", ["Moving_Target_Vertical"] = "1", ["Wind"] = "0", ["Min_Wind"] = "0",
            ["Max_Wind"] = "5", ["Obstacles"] = "0", ["Obstacles_Probability"] = "50", ["Targets"] = "3",
            ["Yellow_Target_Points"] = "100", ["Red_Target_Points"] = "60", ["Blue_Target_Points"] = "40",
            ["Corner_Target_Points"] = "50", ["Moving_Target_Mul"] = "1.5", ["Streak_Count"] = "3",
            ["Bonus_Mode_Duration"] = "12", ["Is_Point_Ring_Generate"] = "0", ["Point_Ring_Multiplier"] = "2",
            ["Point_Ring_Probability"] = "50", ["Point_Ring_Probability_While_Obtacle"] = "50",
        };
    }

    /// <summary>A match begins with the default rules changed by the given "Key=Value" pairs; Play starts it.</summary>
    protected void StartMatch(params string[] changes)
    {
        Dictionary<string, string> rules = DefaultRules();
        foreach (string change in changes)
            rules[change.Split('=')[0]] = change.Split('=')[1];
        Run("match " + string.Join(" ", rules.Select(rule => rule.Key + "=" + rule.Value)), "wait 1", "click Play", "wait 1");
    }

    /// <summary>The visible text of a UI element, as the screen command prints it.</summary>
    protected string Screen(string name)
    {
        string line = Run("screen").FirstOrDefault(text => text.StartsWith(name + ": "));
        return line?.Substring(name.Length + 2);
    }
}
