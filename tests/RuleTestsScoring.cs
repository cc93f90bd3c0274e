/*
 * Checks ScoreManager's scoring rules through the RuleTests helpers. Each test starts a match,
 * sometimes with "Key=Value" settings, and feeds hits in one of two ways: straight into OnShotHit,
 * or as real swipes through ShootAt. It then reads back currentScoreInfo, the streak counter, the
 * "Streak" text on screen, or the stored best scores. ScoreManager, FireballMode and PlayerPrefs
 * are shared singletons, so each test relies on StartMatch or Relaunch to begin from a known
 * state.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// ScoreManager's sums, the best scores of day and week, and the perfect-hit streak that turns the fireball mode on.
/// </summary>
public class RuleTestsScoring : RuleTests
{
    /// <summary>
    /// The cases show a moving target paying half as much again. For example, a perfect hit gives
    /// 100 × 1.5 = 150, and the extra 50 is recorded on its own as movingTargetPoints. A miss
    /// (NONE) returns empty text and scores nothing.
    /// </summary>
    [Theory]
    [InlineData(ShotHitType.PERFECT_HIT, TargetType.STATIONARY, "100", 100, 0)]
    [InlineData(ShotHitType.PERFECT_HIT, TargetType.MOVING, "150 Moving Target", 150, 50)]
    [InlineData(ShotHitType.MIDDLE_PART_HIT, TargetType.MOVING, "90 Moving Target", 90, 30)]
    [InlineData(ShotHitType.OUTER_PART_HIT, TargetType.STATIONARY, "40", 40, 0)]
    [InlineData(ShotHitType.CORNER_HIT, TargetType.CORNER, "50", 50, 0)]
    [InlineData(ShotHitType.NONE, TargetType.STATIONARY, "", 0, 0)]
    public void EachZoneScoresItsPointsTimesTheMovingMultiplier(ShotHitType zone, TargetType type, string text, int total, int movingPoints)
    {
        StartMatch();

        // OnShotHit returns the label that is shown; moving hits carry the " Moving Target"
        // suffix.
        Assert.Equal(text, ScoreManager.Instance.OnShotHit(zone, type));

        ScoreInfo info = ScoreManager.Instance.currentScoreInfo;
        Assert.Equal(total, info.totalPoints);
        // With no fireball and no ring, the whole score is base points and the multiplier part
        // stays 0.
        Assert.Equal(total, info.totalBasePoints);
        Assert.Equal(movingPoints, info.movingTargetPoints);
        Assert.Equal(0, info.totalMultiplierPoints);
    }

    /// <summary>ScoreManager's own example: ring multiplier 3 makes GetMultiplier 2.</summary>
    [Fact]
    public void FireballAndRingMultiplyPerfectFromItsBaseAndOtherZonesFromTheirRawScore()
    {
        StartMatch("Point_Ring_Multiplier=3");
        // Three perfect stationary hits add 300 base points and fill the default streak of 3,
        // which turns the fireball on.
        for (int i = 0; i < 3; i++)
            ScoreManager.Instance.OnShotHit(ShotHitType.PERFECT_HIT, TargetType.STATIONARY);
        Assert.True(FireballMode.Instance.IsFireballModeOn());
        // From here on, every hit also gets the ring multiplier.
        PointRingManager.RaiseOnPointRingTouch();

        // Perfect moving: base 150, fireball 150 x 2, ring (150 + 300) x 2.
        Assert.Equal("1350 Moving Target", ScoreManager.Instance.OnShotHit(ShotHitType.PERFECT_HIT, TargetType.MOVING));
        // Middle moving: base 90, fireball 60 x 2, ring (90 + 120) x 2.
        Assert.Equal("630 Moving Target", ScoreManager.Instance.OnShotHit(ShotHitType.MIDDLE_PART_HIT, TargetType.MOVING));
        // Corner: base 50, fireball 50 x 2, ring (50 + 100) x 2.
        Assert.Equal("450", ScoreManager.Instance.OnShotHit(ShotHitType.CORNER_HIT, TargetType.CORNER));

        ScoreInfo info = ScoreManager.Instance.currentScoreInfo;
        // This is 300 from the three opening hits plus the base points of the three multiplied
        // hits.
        Assert.Equal(300 + 150 + 90 + 50, info.totalBasePoints);
        // These are the fireball parts. Perfect doubles its base of 150, while middle and corner
        // double their raw 60 and 50.
        Assert.Equal(300 + 120 + 100, info.totalStreakScorePoints);
        // These are the ring parts, (base + fireball) × 2 for each hit, giving 900, 420 and 300.
        Assert.Equal(900 + 420 + 300, info.totalMultiplierPoints);
        Assert.Equal(3, info.numberOfMuliplierHits);
        Assert.Equal(300 + 1350 + 630 + 450, info.totalPoints);
        // Only the moving bonuses of the two moving hits count here; the fireball and ring extras
        // do not.
        Assert.Equal(50 + 30, info.movingTargetPoints);
    }

    /// <summary>Stored bests of day 500, week 800 and all time 900, stamped the given times ago, then a match of 100.</summary>
    [Theory]
    [InlineData(25, 6, 100, 800)]
    [InlineData(23, 8, 500, 100)]
    public void BestOfDayAndWeekClearAfterTheirWindowAndOnlyRise(int dayHoursAgo, int weekDaysAgo, int day, int week)
    {
        // The two stamps are written in one fixed culture, en-US, so that they parse the same way
        // wherever the test runs.
        CultureInfo usa = new CultureInfo("en-US");
        PlayerPrefs.SetInt("BestScoreOfDay", 500);
        PlayerPrefs.SetInt("BestScoreOfWeek", 800);
        PlayerPrefs.SetInt("BestScoreOfAllTime", 900);
        PlayerPrefs.SetString("BestScoreDayDateTime", DateTime.Now.AddHours(-dayHoursAgo).ToString(usa));
        PlayerPrefs.SetString("BestScoreWeekDateTime", DateTime.Now.AddDays(-weekDaysAgo).ToString(usa));
        // The match is relaunched so that the stored bests and stamps are loaded.
        Relaunch();

        // The match is one unit long; the wait of 4 runs it to its end, and that is when the bests
        // are settled.
        StartMatch("Match_Length=1");
        ScoreManager.Instance.OnShotHit(ShotHitType.PERFECT_HIT, TargetType.STATIONARY);
        Run("wait 4");

        Assert.Equal(100, GameManager.Instance.gameInfo.score);
        Assert.Equal(day, ScoreManager.Instance.maxScoreOfDay);
        Assert.Equal(week, ScoreManager.Instance.maxScoreOfWeek);
        // The all-time best of 900 stays, because 100 does not beat it.
        Assert.Equal(900, ScoreManager.Instance.maxScoreOfAllTime);
    }

    [Fact]
    public void BallAfterAPerfectHitKeepsTheStreakAndBallAfterAMissClearsIt()
    {
        StartMatch();
        Run("wait 3");
        // The wait of 3 lets the targets appear before the corner target is looked up.
        BaseTarget corner = TargetGenerator.instance.generatedTargets.Find(target => target.targetType == TargetType.CORNER);

        ShootAt(corner.GetTargetPos(), 0.3f, 3f);
        // The corner hit scores 50 and counts as a perfect hit, so the streak reads 1 of 3.
        Assert.Equal(50, ScoreManager.Instance.currentScoreInfo.totalPoints);
        Assert.Equal(1, ScoreManager.Instance.perfectHitScoreStreak);
        Assert.Equal("1/3", Screen("Streak"));

        // This shot is aimed low at the centre and hits no target, so the streak drops back to 0.
        ShootAt(new Vector3(0f, 1f, 0f), 0.6f, 3f);
        Assert.Equal(0, ScoreManager.Instance.perfectHitScoreStreak);
        Assert.Equal("0/3", Screen("Streak"));
    }

    [Fact]
    public void StreakCountOfPerfectHitsTurnsFireballOnForTheBonusDuration()
    {
        StartMatch("Streak_Count=2", "Bonus_Mode_Duration=4");
        int offEvents = 0;
        EventManager.OnFireModeOff onOff = () => offEvents++;
        // The handler is counted for one test only; the finally block removes it so it cannot
        // count events in later tests.
        EventManager.onFireModeOff += onOff;
        try
        {
            ScoreManager.Instance.OnShotHit(ShotHitType.PERFECT_HIT, TargetType.STATIONARY);
            Assert.False(FireballMode.Instance.IsFireballModeOn());
            // A corner hit counts toward the streak, so two hits in a row reach Streak_Count=2.
            ScoreManager.Instance.OnShotHit(ShotHitType.CORNER_HIT, TargetType.CORNER);
            Assert.True(FireballMode.Instance.IsFireballModeOn());
            Assert.Equal("2/2", Screen("Streak"));

            // The waits bracket the 4-second bonus: the fireball is still on at 3.9 s and off by
            // 4.1 s.
            Run("wait 3.9");
            Assert.True(FireballMode.Instance.IsFireballModeOn());
            Run("wait 0.2");
            Assert.False(FireballMode.Instance.IsFireballModeOn());
            Assert.Equal(1, offEvents);
            // When the fireball ends, the streak is reset as well.
            Assert.Equal(0, ScoreManager.Instance.perfectHitScoreStreak);
            Assert.Equal("0/2", Screen("Streak"));
        }
        finally
        {
            EventManager.onFireModeOff -= onOff;
        }
    }
}
