/*
 * Endless shooting mode where each goal adds a random, multiplied number of points, and the game
 * ends once misses reach maxChance. A ball hit always raises the next spawn after one second. The
 * spawn handler then updates the remaining tries and, when none are left, removes the ball, saves
 * the best score and shows the game-over popup.
 */
using UnityEngine;

public class ArcadeMode : MonoBehaviour, IGameMode
{
	public int maxChance;

	public int minScore;
	public int maxScore;
	public int scoreMultiplier;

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

	}

	public void StartMode()
	{
		FootballShooter.Instance.DestroyBallIfExist();

		GameManager.Instance.gameInfo = new GameInfo();
		GameManager.Instance.gameInfo.startTime = Time.time;

		UIManager.Instance.gamePlayView.ShowUI(GameMode.ARCADE);
		UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
		UIManager.Instance.gamePlayView.SetRemainingTry(maxChance.ToString());


		InputManager.instance.EnableInput();
		EventManager.RaiseOnGenerateBall();
    }

	public void OnTapInput()
	{

	}

	void OnHome()
	{
		UIManager.Instance.fadeView.ShowView(new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject }, new GameObject[] { UIManager.Instance.gamePlayView.gameObject }, EventManager.RaiseOnGameEnd);
	}

	void SaveHighScore()
	{
        // Only a strictly higher score replaces the stored best.
        if (GameManager.Instance.gameInfo.score > DataManager.Instance.BestArcadeScore)
        {
			DataManager.Instance.BestArcadeScore = GameManager.Instance.gameInfo.score;
        }
	}

	string GetDis()
	{
		return Utility.GetDis("Score", GameManager.Instance.gameInfo.score.ToString(), "HighScore", DataManager.Instance.BestArcadeScore.ToString());
	}

    #endregion

    #region EVENT CALLBACKS

    void EventManager_onBallGenerated()
	{
		UIManager.Instance.gamePlayView.SetRemainingTry((maxChance - GameManager.Instance.gameInfo.Missed).ToString());

		// Checked on every spawn after the spawn has been raised, so the new ball is removed with
		// DestroyBallIfExist.
		if (GameManager.Instance.gameInfo.Missed == maxChance)
		{
			Debug.Log("Arcade Over");
			FootballShooter.Instance.DestroyBallIfExist();
            SaveHighScore();
            UIManager.Instance.popUpView.ShowPopUp("GAME OVER", GetDis(), "HOME", OnHome);
			return;
		}
	}

	void EventManager_onBallHit()
	{
        Utility.Instance.WaitAndCall(1, EventManager.RaiseOnGenerateBall);
	}

    private void EventManager_onGoal(Vector3 goalPosition)
    {
        // The bounds passed are minScore and maxScore + 1; with an exclusive upper bound, min 1,
        // max 5 and multiplier 10 give 10, 20, 30, 40 or 50 points.
        int pointAmt = Utility.Instance.GetRandomNumberWithSystemRandom(minScore, maxScore + 1) * scoreMultiplier;
        FXManager.Instance.ShowScoreTextFX("+" + pointAmt, goalPosition);

        GameManager.Instance.gameInfo.score += pointAmt;
        UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
    }
    #endregion
}
