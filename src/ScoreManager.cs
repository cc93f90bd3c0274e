/*
 * Scores each shot during a match and persists best scores. A game-start event creates a fresh
 * ScoreInfo; OnShotHit routes a hit type to a handler that updates counters, the per-match perfect
 * streak and point buckets, and returns the text for that shot. Best scores for all time, day and
 * week live in PlayerPrefs; Awake zeroes an expired daily or weekly best, and
 * OnGameEnd_InitFinalScoreInfo copies the total to GameManager and updates the bests. A separate
 * perfectHitScoreStreak, read by FireballMode, counts toward fireball mode and is judged after
 * each shot by OnReset.
 */
using UnityEngine;
using System;
using System.Globalization;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so a later instance overwrites it.
    /// </summary>
    public static ScoreManager Instance;

    [Header("Score Settings")]
    public int perfectPartHitScore;
    public int middlePartHitScore;
    public int outerPartHitScore;
    public int cornerHitScore;
    /// <summary>
    /// Applies only to MOVING targets; e.g. 1.5 on a 100-point perfect hit gives 150 base points,
    /// 50 of them recorded as moving-target points.
    /// </summary>
    public float movingTargetScoreMultiplier;
    /// <summary>
    /// While fireball mode is on, a hit gains (this − 1) extra copies of its score, so 2 doubles it
    /// and 1 adds nothing.
    /// </summary>
    public int additionalScoreMultiplier;
    /// <summary>
    /// Fireball streak, separate from the per-match currentPerfectStreak: capped at
    /// FireballMode.numberOfStreak, zeroed here only by OnReset, and untouched by a new game start.
    /// </summary>
    public int perfectHitScoreStreak;

    public ScoreInfo currentScoreInfo;

    /// <summary>
    /// Set by a perfect or corner hit and consumed by the next OnReset, which uses it to decide
    /// whether the fireball streak survives.
    /// </summary>
    private bool isPerfectHit;

    #region Properties
    /// <summary>
    /// Public read-only views of the PlayerPrefs bests; each read queries PlayerPrefs.
    /// </summary>
    public int maxScoreOfAllTime
    {
        get
        {
            return BestScoreOfAllTime;
        }
    }
    public int maxScoreOfWeek
    {
        get
        {
            return BestScoreOfWeek;
        }
    }
    public int maxScoreOfDay
    {
        get
        {
            return BestScoreOfDay;
        }
    }
    /// <summary>
    /// Missing keys read as 0; changing a key string leaves previously saved values unreachable.
    /// </summary>
    private int BestScoreOfAllTime
    {
        get
        {
            return PlayerPrefs.GetInt("BestScoreOfAllTime", 0);
        }
        set
        {
            PlayerPrefs.SetInt("BestScoreOfAllTime", value);
        }
    }
    private int BestScoreOfWeek
    {
        get
        {
            return PlayerPrefs.GetInt("BestScoreOfWeek", 0);
        }
        set
        {
            PlayerPrefs.SetInt("BestScoreOfWeek", value);
        }
    }
    /// <summary>
    /// Start of the weekly window, stored as an en-US DateTime string; if the key is missing the
    /// parse in ResetExpiredBestScores fails and a new window starts then.
    /// </summary>
    private string BestScoreWeekDateTime
    {
        get
        {
            return PlayerPrefs.GetString("BestScoreWeekDateTime", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("BestScoreWeekDateTime", value);
        }
    }
    private int BestScoreOfDay
    {
        get
        {
            return PlayerPrefs.GetInt("BestScoreOfDay", 0);
        }
        set
        {
            PlayerPrefs.SetInt("BestScoreOfDay", value);
        }
    }
    private string BestScoreDayDateTime
    {
        get
        {
            return PlayerPrefs.GetString("BestScoreDayDateTime", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("BestScoreDayDateTime", value);
        }
    }
    #endregion
    #region Unity Methods

    void Awake()
    {
        Instance = this;

        // Only called here, so a day or week rollover during a session is not seen until Awake
        // runs again.
        ResetExpiredBestScores();
    }
    void OnEnable()
    {
        // Paired with the removal in OnDisable so the event does not call a disabled manager.
        EventManager.onGameStart += this.OnGameStart_InitScoreInfo;
    }
    void OnDisable()
    {
        EventManager.onGameStart -= this.OnGameStart_InitScoreInfo;
    }
    #endregion
    #region Public API
    public void OnGameStart_InitScoreInfo()
    {
        // All counters and totals restart at 0; perfectHitScoreStreak and isPerfectHit are outside
        // ScoreInfo and carry over.
        currentScoreInfo = new ScoreInfo();
    }
    public void OnGameEnd_InitFinalScoreInfo()
    {
        // Reads currentScoreInfo, so it needs OnGameStart_InitScoreInfo to have run for this
        // match.
        GameManager.Instance.gameInfo.score = currentScoreInfo.totalPoints;
        SaveBestScore(currentScoreInfo.totalPoints);
    }
    /// <summary>
    /// Runs once per shot after scoring: during fireball mode nothing changes; otherwise a perfect
    /// or corner hit keeps the fireball streak and clears the flag, and any other outcome zeroes it
    /// and refreshes the indicator. A second call after one perfect hit would take the else branch
    /// and zero the streak.
    /// </summary>
    public void OnReset()
    {
        if (FireballMode.Instance.IsFireballModeOn())
            return;

        if (isPerfectHit)
        {
            isPerfectHit = false;
        }
        else
        {
            perfectHitScoreStreak = 0;
            FireballMode.Instance.streakIndicator.UpdateIndicator();
        }
    }

    /// <summary>
    /// Returns the awarded total as text, with " Moving Target" appended for moving targets; NONE
    /// and unlisted types award nothing and return an empty string.
    /// </summary>
    public string OnShotHit(ShotHitType shotHitType, TargetType targetType)
    {
        switch (shotHitType)
        {
            case ShotHitType.PERFECT_HIT:
                return OnShotHit_PerfectHit(targetType);
            case ShotHitType.MIDDLE_PART_HIT:
                return OnShotHit_MiddleHit(targetType);
            case ShotHitType.OUTER_PART_HIT:
                return OnShotHit_OuterHit(targetType);
            case ShotHitType.CORNER_HIT:
                return OnShotHit_CornerHit();
            case ShotHitType.NONE:
                return OnShotHit_None();
            default:
                return string.Empty;
        }
    }

    public void SaveBestScore(int score)
    {
        // Each best is checked on its own, so one score can set all three; a score equal to a best
        // does not overwrite it.
        SaveBestScoreOfAllTime(score);
        SaveBestScoreOfDay(score);
        SaveBestScoreOfWeek(score);
    }
    #endregion
    #region Private API
    private void SaveBestScoreOfAllTime(int score)
    {
        if (score > BestScoreOfAllTime)
            BestScoreOfAllTime = score;
    }
    private void SaveBestScoreOfDay(int score)
    {
        if (score > BestScoreOfDay)
            BestScoreOfDay = score;
    }
    private void SaveBestScoreOfWeek(int score)
    {
        if (score > BestScoreOfWeek)
            BestScoreOfWeek = score;
    }
    /// <summary>
    /// Windows run from the stored start, not calendar days: a weekly start 8 days old zeroes the
    /// weekly best and restarts the window now, while one 6.5 days old keeps it. An unparsable
    /// start only begins a new window and leaves the best alone. The daily best works the same with
    /// 24 hours.
    /// </summary>
    private void ResetExpiredBestScores()
    {
        DateTime outValue;
        // Writing and parsing both use en-US culture, so the stored string round-trips whatever
        // the device culture is.
        if (DateTime.TryParse(BestScoreWeekDateTime, new System.Globalization.CultureInfo("en-US"), DateTimeStyles.None, out outValue))
        {
            if ((DateTime.Now - outValue).TotalDays >= 7)
            {
                BestScoreOfWeek = 0;
                BestScoreWeekDateTime = DateTime.Now.ToString(new System.Globalization.CultureInfo("en-US"));
            }                
        }
        else
        {
            BestScoreWeekDateTime = DateTime.Now.ToString(new System.Globalization.CultureInfo("en-US"));
        }

        if (DateTime.TryParse(BestScoreDayDateTime, new System.Globalization.CultureInfo("en-US"), DateTimeStyles.None, out outValue))
        {
            if ((DateTime.Now - outValue).TotalHours >= 24)
            {
                BestScoreOfDay = 0;
                BestScoreDayDateTime = DateTime.Now.ToString(new System.Globalization.CultureInfo("en-US"));
            }
        }
        else
        {
            BestScoreDayDateTime = DateTime.Now.ToString(new System.Globalization.CultureInfo("en-US"));
        }
    }

    /// <summary>
    /// Base = part score × target multiplier, fireball = base × (additionalScoreMultiplier − 1)
    /// when on, ring = (base + fireball) × point-ring multiplier. E.g. 100 points, moving ×1.5,
    /// fireball multiplier 2, ring 2: base 150, fireball 150, ring 600, total 900.
    /// </summary>
    private string OnShotHit_PerfectHit(TargetType targetType)
    {
        currentScoreInfo.numberOfPerfectHits++;
        currentScoreInfo.currentPerfectStreak++;

        if (targetType == TargetType.MOVING)
            currentScoreInfo.movingTargetHits++;

        isPerfectHit = true;

        SetMaxStreak(currentScoreInfo.currentPerfectStreak);

        int basePoints = (int)(perfectPartHitScore * GetScoreMultiplier(targetType));
        // Here fireball points scale from the moving-target base; the middle, outer and corner
        // handlers scale from the raw part score.
        int fireballPoints = (int)(basePoints * GetAdditionalScoreMultiplier());
        int multiplierPoints = (basePoints + fireballPoints) * PointRingManager.Instance.GetMultiplier();

        AddScoreToBasePoints(basePoints);
        // Records only the multiplier's extra, (multiplier − 1) × part score, which is 0 for
        // non-moving targets; it is already inside base points and is not added to the total
        // again.
        AddScoreMovingTargetPoints((int)(perfectPartHitScore * (GetScoreMultiplier(targetType) - 1.0f)));
        AddScoreToStreakPoints(fireballPoints);
        AddScoreToMulitplierPoints(multiplierPoints);
        AddScoreToTotalPoints(basePoints + fireballPoints + multiplierPoints);

        // Runs after scoring, so the hit that completes the streak is scored before
        // FireballMode.OnStreakModeOn is called.
        IncreasePerfectHitScoreStreak();

        return (fireballPoints + basePoints + multiplierPoints).ToString() + GetAdditionalString(targetType);
    }
    private string GetAdditionalString(TargetType targetType)
    {
        if (targetType == TargetType.MOVING)
            return " Moving Target";
        else
            return string.Empty;
    }

    /// <summary>
    /// Only MOVING changes the multiplier; CORNER and every other type get 1.0.
    /// </summary>
    private float GetScoreMultiplier(TargetType targetType)
    {
        if (targetType == TargetType.MOVING)
            return movingTargetScoreMultiplier;
        else
            return 1.0f;
    }

    /// <summary>
    /// Converts the int field to a float offset, e.g. 3 gives 2.0; outside fireball mode it is 0,
    /// so fireball points are 0.
    /// </summary>
    private float GetAdditionalScoreMultiplier()
    {
        if (FireballMode.Instance.IsFireballModeOn())
            return additionalScoreMultiplier - 1;
        else
            return 0.0f;
    }

    private string OnShotHit_MiddleHit(TargetType targetType)
    {
        currentScoreInfo.numberOfMiddlePartHits++;
        // Breaks the per-match streak only; the fireball streak is zeroed later by OnReset because
        // this hit leaves isPerfectHit unset.
        currentScoreInfo.currentPerfectStreak = 0;

        if (targetType == TargetType.MOVING)
            currentScoreInfo.movingTargetHits++;

        int basePoints = (int)(middlePartHitScore * GetScoreMultiplier(targetType));
        int fireballPoints = (int)(middlePartHitScore * GetAdditionalScoreMultiplier());
        int multiplierPoints = (basePoints + fireballPoints) * PointRingManager.Instance.GetMultiplier();

        AddScoreToBasePoints(basePoints);
        AddScoreMovingTargetPoints((int)(middlePartHitScore * (GetScoreMultiplier(targetType) - 1.0f)));
        AddScoreToStreakPoints(fireballPoints);
        AddScoreToMulitplierPoints(multiplierPoints);
        AddScoreToTotalPoints(basePoints + fireballPoints + multiplierPoints);
        return (fireballPoints + basePoints + multiplierPoints).ToString() + GetAdditionalString(targetType);
    }

    private string OnShotHit_OuterHit(TargetType targetType)
    {
        currentScoreInfo.numberOfOuterPartHits++;
        currentScoreInfo.currentPerfectStreak = 0;

        if (targetType == TargetType.MOVING)
            currentScoreInfo.movingTargetHits++;

        int basePoints = (int)(outerPartHitScore * GetScoreMultiplier(targetType));
        int fireballPoints = (int)(outerPartHitScore * GetAdditionalScoreMultiplier());
        int multiplierPoints = (basePoints + fireballPoints) * PointRingManager.Instance.GetMultiplier();

        // Add calls come in a different order from the middle hit, but each updates its own field,
        // so the results match.
        AddScoreToMulitplierPoints(multiplierPoints);
        AddScoreToBasePoints(basePoints);
        AddScoreMovingTargetPoints((int)(outerPartHitScore * (GetScoreMultiplier(targetType) - 1.0f)));
        AddScoreToStreakPoints(fireballPoints);
        AddScoreToTotalPoints(basePoints + fireballPoints + multiplierPoints);
        return (fireballPoints + basePoints + multiplierPoints).ToString() + GetAdditionalString(targetType);
    }
    /// <summary>
    /// Counts as a perfect hit for both streaks, uses cornerHitScore with a fixed 1.0 multiplier,
    /// and adds no moving-target points or text suffix.
    /// </summary>
    private string OnShotHit_CornerHit()
    {
        currentScoreInfo.currentPerfectStreak++;
        currentScoreInfo.numberOfCornerHits++;
        currentScoreInfo.numberOfPerfectHits++;

        SetMaxStreak(currentScoreInfo.currentPerfectStreak);

        isPerfectHit = true;

        int basePoints = (int)(cornerHitScore * GetScoreMultiplier(TargetType.CORNER));
        int fireballPoints = (int)(cornerHitScore *GetAdditionalScoreMultiplier());
        int multiplierPoints = (basePoints + fireballPoints) * PointRingManager.Instance.GetMultiplier();

        AddScoreToMulitplierPoints(multiplierPoints);
        AddScoreToBasePoints(basePoints);
        AddScoreToStreakPoints(fireballPoints);
        AddScoreToTotalPoints(basePoints + fireballPoints + multiplierPoints);
        IncreasePerfectHitScoreStreak();
        return (fireballPoints + basePoints + multiplierPoints).ToString();
    }
    /// <summary>
    /// A miss only resets the per-match streak; OnReset later clears the fireball streak since
    /// isPerfectHit stays false.
    /// </summary>
    private string OnShotHit_None()
    {
        currentScoreInfo.currentPerfectStreak = 0;
        return string.Empty;
    }

    private void SetMaxStreak(int currentStreak)
    {
        if (currentScoreInfo.maxPerfectStreak < currentStreak)
            currentScoreInfo.maxPerfectStreak = currentStreak;
    }

    private void AddScoreToBasePoints(int points)
    {
        currentScoreInfo.totalBasePoints += points;
    }
    private void AddScoreToStreakPoints(int points)
    {
        currentScoreInfo.totalStreakScorePoints += points;
    }
    private void AddScoreMovingTargetPoints(int points)
    {
        currentScoreInfo.movingTargetPoints += points;
    }
    /// <summary>
    /// A multiplier hit is counted only when ring points are non-zero.
    /// </summary>
    private void AddScoreToMulitplierPoints(int points)
    {
        currentScoreInfo.totalMultiplierPoints += points;

        if (points != 0)
            currentScoreInfo.numberOfMuliplierHits++;
    }

    /// <summary>
    /// Does nothing during fireball mode or in any state other than GAME_PLAY. Increments up to
    /// numberOfStreak, e.g. with 3 the third counted hit brings the counter to 3 and calls
    /// OnStreakModeOn; the equality check runs even when no increment happened.
    /// </summary>
    private void IncreasePerfectHitScoreStreak()
    {
        if (FireballMode.Instance.IsFireballModeOn() || GameManager.Instance.gameState != GameState.GAME_PLAY)
            return;

        if (perfectHitScoreStreak + 1 <= FireballMode.Instance.numberOfStreak)
        {
            perfectHitScoreStreak++;
            FireballMode.Instance.streakIndicator.UpdateIndicator();
        }

        if (perfectHitScoreStreak == FireballMode.Instance.numberOfStreak)
        {
            FireballMode.Instance.OnStreakModeOn();
        }
    }

    private void AddScoreToTotalPoints(int score)
    {
        currentScoreInfo.totalPoints += score;
    }
    #endregion
}
/// <summary>
/// Per-match statistics; [Serializable] lets Unity serialize and show it as the currentScoreInfo
/// inspector field. Every field starts at 0.
/// </summary>
[Serializable]
public class ScoreInfo
{
    public int numberOfPerfectHits;
    public int numberOfMiddlePartHits;
    public int numberOfOuterPartHits;
    public int numberOfCornerHits;
    public int numberOfMuliplierHits;

    public int movingTargetHits;
    /// <summary>
    /// Part of totalBasePoints, not a separate addition to totalPoints.
    /// </summary>
    public int movingTargetPoints;

    /// <summary>
    /// Reset by middle, outer and NONE outcomes; maxPerfectStreak keeps the peak.
    /// </summary>
    public int currentPerfectStreak;
    public int maxPerfectStreak;

    /// <summary>
    /// Sum of each hit's base, fireball and ring points, each truncated to int before adding.
    /// </summary>
    public int totalPoints;
    public int totalStreakScorePoints;
    public int totalBasePoints;
    public int totalMultiplierPoints;

}
