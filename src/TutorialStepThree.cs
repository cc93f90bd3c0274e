/*
 * Runs a moving-target tutorial step: one target slides horizontally between two markers, and any
 * positive score on it advances. A ball hit disables input, and two seconds later a fresh ball is
 * spawned. Reset, called by the manager on the ball-generated event, then restores the instruction
 * and input but keeps the same moving target. A scoring goal adds to the tutorial total, shows
 * score effects, stops listening for events, and two seconds later deactivates the step so
 * TutorialManager starts the next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStepThree : BaseTutorialStep
{
    public ShotConfig shotConfig;
    public Transform leftMostPos;
    public Transform rightMostPos;
    public Transform ballPos;

    public string messageToDisplay;

    private BaseTarget generatedTarget;

    /// <summary>
    /// Set only by ResetStep, so Reset ignores the ball created when the step starts.
    /// </summary>
    private bool canResetView;

    void OnEnable()
    {
        shotConfig = new ShotConfig();
        shotConfig.ballPosition = ballPos.position;
        ExecuteTutorialStep();
    }

    void OnDisable()
    {
        // Removing the static handlers and stopping coroutines prevents a delayed ResetStep or
        // hand-off from running after the step is gone.
        DeregisterEvents();
        StopAllCoroutines();
        if (generatedTarget != null)
        {
            Destroy(generatedTarget.gameObject);
            generatedTarget = null;
        }


        InputManager.instance.DisableInput();
    }

    public override void ExecuteTutorialStep()
    {
        canResetView = false;
        RegisterEvents();
        WindManager.Instance.isUseWind = false;
        UIManager.Instance.tutorialView.windIndicator.gameObject.SetActive(false);
        FootballShooter.Instance.isUserInput = true;
        FootballShooter.Instance.DestroyBallIfExist();
        FootballShooter.Instance.GenerateBall(shotConfig);
        GenerateTarget();
        UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
        InputManager.instance.EnableInput();
    }

    public override void Reset()
    {
        // Unlike step two, the target is not rebuilt, so it keeps moving between shots.
        if(generatedTarget != null && canResetView){
            canResetView = false;
            UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
            InputManager.instance.EnableInput();
        }
        
    }

    public void ResetStep()
    {
        canResetView = true;
        FootballShooter.Instance.isUserInput = true;
        FootballShooter.Instance.DestroyBallIfExist();
        FootballShooter.Instance.GenerateBall(shotConfig);
    }

    public void ExecuteNextStep(){
        gameObject.SetActive(false);
        TutorialManager.Instance.ExecuteNextTutorialStepIfAvilable();
    }

    #region Event Methods

    void RegisterEvents()
    {
        EventManager.onGoal += this.EventManager_OnGoal;
        InputManager.onPointerDown += this.EventManager_OnPointerDown;
        EventManager.onBallHit += this.EventManager_OnBallHit;
    }

    void DeregisterEvents()
    {
        EventManager.onGoal -= this.EventManager_OnGoal;
        InputManager.onPointerDown -= this.EventManager_OnPointerDown;
        EventManager.onBallHit -= this.EventManager_OnBallHit;
    }

    #endregion

    #region TARGETS

    private void GenerateTarget()
    {
        MovingTarget tempTarget = (MovingTarget)Instantiate(TargetGenerator.instance.targetPrefabs.Find(x => x.targetType == TargetType.MOVING).targetPrefab, transform);
        tempTarget.localScaleMultiplier = 1f;
        tempTarget.movementType = MovementType.HORIZONTAL;
        tempTarget.motionInitialPosition = leftMostPos.position;
        tempTarget.motionFinalPosition = rightMostPos.position;
        // One full left-right cycle of the target takes five seconds.
        tempTarget.timeToCompleteOneCycle = 5f;
        tempTarget.Init();
        generatedTarget = tempTarget;
    }

    #endregion

    /// <summary>
    /// Returns the characters before the first space, or the whole string if there is none.
    /// Example: "50 pts" gives "50", and an empty input gives an empty result.
    /// </summary>
    private string GetSpaceSeparatedString(string input)
    {
        var final = string.Empty;
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] != ' ')
            {
                final += input[i];
            }
            else
            {
                break;
            }
        }
        return final;
    }

    private IEnumerator WaitAndCall(float time, Action actionToPerform)
    {
        yield return new WaitForSeconds(time);
        if (actionToPerform != null)
        {
            actionToPerform();
        }
    }

    #region Event Handlers

    void EventManager_OnGoal(Vector3 goalPosition)
    {
        string score = generatedTarget.GetScore(goalPosition);
        int scoreInInt = 0;
        // Trimmed so a score string with trailing text still parses as a number.
        score = GetSpaceSeparatedString(score);
        if (int.TryParse(score, out scoreInInt) && scoreInInt > 0)
        {
            TutorialManager.Instance.tutorialScore += scoreInInt;

            int region = generatedTarget.GetTargetHitRegion();

            FXManager.Instance.ShowScoreTextFX("+" + score, goalPosition, region);
            // Handlers are removed before the delay so a second goal cannot schedule another
            // hand-off.
            DeregisterEvents();
            StartCoroutine(WaitAndCall(2f, () => { ExecuteNextStep(); }));
        }
    }

    void EventManager_OnBallHit()
    {
        InputManager.instance.DisableInput();
        // Input stays disabled for the two seconds until the new ball and Reset bring it back.
        StartCoroutine(WaitAndCall(2f, () => { ResetStep(); }));
    }

    void EventManager_OnPointerDown(Vector2 position)
    {
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.TurnOffLineRenderer();
    }

    #endregion
}
