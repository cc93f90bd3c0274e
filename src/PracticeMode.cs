/*
 * A practice round allowing maxChance misses. Each ball hit requests the next ball after one
 * second, and goals add a random entry of scores. Each generated ball updates the tries shown and
 * ends the round once misses reach maxChance.
 */
using UnityEngine;

public class PracticeMode : MonoBehaviour, IGameMode
{
    public int maxChance;
    public int[] scores;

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

        UIManager.Instance.gamePlayView.HideUI();
    }

    #region Game

    public void Init()
    {
    }

    public void StartMode()
    {
        FootballShooter.Instance.DestroyBallIfExist();
        GameManager.Instance.gameInfo = new GameInfo();
        GameManager.Instance.gameInfo.startTime = Time.time;
        UIManager.Instance.gamePlayView.ShowUI(GameMode.PRACTICE);
        UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
        UIManager.Instance.gamePlayView.SetRemainingTry(maxChance.ToString());
        InputManager.instance.EnableInput();
        EventManager.RaiseOnGenerateBall();
    }

    public void OnTapInput()
    {
    }

    #endregion

    #region Actions

    private void OnHome()
    {
        UIManager.Instance.fadeView.ShowView(
            new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject },
            new GameObject[] { UIManager.Instance.gamePlayView.gameObject },
            EventManager.RaiseOnGameEnd);
    }

    #endregion

    #region Event Manager

    private void EventManager_onBallGenerated()
    {
        // Shows maxChance minus misses so far: with maxChance 3 and one miss it shows 2.
        UIManager.Instance.gamePlayView.SetRemainingTry((maxChance - GameManager.Instance.gameInfo.Missed).ToString());
        // The round ends on the ball generated when misses first equal maxChance; the popup's HOME
        // button returns through OnHome.
        if (GameManager.Instance.gameInfo.Missed == maxChance)
        {
            Debug.Log("Practice Over");
            FootballShooter.Instance.DestroyBallIfExist();
            UIManager.Instance.popUpView.ShowPopUp("AWESOME", "Now you are ready to play.", "HOME", OnHome);
        }
    }

    private void EventManager_onBallHit()
    {
        Utility.Instance.WaitAndCall(1.0f, EventManager.RaiseOnGenerateBall);
    }

    private void EventManager_onGoal(Vector3 goalPosition)
    {
        // The int overload of Random.Range excludes its upper bound, so every entry of scores can
        // be chosen; scores must be non-empty.
        int score = scores[Random.Range(0, scores.Length)];
        FXManager.Instance.ShowScoreTextFX("+" + score.ToString(), goalPosition);
        GameManager.Instance.gameInfo.score += score;
        UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
    }

    #endregion
}
