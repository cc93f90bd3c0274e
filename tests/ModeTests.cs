/*
 * Plays each single-player mode through the menus, shooting at a point until the mode ends, and
 * reads the pop-up title and message and the best score kept afterwards. Modes that no button
 * starts, such as the mission, are set on the GameManager before Play. The aim is the circular
 * target for timed modes, InGoal for a goal and Wide for a miss. One test speeds game time so that
 * a stage runs out without a shot.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5 to 11: the single-player modes to their end pop-ups, a mission, and the goalkeeper's button.</summary>
public class ModeTests : JobTest
{
    static Vector3 CircularTargetCentre()
    {
        // The circular target's position comes from the host's scene, not from a mode.
        return Scene.circularTarget.transform.position;
    }

    [Fact]
    public void ChallengeStageSucceedsOnReachingItsTargetScore()
    {
        Play("Challenge");
        // The challenge stage shows its target score of 100 before any shot.
        Assert.Equal("100", TextOf("TargetScore"));

        ShootUntil("PopUpView", CircularTargetCentre); // the goalkeeper may block a shot

        Assert.Equal("SUCCESS", TextOf("PopUpTitle"));
        Assert.Equal(100, DataManager.Instance.BestChallengeScore);
        Run("click PopUpButtonOne", "wait 0.6");
        Assert.True(Active("HomeView"));
    }

    /// <summary>In frames of 0.045 s each one-second wait lasts 1.035 s, so the shown time skips zero; time up still fails the stage.</summary>
    [Theory]
    [InlineData(false, "Target  :  100")]
    [InlineData(true, "Mission Fail")]
    public void TimedStageFailsAtTimeUpWhenTheCountSkipsZero(bool mission, string message)
    {
        if (mission)
            PlayAs(GameMode.MISSION);
        else
            Play("Challenge");
        // Twenty seconds of waiting at scale 2.25 is 45 s of game time, which the test expects to
        // exhaust the stage's timer.
        Time.timeScale = 2.25f;
        Run("wait 20");

        Assert.Equal("FAIL", TextOf("PopUpTitle"));
        Assert.Contains(message, TextOf("PopUpMessage"));
    }

    [Fact]
    public void TimeAttackEndsWhenTimeIsUpKeepingTheBestScore()
    {
        Play("TimeAttack");
        ShootUntil("PopUpView", CircularTargetCentre);

        int score = GameManager.Instance.gameInfo.score;
        Assert.Equal("TIME'S UP", TextOf("PopUpTitle"));
        Assert.Contains(score.ToString(), TextOf("PopUpMessage"));
        Assert.True(score > 0);
        Assert.Equal(score, DataManager.Instance.BestTimeAttackScore);
    }

    /// <summary>One goal, then misses until the mode ends; Practice keeps no best score.</summary>
    [Theory]
    [InlineData("Arcade", 3, "GAME OVER", "BestArcadeScore")]
    [InlineData("NotMiss", 1, "GAME OVER", "BestNotMissScore")]
    [InlineData("Practice", 3, "AWESOME", null)]
    public void MissModesEndAfterTheirMisses(string mode, int misses, string title, string bestKey)
    {
        Play(mode);
        ShootAt(InGoal, 0.3f, 3f);
        int score = GameManager.Instance.gameInfo.score;
        // A single goal in these modes is worth 10, 20 or 30.
        Assert.Contains(score, new[] { 10, 20, 30 });
        Assert.Equal(score.ToString(), TextOf("Score"));

        for (int miss = 0; miss < misses; miss++)
        {
            // The pop-up must not appear before the last miss; Arcade and Practice allow three
            // misses and NotMiss one.
            Assert.False(Active("PopUpView"));
            ShootAt(Wide, 0.3f, 3f);
        }

        Assert.Equal(title, TextOf("PopUpTitle"));
        if (bestKey != null)
            Assert.Equal(score, PlayerPrefs.GetInt(bestKey));
        Run("click PopUpButtonOne", "wait 0.6");
        Assert.True(Active("HomeView"));
        Assert.False(Active("GamePlay"));
    }

    /// <summary>The second mission: three goals before three misses.</summary>
    [Theory]
    [InlineData(true, "SUCCESS", "Mission Completed")]
    [InlineData(false, "FAIL", "Mission Fail")]
    public void MissionEndsInSuccessOrFailure(bool scoring, string title, string message)
    {
        // Index 1 is the second mission; it is set before Play so that the mission starts there.
        GameManager.Instance.missionMode.currentMissionIndex = 1;
        PlayAs(GameMode.MISSION);

        for (int shot = 0; shot < 3; shot++)
            ShootAt(scoring ? InGoal : Wide, 0.3f, 3f);
        // Gives the game time to open the pop-up after the third shot.
        Run("wait 1");

        Assert.Equal(title, TextOf("PopUpTitle"));
        Assert.Equal(message, TextOf("PopUpMessage"));
    }

    [Fact]
    public void GoalkeeperOnlySetsTheMode()
    {
        OpenSelection("GoalKeeper");

        // The GoalKeeper button sets the mode but stays on the single-player view and opens no
        // selection screen.
        Assert.Equal(GameMode.GOALKEEPER, GameManager.Instance.mode);
        Assert.True(Active("SinglePlayerModeView"));
        Assert.False(Active("SelectionView"));
    }
}
