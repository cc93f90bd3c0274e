/*
 * A one-miss game: each ball hit requests the next ball after one second, and each goal adds a
 * random entry of scores. When a ball is generated after a miss has been recorded, the game ends
 * with a popup and a possibly updated best score.
 */
using UnityEngine;

public class NotMissMode : MonoBehaviour, IGameMode
{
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
        UIManager.Instance.gamePlayView.ShowUI(GameMode.NOT_MISS);
        UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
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

    /// <summary>
    /// Stores only a strictly higher score.
    /// </summary>
    private void SaveHighScore()
    {
        if (GameManager.Instance.gameInfo.score > DataManager.Instance.BestNotMissScore)
        {
            DataManager.Instance.BestNotMissScore = GameManager.Instance.gameInfo.score;
        }
    }

    private string GetDis()
    {
        return Utility.GetDis(
            "Score", GameManager.Instance.gameInfo.score.ToString(),
            "HighScore", DataManager.Instance.BestNotMissScore.ToString());
    }

    #endregion

    #region Event Manager

    private void EventManager_onBallGenerated()
    {
        // Checked on ball generation, so a miss from the previous shot ends the game here; Missed
        // is compared with exactly 1.
        if (GameManager.Instance.gameInfo.Missed == 1)
        {
            Debug.Log("You Missed");
            FootballShooter.Instance.DestroyBallIfExist();

            SaveHighScore();
            UIManager.Instance.popUpView.ShowPopUp("GAME OVER", GetDis(), "HOME", OnHome);
        }
    }

    private void EventManager_onBallHit()
    {
        Utility.Instance.WaitAndCall(1.0f, EventManager.RaiseOnGenerateBall);
    }

    private void EventManager_onGoal(Vector3 goalPosition)
    {
        // Random.Range's int overload excludes its upper bound, so any element of scores can be
        // picked; scores must be non-empty.
        int score = scores[Random.Range(0, scores.Length)];
        FXManager.Instance.ShowScoreTextFX("+" + score.ToString(), goalPosition);
        GameManager.Instance.gameInfo.score += score;
        UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
    }

    #endregion
}
