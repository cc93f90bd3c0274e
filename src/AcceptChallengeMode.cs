/*
 * Replays a received challenge. It seeds Unity's random generator with the challenger's seed, runs
 * a countdown of numberOfSecondsForChallange seconds, and keeps spawning balls while the countdown
 * lasts. Each ball spawn clears isInputGiven and rebuilds targets and obstacles. A tap sets
 * isInputGiven, a goal on a target copies ScoreManager's running total into the game score, and a
 * ball hit schedules the next spawn one second later. When the countdown ends, the challenge
 * finishes at once if no shot is pending; otherwise it finishes when the delayed spawn after that
 * shot finds the challenge stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcceptChallengeMode : MonoBehaviour, IGameMode
{
    [Header("Challange Settings")]
    public int numberOfSecondsForChallange;

    /// <summary>
    /// Init copies GameManager's acceptChallengeInfo here, and StartModeExecution reads its seed,
    /// player name and score.
    /// </summary>
    public GameInfo currentChallengeGameInfo;

    [Header("Current Status")]
    public bool isChallengeRunning;

    public int randomSeed;

    public CircularTarget circularTarget;

    /// <summary>
    /// Counts down from numberOfSecondsForChallange by one each second in TimerCoroutine.
    /// </summary>
    int currentRemainingSeconds;
    /// <summary>
    /// Kept so StartTimer starts at most one timer and StopTimer can stop it; it is null when no
    /// timer has been started or after StopTimer.
    /// </summary>
    Coroutine timerCoroutine;

    void OnEnable()
    {
        EventManager.onBallGenerated += EventManager_onBallGenerated;
        EventManager.onBallHit += EventManager_onBallHit;
        EventManager.onGoal += EventManager_onGoal;
    }

    void OnDisable()
    {
        EventManager.onBallGenerated -= EventManager_onBallGenerated;
        EventManager.onBallHit -= EventManager_onBallHit;
        EventManager.onGoal -= EventManager_onGoal;
        UIManager.Instance.gamePlayView.HideUI();
    }

    #region MODE METHODS

    public void Init()
    {
        currentChallengeGameInfo = GameManager.Instance.acceptChallengeInfo;
    }

    /// <summary>
    /// True between a tap and the next ball spawn; StopChallange uses it to decide whether to wait
    /// for the shot in flight.
    /// </summary>
    bool isInputGiven;

    public void OnTapInput()
    {
        isInputGiven = true;
    }

    public void StartMode()
    {
        StartModeExecution();
    }

    #endregion

    void StartModeExecution()
    {
        isChallengeRunning = true;

        currentRemainingSeconds = numberOfSecondsForChallange;

        SetRandomSeed();
        // Seeding with the challenger's seed makes UnityEngine.Random calls from here on give the
        // same sequence that seed gives.
        UnityEngine.Random.InitState(randomSeed);
        FootballShooter.Instance.DestroyBallIfExist();

        // With fairness testing on, user input is off, and each spawned ball is shot through
        // MakeShotByShotInput in the spawn handler instead.
        FootballShooter.Instance.isUserInput = ! GameManager.Instance.isFairnessTestingOn;
        FootballShooter.Instance.shotNumber = 1;

        UIManager.Instance.gamePlayView.ShowUI(GameMode.ACCEPT_CHALLENGE);
        UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());

        UIManager.Instance.gamePlayView.SetOpponentPlayerName(currentChallengeGameInfo.playerName);
        UIManager.Instance.gamePlayView.SetOpponentPlayerScore(currentChallengeGameInfo.score.ToString());
        UIManager.Instance.gamePlayView.SetChallangeTime(currentRemainingSeconds);

        UIManager.Instance.gamePlayView.ResetGameplayUI();

        ShowTimerImageFillInGameplay();

        // The new gameInfo is stored with the same seed, so the result records which challenge
        // sequence was played.
        GameManager.Instance.gameInfo = new GameInfo();

        GameManager.Instance.gameInfo.seed = randomSeed;
        GameManager.Instance.gameInfo.score = 0;
        GameManager.Instance.gameInfo.startTime = Time.time;

        EventManager.RaiseOnGenerateBall();
        InputManager.instance.EnableInput();
        StartTimer();
    }

    void ShowTimerImageFillInGameplay()
    {
        // InverseLerp gives the fraction of time left, for example 45 of 60 seconds gives 0.75;
        // with a total of 0 it returns 0.
        UIManager.Instance.gamePlayView.SetTimerImageFactor(Mathf.InverseLerp(0, numberOfSecondsForChallange, currentRemainingSeconds));
    }

    void OnHome()
    {
        UIManager.Instance.fadeView.ShowView(new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject }, new GameObject[] { UIManager.Instance.gamePlayView.gameObject }, EventManager.RaiseOnGameEnd);
    }

    string GetDis()
    {
        return Utility.GetDis("Your Score", GameManager.Instance.gameInfo.score.ToString());
    }

    void SetRandomSeed()
    {
        randomSeed = currentChallengeGameInfo.seed;
    }

    /// <summary>
    /// Called one second after each ball hit. It spawns the next ball while the challenge runs and
    /// otherwise ends it, which covers a shot still in flight when time ran out.
    /// </summary>
    void GenerateBall()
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

    /// <summary>
    /// Timer callback. Clearing isChallengeRunning stops further spawns and goal scoring.
    /// </summary>
    void StopChallange()
    {
        StopTimer();
        isChallengeRunning = false;
        CheckForInput();
    }

    void CheckForInput()
    {
        if (!isInputGiven)
        {
            FinishExecutingChallange();
        }
    }

    /// <summary>
    /// Only a score strictly above the challenger's removes the challenge from
    /// uncompleteChallengesInfo; a tie or a lower score leaves it there. Both outcomes show the
    /// results view.
    /// </summary>
    void FinishExecutingChallange()
    {
        Debug.Log("Accept Challenge Over");
        FootballShooter.Instance.DestroyBallIfExist();

        ScoreManager.Instance.OnGameEnd_InitFinalScoreInfo();

        if (GameManager.Instance.gameInfo.score > currentChallengeGameInfo.score)
        {
            UIManager.Instance.resultsView.gameObject.SetActive(true);
            GameManager.Instance.uncompleteChallengesInfo.Remove(currentChallengeGameInfo);
        }
        else
        {
            UIManager.Instance.resultsView.gameObject.SetActive(true);
        }
    }

    #region TIMER METHODS

    void StartTimer()
    {
        if (timerCoroutine == null)
        {
            // StopChallange is passed as the callback to run when the countdown reaches 0.
            timerCoroutine = StartCoroutine(TimerCoroutine(StopChallange));
        }
    }

    void StopTimer()
    {
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
            // Clearing the handle lets the next StartTimer call start a new timer.
            timerCoroutine = null;
        }
    }

    #endregion

    IEnumerator TimerCoroutine(System.Action actionToPerformAfterExecutionFinished)
    {
        // Each decrement follows a one-second wait, so 30 seconds takes 30 steps; a start value of
        // 0 or less skips the loop and calls the callback at once.
        while (currentRemainingSeconds > 0)
        {
            yield return new WaitForSeconds(1);
            currentRemainingSeconds--;
            UIManager.Instance.gamePlayView.SetChallangeTime(currentRemainingSeconds);

            ShowTimerImageFillInGameplay();
        }

        if(actionToPerformAfterExecutionFinished != null)
        {
            actionToPerformAfterExecutionFinished();
        }
    }

    IEnumerator WaitAndCall(float time, System.Action actionToPerform)
    {
        yield return new WaitForSeconds(time);
        if(actionToPerform != null)
        {
            actionToPerform();
        }
    }

    #region EVENT CALLBACKS

    void EventManager_onBallGenerated()
    {
        // A new ball means no shot is pending yet.
        isInputGiven = false;

        ScoreManager.Instance.OnReset();

        TargetGenerator.instance.RemoveHitTarget();
        TargetGenerator.instance.GenerateTargets();

        ObstacleGenerator.instance.DestroyObstacle();
        ObstacleGenerator.instance.GenerateObstacle();

        if(GameManager.Instance.isFairnessTestingOn)
        {
            FootballShooter.Instance.MakeShotByShotInput();
        }
    }

    void EventManager_onBallHit()
    {
        // The one-second delay runs as a coroutine on this component before GenerateBall decides
        // between spawning and finishing.
        StartCoroutine(WaitAndCall(1f, GenerateBall));
    }

    private void EventManager_onGoal(Vector3 goalPosition)
    {
        // Goals after the countdown has ended add nothing.
        if (isChallengeRunning)
        {
            string scoreText = TargetGenerator.instance.GetScore(goalPosition);


            // Only goals that hit a target count. The score comes from ScoreManager's running
            // total, so scoreText is used only for the effect text.
            if (TargetGenerator.instance.hitTarget != null)
            {
                int index = TargetGenerator.instance.hitTarget.GetTargetHitRegion();
                FXManager.Instance.ShowScoreTextFX("+" + scoreText, goalPosition, index);

                GameManager.Instance.gameInfo.score = ScoreManager.Instance.currentScoreInfo.totalPoints;
                UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());


                // Reports the new total through GameManager after the view shows it.
                GameManager.Instance.UpdateScoreToSkillz(GameManager.Instance.gameInfo.score);
            }
        }
    }
    #endregion
}
