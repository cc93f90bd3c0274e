/*
 * Runs Skillz matches through the command runner under a rules string that leaves a single
 * stationary target worth 70 at its centre, so a score built from centre hits is a multiple of 70.
 * The first test follows one match from its timer and countdown, through a swipe too short to
 * count and a scored shot, to the results view and the score handed to Skillz. The second records
 * a finished match's GameInfo, relabels it as an opponent, and plays it back as an accepted
 * challenge. It then checks the replayed shots and whether the challenge is still open.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 3 and 4: a Skillz match and an accepted challenge that replays a recorded one.</summary>
public class MatchTests : JobTest
{
    /// <summary>Every rule a match needs but its length: one stationary target worth 70 at its centre, nothing else.</summary>
    const string Rules = "Stationary_Target=1 Corner_Target=0 Moving_Target=0 Wind=0 Obstacles=0 Targets=1 Yellow_Target_Points=70 " +
        "Red_Target_Points=60 Blue_Target_Points=40 Corner_Target_Points=50 Moving_Target_Mul=1.5 Streak_Count=5 " +
        "Bonus_Mode_Duration=12 Is_Point_Ring_Generate=0";

    static Vector3 TargetCentre()
    {
        // With Targets=1 in the rules, the first generated target is the only one.
        return TargetGenerator.instance.generatedTargets[0].GetTargetPos();
    }

    [Fact]
    public void SkillzMatchPlaysByItsRulesAndSubmitsTheFinalScore()
    {
        // Match_Length=12 shows as "0:12", and the countdown starts at 3.
        Run("match Match_Length=12 " + Rules, "wait 0.6", "click Play", "wait 0.6");
        Assert.Equal("0:12", TextOf("ChallengeTime"));
        Assert.Equal("3", TextOf("CountDown"));

        // Lets the three-second countdown run out so the ball can be shot.
        Run("wait 3");
        Vector3 ball = FootballShooter.Instance.currentFootball.transform.position;
        Run("swipe " + ScreenPoint(ball) + " " + ScreenPoint(ball + Vector3.forward), "wait 1"); // a tap is no shot
        Assert.Equal(0, GameManager.Instance.gameInfo.shots);
        ShootAt(TargetCentre(), 0.3f, 3f);
        Assert.Equal("70", TextOf("Score"));
        ShootUntil("ResultsView", TargetCentre);

        int score = GameManager.Instance.gameInfo.score;
        // This holds only if every scoring hit landed in the 70-point centre and none in the 60 or
        // 40 rings.
        Assert.Equal(70 * ScoreManager.Instance.currentScoreInfo.numberOfPerfectHits, score);
        Assert.Equal(score.ToString(), TextOf("FinalScore"));
        Run("click SubmitScore", "wait 0.6");
        Assert.Equal(score, EngineHost.SkillzFinalScore);
        Assert.True(Active("HomeView"));
    }

    /// <summary>A tie or less keeps the challenge open; only a higher score than the opponent's completes it.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AcceptedChallengeReplaysTheRecordedShotsAgainstTheOpponentsScore(bool opponentScoredNothing)
    {
        GameManager.Instance.isFairnessTestingOn = true;
        Run("match Match_Length=40 " + Rules, "wait 0.6", "click Play", "wait 3.6");
        ShootUntil("ResultsView", TargetCentre);
        Run("click SubmitScore", "wait 0.6", "exit");
        GameInfo recorded = GameManager.Instance.gameInfo;
        recorded.playerName = "Rival";
        recorded.seed = 7;
        // A zero opponent score lets any replayed score pass it. Otherwise the replay of the same
        // shots reaches the recorded score, a tie, which keeps the challenge open.
        if (opponentScoredNothing)
            recorded.score = 0;

        GameManager.Instance.acceptChallengeInfo = recorded;
        GameManager.Instance.uncompleteChallengesInfo.Add(recorded);
        PlayAs(GameMode.ACCEPT_CHALLENGE);
        Assert.Equal("Rival", TextOf("OpponentName"));
        Assert.Equal(recorded.score.ToString(), TextOf("OpponentScore"));
        Run("wait 31");

        string score = GameManager.Instance.gameInfo.score.ToString();
        // No swipe is made, so every counted shot comes from the recorded inputs being played
        // back.
        Assert.InRange(GameManager.Instance.gameInfo.shots, 5, recorded.gameShotInputs.Count); // with no swipe
        Assert.Equal(score, TextOf("FinalScore"));
        Assert.Equal(!opponentScoredNothing, GameManager.Instance.uncompleteChallengesInfo.Contains(recorded));
    }
}
