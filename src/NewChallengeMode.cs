/*
 * Runs a timed challenge. StartModeExecution resets the shooter, UI and targets, requests the
 * first ball and starts a countdown whose end calls StartRound, which enables input and starts a
 * one-second timer. Each ball hit schedules the next ball a second later, and each generated ball
 * regenerates targets, obstacles and point rings. When time runs out, the challenge ends at once
 * if the current ball was not tapped; otherwise it ends when that ball's hit leads GenerateBall to
 * find the challenge stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewChallengeMode : MonoBehaviour, IGameMode
{
    [Header("Challange Settings")]
    public int numberOfSecondsForChallange;

    [Header("Current Status")]
    public bool isChallengeRunning;

    /// <summary>
    /// Length of the pre-round countdown in seconds; the challenge timer starts only after it.
    /// </summary>
    public int numberOfSecondsForCountdown;
    public bool isTimerStarted;

    private int currentRemainingSeconds;
    private Coroutine timerCoroutine;
    /// <summary>
    /// Set by a tap and cleared whenever a new ball is generated; decides whether the challenge may
    /// end without waiting for the current shot.
    /// </summary>
    private bool isInputGiven;

    /// <summary>
    /// Handlers are subscribed only while this component is enabled, so a disabled mode ignores
    /// these events.
    /// </summary>
    private void OnEnable()
    {
        EventManager.onBallGenerated += EventManager_onBallGenerated;
        EventManager.onBallHit += EventManager_onBallHit;
        EventManager.onGoal += EventManager_onGoal;
        EventManager.onGameEnd += EventManager_OnGameEnd;
    }

    private void OnDisable()
    {
        EventManager.onBallGenerated -= EventManager_onBallGenerated;
        EventManager.onBallHit -= EventManager_onBallHit;
        EventManager.onGoal -= EventManager_onGoal;
        EventManager.onGameEnd -= EventManager_OnGameEnd;

        UIManager.Instance.gamePlayView.HideUI();
    }

    #region Game

    /// <summary>
    /// StartModeExecution shows the score of whichever gameInfo is current, so Init is what makes
    /// it start at 0.
    /// </summary>
    public void Init()
    {
        isTimerStarted = false;
        GameManager.Instance.gameInfo = new GameInfo();
        GameManager.Instance.gameInfo.shots = 0;
        GameManager.Instance.gameInfo.score = 0;
    }

    public void OnTapInput()
    {
        isInputGiven = true;
    }

    public bool IsInputGiven()
    {
        return isInputGiven;
    }

    public void StartMode()
    {
        StartModeExecution();
    }

    #endregion

    #region Actions

    private void StartModeExecution()
    {
        isChallengeRunning = true;
        // Remaining seconds are reset here, but counting starts only in StartRound once the
        // countdown finishes.
        currentRemainingSeconds = numberOfSecondsForChallange;

        SetRandomSeed();
        FootballShooter.Instance.DestroyBallIfExist();
        FootballShooter.Instance.isUserInput = true;
        FootballShooter.Instance.shotNumber = 1;
        UIManager.Instance.gamePlayView.ShowUI(GameMode.NEW_CHALLENGE);
        UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
        UIManager.Instance.gamePlayView.SetChallangeTime(currentRemainingSeconds);
        UIManager.Instance.gamePlayView.ResetGameplayUI();
        UIManager.Instance.gamePlayView.ShowPlayerName(GameManager.Instance.GetSkillzUserName());
        ShowTimerImageFillInGameplay();
        FireballMode.Instance.OnStreakModeReset();

        // Set Start Time 
        GameManager.Instance.gameInfo.startTime = Time.time;
        TargetGenerator.instance.ResetTargetGenerator();
        // The first ball is requested before the countdown, while input stays off until
        // StartRound.
        EventManager.RaiseOnGenerateBall();
        UIManager.Instance.gamePlayView.StartCountDownOfRound(
            numberOfSecondsForCountdown, StartRound);
    }

    private void StartRound()
    {
        InputManager.instance.EnableInput();
        StartTimer();
        isTimerStarted = true;
    }

    /// <summary>
    /// Fill is the remaining fraction of total time: with 60 s total and 45 s left it is 0.75.
    /// </summary>
    private void ShowTimerImageFillInGameplay()
    {
        UIManager.Instance.gamePlayView.SetTimerImageFactor(
            Mathf.InverseLerp(
                0, numberOfSecondsForChallange, currentRemainingSeconds));
    }

    private void OnHome()
    {
        UIManager.Instance.fadeView.ShowView(
            new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject },
            new GameObject[] { UIManager.Instance.gamePlayView.gameObject },
            EventManager.RaiseOnGameEnd);
    }

    private string GetDis()
    {
        return Utility.GetDis("Your Score", GameManager.Instance.gameInfo.score.ToString());
    
    }

    private void SetRandomSeed()
    {
    }

    /// <summary>
    /// Runs one second after each ball hit: while the challenge is running it requests another
    /// ball, and after time has expired it ends the challenge.
    /// </summary>
    private void GenerateBall()
    {
        if (isChallengeRunning)
        {
            EventManager.RaiseOnGenerateBall();
        }
        else
        {
            FinishExecutingChallange();
        }
    }

    #endregion Actions

    #region Challange

    /// <summary>
    /// Called when the timer reaches zero; if the player already tapped on the current ball,
    /// finishing waits for that shot's hit and GenerateBall.
    /// </summary>
    private void StopChallange()
    {
        StopTimer();
        isChallengeRunning = false;
        CheckForInput();
    }

    private void CheckForInput()
    {
        if (!isInputGiven)
        {
            FinishExecutingChallange();
        }
    }

    /// <summary>
    /// Turns fireball mode off, removes the ball, finalizes score info, reports the score and shows
    /// the results view.
    /// </summary>
    private void FinishExecutingChallange()
    {
        Debug.Log("New Challenge Over");
        FireballMode.Instance.InstantOffMode();
        FootballShooter.Instance.DestroyBallIfExist();
        ScoreManager.Instance.OnGameEnd_InitFinalScoreInfo();
        GameManager.Instance.UpdateScoreToSkillz(GameManager.Instance.gameInfo.score);
        UIManager.Instance.resultsView.gameObject.SetActive(true);
    }
    #endregion

    #region Timer

    /// <summary>
    /// The guard keeps a single timer running; StopTimer clears the handle so a later start is
    /// allowed.
    /// </summary>
    private void StartTimer()
    {
        if (timerCoroutine == null)
        {
            timerCoroutine = StartCoroutine(TimerCoroutine(StopChallange));
        }
    }

    private void StopTimer()
    {
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }
    }

    private IEnumerator TimerCoroutine(System.Action actionToPerformAfterExecutionFinished)
    {
        // Each pass waits a full second before decrementing, so the display drops one second per
        // real second; starting at 0 calls the action immediately.
        while (currentRemainingSeconds > 0)
        {
            yield return new WaitForSeconds(1);
            currentRemainingSeconds--;
            UIManager.Instance.gamePlayView.SetChallangeTime(currentRemainingSeconds);
            ShowTimerImageFillInGameplay();
        }

        if (actionToPerformAfterExecutionFinished != null)
        {
            actionToPerformAfterExecutionFinished();
        }
    }


    #endregion Timer

    #region Utility

    private IEnumerator WaitAndCall(float time, System.Action actionToPerform)
    {
        yield return new WaitForSeconds(time);
        if (actionToPerform != null)
        {
            actionToPerform();
        }
    }

    #endregion Utility

    #region Event Manager

    private void EventManager_onBallGenerated()
    {
        isInputGiven = false;
        ScoreManager.Instance.OnReset();
        TargetGenerator.instance.RemoveHitTarget();
        TargetGenerator.instance.GenerateTargets();
        ObstacleGenerator.instance.DestroyObstacle();
        ObstacleGenerator.instance.GenerateObstacle();
        PointRingManager.Instance.DestroyAnyPointRingIfAvailable();
        PointRingManager.Instance.GeneratePointRing();
    }

    private void EventManager_onBallHit()
    {
        StartCoroutine(WaitAndCall(1.0f, GenerateBall));
    }

    private void EventManager_OnGameEnd()
    {
        StopTimer();
        FireballMode.Instance.InstantOffMode();
    }

    /// <summary>
    /// Score and UI change only when a target was hit, and the score is copied from ScoreManager's
    /// running total, not added here.
    /// </summary>
    private void EventManager_onGoal(Vector3 goalPosition)
    {
        string scoreText = TargetGenerator.instance.GetScore(goalPosition);
        if (TargetGenerator.instance.hitTarget != null)
        {
            int targetHitRegion = TargetGenerator.instance.hitTarget.GetTargetHitRegion();
            FXManager.Instance.ShowScoreTextFX("+" + scoreText, goalPosition, targetHitRegion);
            if (FireballMode.Instance.IsFireballModeOn())
            {
                FXManager.Instance.ShowFireParticles(goalPosition);
            }
            GameManager.Instance.gameInfo.score = ScoreManager.Instance.currentScoreInfo.totalPoints;

            UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
            GameManager.Instance.UpdateScoreToSkillz(GameManager.Instance.gameInfo.score);
        }
    }

    #endregion
}
