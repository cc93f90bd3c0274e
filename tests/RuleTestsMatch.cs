/*
 * Starts games from a Skillz rules table, from a match without rules and from the home screen's
 * new challenge, then reads each manager's fields to see what SetGameParameters applied. The first
 * test changes nearly every rule away from its default, so each assertion can only pass if that
 * rule was applied. The second test expects the scene's values when no rules are given. The
 * mission test replaces a mission's win condition before Play, takes one shot and reads the
 * pop-up, if one opens.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What a game start applies (SetGameParameters from a Skillz match's rules or from the defaults) and the mission's
/// win conditions.
/// </summary>
public class RuleTestsMatch : RuleTests
{
    [Fact]
    public void MatchRulesSetLengthTargetsWindObstaclesPointsStreakAndRings()
    {
        // Obstacles and Is_Point_Ring_Generate keep their default of 0, so both stay off while
        // their probabilities are still set.
        StartMatch("Match_Length=60", "Corner_Target=0", "Moving_Target_Horizontal=0", "Wind=1", "Min_Wind=2", "Max_Wind=4",
            "Obstacles_Probability=30", "Targets=2", "Yellow_Target_Points=200", "Red_Target_Points=120",
            "Blue_Target_Points=80", "Corner_Target_Points=90", "Moving_Target_Mul=2", "Streak_Count=4",
            "Bonus_Mode_Duration=5", "Point_Ring_Multiplier=3", "Point_Ring_Probability=20",
            "Point_Ring_Probability_While_Obtacle=10");

        Assert.Equal(60, GameManager.Instance.newChallengeMode.numberOfSecondsForChallange);
        // 60 seconds shows as "1:00".
        Assert.Equal("1:00", Screen("ChallengeTime"));
        TargetGenerator targets = TargetGenerator.instance;
        // Corner_Target=0 drops CORNER, and Moving_Target_Horizontal=0 leaves VERTICLE as the only
        // movement.
        Assert.Equal(new[] { TargetType.STATIONARY, TargetType.MOVING }, targets.possibleTargetGeneration);
        Assert.Equal(new[] { MovementType.VERTICLE }, targets.possibleMovementType);
        Assert.Equal(2, targets.numberOfTargetsToBeGeneratedAtOnce);
        Assert.All(targets.generatedTargets, target => Assert.NotEqual(TargetType.CORNER, target.targetType));
        Assert.True(WindManager.Instance.isUseWind);
        Assert.Equal(2, WindManager.Instance.minWind);
        Assert.Equal(4, WindManager.Instance.maxWind);
        // The wind can blow either way, so only its size must lie between Min_Wind 2 and Max_Wind
        // 4.
        Assert.InRange(Mathf.Abs(WindManager.Instance.wind), 2, 4);
        Assert.False(ObstacleGenerator.instance.canGenerateObstacles);
        Assert.Equal(30f, ObstacleGenerator.instance.obstacleGenerationProbability);
        ScoreManager score = ScoreManager.Instance;
        Assert.Equal(new[] { 200, 120, 80, 90 }, new[] { score.perfectPartHitScore, score.middlePartHitScore, score.outerPartHitScore, score.cornerHitScore });
        Assert.Equal(2f, score.movingTargetScoreMultiplier);
        Assert.Equal(4, FireballMode.Instance.numberOfStreak);
        // The streak shows as hits so far out of Streak_Count.
        Assert.Equal("0/4", Screen("Streak"));
        Assert.Equal(5f, FireballMode.Instance.durationOfModeInSeconds);
        PointRingManager rings = PointRingManager.Instance;
        Assert.False(rings.isPointRingGenerate);
        Assert.Equal(3, rings.pointRingHitScoreMultiplier);
        Assert.Equal(20f, rings.pointRingGenerateProbability);
        Assert.Equal(10f, rings.pointRingGenerateProbabilityWhileObstacleIsPresent);
    }

    /// <summary>A Skillz match without rules, or the new challenge played from home without Skillz.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WithoutRulesTheGameStartsWithTheDefaults(bool skillzMatch)
    {
        if (skillzMatch)
            Run("match", "wait 1");
        else
            Run("click HomePlay", "wait 1", "click NewChallenge", "wait 1");
        Run("click Play", "wait 1");

        // Without rules the game still reaches play, using the values set in the scene.
        Assert.Equal(GameState.GAME_PLAY, GameManager.Instance.gameState);
        Assert.Equal(90, GameManager.Instance.newChallengeMode.numberOfSecondsForChallange);
        TargetGenerator targets = TargetGenerator.instance;
        Assert.Equal(new[] { TargetType.STATIONARY, TargetType.CORNER, TargetType.MOVING }, targets.possibleTargetGeneration);
        Assert.Equal(new[] { MovementType.HORIZONTAL, MovementType.VERTICLE }, targets.possibleMovementType);
        Assert.Equal(3, targets.numberOfTargetsToBeGeneratedAtOnce);
        Assert.False(WindManager.Instance.isUseWind);
        // With wind off the wind stays at 0, while the range keeps its values of 0 to 5.
        Assert.Equal(new[] { 0, 5, 0 }, new[] { WindManager.Instance.minWind, WindManager.Instance.maxWind, WindManager.Instance.wind });
        // Without rules, obstacles and point rings are on, unlike a match whose table gives
        // Obstacles=0 and Is_Point_Ring_Generate=0.
        Assert.True(ObstacleGenerator.instance.canGenerateObstacles);
        Assert.Equal(50f, ObstacleGenerator.instance.obstacleGenerationProbability);
        ScoreManager score = ScoreManager.Instance;
        Assert.Equal(new[] { 100, 60, 40, 50 }, new[] { score.perfectPartHitScore, score.middlePartHitScore, score.outerPartHitScore, score.cornerHitScore });
        Assert.Equal(1.5f, score.movingTargetScoreMultiplier);
        Assert.Equal(3, FireballMode.Instance.numberOfStreak);
        Assert.Equal(12f, FireballMode.Instance.durationOfModeInSeconds);
        PointRingManager rings = PointRingManager.Instance;
        Assert.True(rings.isPointRingGenerate);
        Assert.Equal(2, rings.pointRingHitScoreMultiplier);
        Assert.Equal(new[] { 50f, 50f }, new[] { rings.pointRingGenerateProbability, rings.pointRingGenerateProbabilityWhileObstacleIsPresent });
    }

    /// <summary>
    /// Mission 0 is a 30 s time attack on the circular target (a hit in its inner ring scores 100 plus 1 or 2); mission 1
    /// is an arcade mission without it (a goal scores 1 or 2). One shot, then the pop-up's title, if any.
    /// </summary>
    [Theory]
    [InlineData(0, Comparision.GRATER_OR_EQUAL, Property.SCORE, 100, "SUCCESS")]
    [InlineData(0, Comparision.GRATER_OR_EQUAL, Property.SCORE, 200, null)]
    [InlineData(0, Comparision.EXACT_EQUAL, Property.SCORE, 50, "FAIL")]
    [InlineData(1, Comparision.EXACT_EQUAL, Property.GOAL, 1, "SUCCESS")]
    public void MissionEndsWhenAGoalMeetsOrPassesItsWinCondition(int mission, Comparision comparision, Property property, int value, string title)
    {
        // Practice opens the selection screen; the mode is then switched to MISSION before Play.
        Run("click HomePlay", "wait 1", "click SinglePlayer", "wait 1", "click Practice", "wait 1");
        MissionMode missionMode = GameManager.Instance.missionMode;
        GameManager.Instance.mode = GameMode.MISSION;
        missionMode.currentMissionIndex = mission;
        // The chosen mission's win condition is replaced before Play, so the mission is judged by
        // it. With an inner hit scoring 101 or 102, at least 100 succeeds. At least 200 is not yet
        // met, so no pop-up opens. Exactly 50 is passed, so the mission fails.
        missionMode.missionDetail[mission].winCondition = new Condition { comparision = comparision, property = property, value = value };
        Run("click Play", "wait 1");

        bool onTarget = missionMode.missionDetail[mission].isCircularTarget;
        Vector3 centre = missionMode.circularTarget.transform.position;
        // Inside the inner ring, on the side away from the goalkeeper.
        ShootAt(onTarget ? centre + Vector3.right * Mathf.Sign(centre.x) * 0.15f : new Vector3(2f, 1.2f, 0f), 0.3f, 2.5f);

        Assert.Equal(1, missionMode.scoreInfo.goals);
        // Only the circular-target mission counts an inner hit.
        Assert.Equal(onTarget ? 1 : 0, missionMode.scoreInfo.innerHitCount);
        Assert.Equal(title, Screen("PopUpTitle"));
        if (title != null)
            Assert.Equal(title == "SUCCESS" ? "Mission Completed" : "Mission Fail", Screen("PopUpMessage"));
    }
}
