/*
 * Runs a fixed sequence of timed challenges, each starting from startScore and won by reaching
 * targetScore before its time runs out. StartChallenge resets the game info and UI and starts a
 * coroutine that checks the elapsed time once a second. Goals on the circular target add its score
 * and check for completion. Success or timeout clears isChallengeRunning, which stops new balls,
 * and shows a popup after 0.75 seconds. Retry repeats the same index, next moves to the following
 * one, and the last challenge offers only home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level: the score it starts with, the score to reach, and the time limit in seconds.
/// </summary>
[System.Serializable]
public class ChallengeInfo
{
    public int startScore;
	public int targetScore;
	public int time;
}

public class ChallengeMode : MonoBehaviour, IGameMode
{
    public ChallengeInfo[] challenges;
    public ChallengeInfo CurrentChallenge
	{
		// StartMode sets the index to 0 and only OnNext raises it; OnNext is offered only before
		// the last entry, so the index stays inside challenges.
		get { return challenges[currentChallengeIndex]; }
	}

	[Header("Current status")]
    public bool isChallengeRunning;
    public int currentChallengeIndex;

    public CircularTarget circularTarget;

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

        circularTarget.HideTarget();
        UIManager.Instance.gamePlayView.HideUI();
    }



    #region MODE METHODS

    public void Init()
    {

    }

    public void StartMode()
	{
		isChallengeRunning = false;

		currentChallengeIndex = 0;
		StartChallenge();
	}

	public void OnTapInput()
	{

	}

	void StartChallenge()
	{
		Debug.Log("Challenge start " + currentChallengeIndex);

		isChallengeRunning = true;

		FootballShooter.Instance.DestroyBallIfExist();

		circularTarget.ShowTarget();

		UIManager.Instance.gamePlayView.ShowUI(GameMode.CHALLENGE);
		UIManager.Instance.gamePlayView.SetTimer(CurrentChallenge.time.ToString());
		UIManager.Instance.gamePlayView.SetScore(CurrentChallenge.startScore.ToString());
		UIManager.Instance.gamePlayView.SetTargetScore(CurrentChallenge.targetScore.ToString());


		GameManager.Instance.gameInfo = new GameInfo();
		GameManager.Instance.gameInfo.score = CurrentChallenge.startScore;
		GameManager.Instance.gameInfo.startTime = Time.time;


		InputManager.instance.EnableInput();
		EventManager.RaiseOnGenerateBall();
		StartCoroutine(CheckForChellengeStatus());
	}

	void OnTimesUp()
	{
		// This also stops the status coroutine, which is the caller here, so the timeout cannot
		// fire twice.
		StopAllCoroutines();
		isChallengeRunning = false;
		UIManager.Instance.gamePlayView.HideUI();
		FootballShooter.Instance.DestroyBallIfExist();
		Debug.Log("Challenge fail " + currentChallengeIndex);

		Utility.Instance.WaitAndCall(0.75f, delegate
		{
			UIManager.Instance.popUpView.ShowPopUp("FAIL", GetFailDis(), "HOME", OnHome, "RETRY", OnRetry);
		});
	}

	void OnHome()
	{
        UIManager.Instance.fadeView.ShowView(new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject }, new GameObject[] { UIManager.Instance.gamePlayView.gameObject }, EventManager.RaiseOnGameEnd);
    }

	void OnRetry()
	{
		StartChallenge();
	}

	/// <summary>
	/// Reached only from a scoring goal, so a challenge is won only at the moment a goal lands.
	/// </summary>
	void CheckForComplete()
	{
		if(GameManager.Instance.gameInfo.score >= CurrentChallenge.targetScore)
		{
			StopAllCoroutines();
			isChallengeRunning = false;
			UIManager.Instance.gamePlayView.HideUI();
			Debug.Log("Challenge success " + currentChallengeIndex);

			// The last challenge gets no NEXT button, which keeps the index inside the array.
			if (currentChallengeIndex == challenges.Length - 1)
			{
				Utility.Instance.WaitAndCall(0.75f, delegate
				{
					UIManager.Instance.popUpView.ShowPopUp("CONGRATS", "All challenges completed\n" + GetSuccessDis(), "HOME", OnHome);
				});
			}
			else
			{
				Utility.Instance.WaitAndCall(0.75f, delegate
				{
					UIManager.Instance.popUpView.ShowPopUp("SUCCESS", GetSuccessDis(), "HOME", OnHome, "NEXT", OnNext);
				});
			}

			// The best score is saved on success only, never on timeout.
			SaveHighScore();
		}
	}

	void SaveHighScore()
	{
        if (GameManager.Instance.gameInfo.score > DataManager.Instance.BestChallengeScore)
        {
            DataManager.Instance.BestChallengeScore = GameManager.Instance.gameInfo.score;
        }
	}

	string GetSuccessDis()
	{
		return Utility.GetDis("Target", CurrentChallenge.targetScore.ToString(), "Score", GameManager.Instance.gameInfo.score.ToString(), "HighScore", DataManager.Instance.BestChallengeScore.ToString());
	}

	string GetFailDis()
	{
		return Utility.GetDis("Target", CurrentChallenge.targetScore.ToString(), "Score", GameManager.Instance.gameInfo.score.ToString());
	}

	void OnNext()
	{
		currentChallengeIndex++;

		StartChallenge();
	}

	void GenerateBall()
	{
		if (isChallengeRunning)
		{
			EventManager.RaiseOnGenerateBall();
		}
	}
	#endregion

	IEnumerator CheckForChellengeStatus()
	{
		// Remaining time is the limit minus the whole seconds elapsed: a 30-second challenge after
		// 12.7 seconds shows 18.
		int remainingTime = CurrentChallenge.time - Mathf.FloorToInt(Time.time - GameManager.Instance.gameInfo.startTime);
		while (isChallengeRunning)
		{
			remainingTime = CurrentChallenge.time - Mathf.FloorToInt(Time.time - GameManager.Instance.gameInfo.startTime);
			UIManager.Instance.gamePlayView.SetTimer(remainingTime.ToString());

			// At 0 or below, OnTimesUp ends the challenge and stops this coroutine.
			if (remainingTime <= 0)
			{
				OnTimesUp();
			}

			yield return new WaitForSeconds(1);
		}
	}

	#region EVENT CALLBACKS

	private void EventManager_onBallGenerated()
	{
		// Each new ball gets a freshly placed, reset target.
		circularTarget.ResetTargetAlpha();
		circularTarget.SetTargetRandomPosition();
	}

	void EventManager_onBallHit()
	{
        // The spawn waits one second and is skipped once the challenge has ended.
        Utility.Instance.WaitAndCall(1, GenerateBall);
	}

	private void EventManager_onGoal(Vector3 goalPosition)
	{
		if (isChallengeRunning)
		{
			int pointAmt = circularTarget.GetScore(goalPosition);
			// A score of 0 or less adds nothing and cannot complete the challenge.
			if (pointAmt > 0)
			{
				FXManager.Instance.ShowScoreTextFX("+" + pointAmt, goalPosition);

				GameManager.Instance.gameInfo.score += pointAmt;
				UIManager.Instance.gamePlayView.SetScore(GameManager.Instance.gameInfo.score.ToString());
				CheckForComplete();
			}
		}
	}
	#endregion
}
