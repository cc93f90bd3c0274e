/*
 * Runs a timed round against a circular target. StartMode resets gameInfo, shows the target and
 * starts a timer coroutine, and each ball hit requests a new ball one second later while the round
 * runs. Each new ball moves the target to a random position, and each goal scores the target's
 * value plus a random bonus. At zero, OnTimesUp stops coroutines, saves the best score and shows a
 * popup offering home or a replay that reruns StartMode.
 */
using System.Collections;
using UnityEngine;

public class TimeAttackMode : MonoBehaviour, IGameMode
{
    public int time;
    public int minScore;
    public int maxScore;
    public int scoreMultiplier;

    public CircularTarget circularTarget;
    /// <summary>
    /// True from StartMode until time runs out; gates new balls, goal scoring and the timer loop.
    /// </summary>
    private bool isTimeAttackRunning;

    private void OnEnable()
    {
        EventManager.onBallGenerated += EventManager_onBallGenerated;
        EventManager.onBallHit += EventManager_onBallHit;
        EventManager.onGoal += EventManager_onGoal;
    }

    private void OnDisable()
    {
        EventManager.onBallGenerated -= EventManager_onBallGenerated;
        EventManager.onBallHit -= EventManager_onBallHit;
        EventManager.onGoal -= EventManager_onGoal;

        circularTarget.HideTarget();
        UIManager.Instance.gamePlayView.HideUI();
    }

    #region Game

    public void Init()
    {
    }

    public void StartMode()
    {
        isTimeAttackRunning = true;
        FootballShooter.Instance.DestroyBallIfExist();
        circularTarget.ShowTarget();
        GameManager.Instance.gameInfo = new GameInfo();
        GameManager.Instance.gameInfo.startTime = Time.time;
        UIManager.Instance.gamePlayView.ShowUI(GameMode.TIME_ATTACK);

        UIManager.Instance.gamePlayView.SetTimer(time.ToString());
        UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
        StartCoroutine(StartTimer());
        InputManager.instance.EnableInput();
        EventManager.RaiseOnGenerateBall();
    }

    public void OnTapInput()
    {
    }

    #endregion

    #region Actions

    private void GenerateBall()
    {
        if (isTimeAttackRunning)
        {
            EventManager.RaiseOnGenerateBall();
        }
    }

    private void OnTimesUp()
    {
        // Stops the timer coroutine that called this; clearing the flag makes any pending
        // GenerateBall or later goal do nothing.
        StopAllCoroutines();
        isTimeAttackRunning = false;
        UIManager.Instance.gamePlayView.HideUI();
        FootballShooter.Instance.DestroyBallIfExist();

        SaveHighScore();

        // The result popup appears one second after time runs out.
        Utility.Instance.WaitAndCall(1.0f, () =>
        {
            UIManager.Instance.popUpView.ShowPopUp(
        "TIME'S UP", GetDis(), "HOME", OnHome, "REPLAY", OnReplay);
        });

        Debug.Log("Times up");
    }

    private void SaveHighScore()
    {
        if (GameManager.Instance.gameInfo.score > DataManager.Instance.BestTimeAttackScore)
        {
            DataManager.Instance.BestTimeAttackScore = GameManager.Instance.gameInfo.score;
        }
    }

    private string GetDis()
    {
        return Utility.GetDis(
            "Score", GameManager.Instance.gameInfo.score.ToString(),
            "HighScore", DataManager.Instance.BestTimeAttackScore.ToString());
    }

    private void OnHome()
    {
        UIManager.Instance.fadeView.ShowView(
            new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject },
            new GameObject[] { UIManager.Instance.gamePlayView.gameObject },
            EventManager.RaiseOnGameEnd);
    }

    /// <summary>
    /// Restarts in place: StartMode resets gameInfo, the timer and the target.
    /// </summary>
    private void OnReplay()
    {
        StartMode();
    }

    private IEnumerator StartTimer()
    {
        // Remaining time is derived from elapsed time since gameInfo.startTime, floored: with time
        // 60 and 12.7 s elapsed it shows 48. Clamping at 0 makes OnTimesUp fire even if a tick
        // lands late.
        int remainingTime = time - Mathf.FloorToInt(Time.time - GameManager.Instance.gameInfo.startTime);
        while (isTimeAttackRunning)
        {
            remainingTime = time - Mathf.FloorToInt(Time.time - GameManager.Instance.gameInfo.startTime);
            if (remainingTime < 0)
            {
                remainingTime = 0;
            }
            UIManager.Instance.gamePlayView.SetTimer(remainingTime.ToString());
            if (remainingTime == 0)
            {
                OnTimesUp();
            }
            yield return new WaitForSeconds(1);
        }
    }

    #endregion

    #region Event Manager

    private void EventManager_onBallGenerated()
    {
        circularTarget.ResetTargetAlpha();
        circularTarget.SetTargetRandomPosition();
    }

    private void EventManager_onBallHit()
    {
        Utility.Instance.WaitAndCall(1.0f, GenerateBall);
    }

    private void EventManager_onGoal(Vector3 goalPosition)
    {
        if (isTimeAttackRunning)
        {
            int score = circularTarget.GetScore(goalPosition);
            // The bonus is drawn from minScore to maxScore inclusive, since the int overload
            // excludes its upper bound, then multiplied. For example, target score 10, range 1–3
            // and multiplier 5 give 15 to 25.
            score += Random.Range(minScore, maxScore + 1) * scoreMultiplier;
            FXManager.Instance.ShowScoreTextFX("+" + score.ToString(), goalPosition);
            GameManager.Instance.gameInfo.score += score;
            UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
        }
    }

    #endregion
}
