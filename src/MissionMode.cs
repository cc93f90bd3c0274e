/*
 * Runs one configured mission whose mode, time limit, tries, target use and win condition come
 * from a MissionDetail. Shots, goals and ring hits feed counters in a MissionScoreInfo, and each
 * goal checks the win condition against the chosen counter. Fail rules depend on the mode: a timer
 * coroutine for TIME_ATTACK, running out of tries for ARCADE, and the first miss for NOT_MISS,
 * with the last two checked when the next ball spawns. Success or failure clears isMissionRunning,
 * which blocks later spawns, and shows a popup after the given delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission settings. time drives a countdown only in TIME_ATTACK and maxChance ends the mission
/// only in ARCADE, though both are shown in the UI for every mission.
/// </summary>
[System.Serializable]
public class MissionDetail
{
	public string title;
	public string dis;

	public GameMode mode;

	public int time;
	public int maxChance;

	public bool isCircularTarget;

	public Condition winCondition;
}

/// <summary>
/// Win rule: the counter named by property, compared with value.
/// </summary>
[System.Serializable]
public class Condition
{
	public Property property;
	public Comparision comparision;
	public int value;
}

/// <summary>
/// Adds mission counters to GameInfo; lastGoals holds the goal count taken at the last shot and is
/// used to detect a shot that scored nothing.
/// </summary>
[System.Serializable]
public class MissionScoreInfo : GameInfo
{
	public int goalsInRow;

	public int outerHitCount;
	public int middleHitCount;
	public int innerHitCount;

	internal int lastGoals;
}

public class MissionMode : MonoBehaviour, IGameMode
{
	public int currentMissionIndex;

	public MissionDetail[] missionDetail;

	MissionDetail CurrentMission
	{
		get { return missionDetail[currentMissionIndex]; }
	}

	public MissionScoreInfo scoreInfo;

	public CircularTarget circularTarget;

	/// <summary>
	/// Base points per goal; one entry is picked at random for each goal.
	/// </summary>
	public int[] scores;

	bool isMissionRunning;
	void OnEnable()
	{
		EventManager.onBallGenerated += EventManager_onBallGenerated;
		EventManager.onBallHit += EventManager_onBallHit;
		EventManager.onBallShoot += EventManager_onBallShoot;
		EventManager.onGoal += EventManager_onGoal;


		circularTarget.onInnerHit += circularTarget_onInnerHit;
		circularTarget.onMiddleHit += circularTarget_onMiddleHit;
		circularTarget.onOuterHit += circularTarget_onOuterHit;
	}

	void OnDisable()
	{
		EventManager.onBallGenerated -= EventManager_onBallGenerated;
		EventManager.onBallHit -= EventManager_onBallHit;
		EventManager.onBallShoot -= EventManager_onBallShoot;
		EventManager.onGoal -= EventManager_onGoal;


		circularTarget.onInnerHit -= circularTarget_onInnerHit;
		circularTarget.onMiddleHit -= circularTarget_onMiddleHit;
		circularTarget.onOuterHit -= circularTarget_onOuterHit;

		circularTarget.HideTarget();
		UIManager.Instance.gamePlayView.HideUI();
	}



	#region MODE METHODS

	public void Init()
	{

	}

	public void OnTapInput()
	{
	}

	public void StartMode()
	{
		StartMission();
	}
	#endregion

	[ContextMenu("SET")]
	public void Set()
	{
		for (int i = 0; i < missionDetail.Length; i++)
		{

		}
	}

	void StartMission()
	{
		isMissionRunning = true;
		FootballShooter.Instance.DestroyBallIfExist();

		if (CurrentMission.isCircularTarget)
		{
			circularTarget.ShowTarget();
		}
		

		// A new score object per mission resets every counter, including the streak.
		scoreInfo = new MissionScoreInfo();
		scoreInfo.startTime = Time.time;

		UIManager.Instance.gamePlayView.ShowUI(CurrentMission.mode);
		UIManager.Instance.gamePlayView.SetScore(scoreInfo.score.ToString());
		UIManager.Instance.gamePlayView.SetTimer(CurrentMission.time.ToString());
		UIManager.Instance.gamePlayView.SetRemainingTry(CurrentMission.maxChance.ToString());

		// Only TIME_ATTACK missions get a countdown.
		if (CurrentMission.mode == GameMode.TIME_ATTACK)
		{
			StartCoroutine(StartTimer());
		}


		InputManager.instance.EnableInput();
		EventManager.RaiseOnGenerateBall();
	}

	void GenerateBall()
	{
		if (isMissionRunning)
		{
			EventManager.RaiseOnGenerateBall();
		}
	}

	void OnHome()
	{
        UIManager.Instance.fadeView.ShowView(new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject }, new GameObject[] { UIManager.Instance.gamePlayView.gameObject }, EventManager.RaiseOnGameEnd);
    }

	void CheckForMissionComplete()
	{
		int value = GetPropertyValue();
		// EXACT_EQUAL fails as soon as the counter passes the target: with value 10, a score going
		// from 8 to 12 fails, while reaching exactly 10 succeeds.
		if(CurrentMission.winCondition.comparision == Comparision.EXACT_EQUAL)
		{
			if(value == CurrentMission.winCondition.value)
			{
				OnMissionSuccess(1);
			}

			if(value > CurrentMission.winCondition.value)
			{
				OnMissionFail(1);
			}
		}
		else if(CurrentMission.winCondition.comparision == Comparision.GRATER_OR_EQUAL)
		{
			// GRATER_OR_EQUAL succeeds at value or above and never fails here.
			if (value >= CurrentMission.winCondition.value)
			{
				OnMissionSuccess(1);
			}
		}
	}

	/// <summary>
	/// Maps the condition's property to a counter; a property not matched here counts as 0.
	/// </summary>
	int GetPropertyValue()
	{
		if(CurrentMission.winCondition.property == Property.SCORE)
		{
			return scoreInfo.score;
		}
		else if(CurrentMission.winCondition.property == Property.GOAL)
		{
			return scoreInfo.goals;
		}
		else if(CurrentMission.winCondition.property == Property.GOAL_IN_ROW)
		{
			return scoreInfo.goalsInRow;
		}
		else if (CurrentMission.winCondition.property == Property.MIDDLE_HIT_COUNT)
		{
			return scoreInfo.middleHitCount;
		}
		else if(CurrentMission.winCondition.property == Property.INNER_HIT_COUNT)
		{
			return scoreInfo.innerHitCount;
		}

		return 0;
	}

	/// <summary>
	/// wait is the delay in seconds before the popup; miss-based failures pass 0, and the timer and
	/// overshoot cases pass 1.
	/// </summary>
	void OnMissionFail(float wait)
	{
		isMissionRunning = false;
		UIManager.Instance.gamePlayView.HideUI();
		FootballShooter.Instance.DestroyBallIfExist();
		Utility.Instance.WaitAndCall(wait, delegate
		{
			UIManager.Instance.popUpView.ShowPopUp("FAIL", "Mission Fail", "HOME", OnHome);
		});
	}

	void OnMissionSuccess(float wait)
	{
		isMissionRunning = false;
		UIManager.Instance.gamePlayView.HideUI();
		FootballShooter.Instance.DestroyBallIfExist();
		Utility.Instance.WaitAndCall(wait, delegate
		{
			UIManager.Instance.popUpView.ShowPopUp("SUCCESS", "Mission Completed", "HOME", OnHome);
		});
	}

	IEnumerator StartTimer()
	{
		int remainingTime = CurrentMission.time - Mathf.FloorToInt(Time.time - scoreInfo.startTime);
		
		while(isMissionRunning)
		{
			// Whole elapsed seconds are subtracted from the limit: a 60-second mission after 20.4
			// seconds shows 40.
			remainingTime = CurrentMission.time - Mathf.FloorToInt(Time.time - scoreInfo.startTime);
			UIManager.Instance.gamePlayView.SetTimer(remainingTime.ToString());

			if (remainingTime <= 0)
			{
				Debug.Log("Mission fail in time attack mode");
				OnMissionFail(1);
			}

			yield return new WaitForSeconds(1);
		}
	}

	#region EVENT CALLBACKS

	void EventManager_onBallGenerated()
	{
		// Spawns after the mission has ended change nothing.
		if (!isMissionRunning)
		{
			return;
		}


		// lastGoals was copied at the last shot, so an unchanged goal count means that shot scored
		// nothing and the streak restarts; for example, 3 goals before the shot and still 3 now
		// resets goalsInRow.
		if(scoreInfo.lastGoals == scoreInfo.goals)
		{
			scoreInfo.goalsInRow = 0;
		}

		if(CurrentMission.mode == GameMode.ARCADE)
		{
			UIManager.Instance.gamePlayView.SetRemainingTry((CurrentMission.maxChance - scoreInfo.Missed).ToString());

			if (scoreInfo.Missed == CurrentMission.maxChance)
			{
				Debug.Log("Mission fail in arcade mode");
				OnMissionFail(0);
				
			}
		}
		else if(CurrentMission.mode == GameMode.NOT_MISS)
		{
			// NOT_MISS allows no misses, so the first one fails the mission.
			if(scoreInfo.Missed == 1)
			{
				Debug.Log("Mission fail in not miss mode");
				OnMissionFail(0);
			}
		}


		if (CurrentMission.isCircularTarget)
		{
			circularTarget.ResetTargetAlpha();
			circularTarget.SetTargetRandomPosition();
		}
	}

	void EventManager_onBallHit()
	{
        Utility.Instance.WaitAndCall(1, GenerateBall);
    }

	void EventManager_onBallShoot(Vector3 shootDirection)
	{
		scoreInfo.shots++;
		// Copying goals here lets onBallGenerated tell whether any goal followed this shot.
		scoreInfo.lastGoals = scoreInfo.goals;
	}

	void EventManager_onGoal(Vector3 goalPosition)
	{
		scoreInfo.goals++;
		scoreInfo.goalsInRow++;

		// Base points come from scores through UnityEngine.Random, and the ring score is added
		// when the circular target is on; for example, base 10 plus ring 5 shows +15.
		int value = scores[Random.Range(0, scores.Length)];
		if (CurrentMission.isCircularTarget)
		{
			value += circularTarget.GetScore(goalPosition);
		}

		FXManager.Instance.ShowScoreTextFX("+" + value, goalPosition);

		scoreInfo.score += value;
		UIManager.Instance.gamePlayView.SetScore(scoreInfo.score.ToString());

		CheckForMissionComplete();
	}

	/// <summary>
	/// Ring events from circularTarget feed the hit counters that GetPropertyValue reads for
	/// MIDDLE_HIT_COUNT and INNER_HIT_COUNT; it does not read the outer count.
	/// </summary>
	void circularTarget_onInnerHit()
	{
		scoreInfo.innerHitCount++;
	}

	void circularTarget_onMiddleHit()
	{
		scoreInfo.middleHitCount++;
	}

	void circularTarget_onOuterHit()
	{
		scoreInfo.outerHitCount++;
	}
	#endregion
}
