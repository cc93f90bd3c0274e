/*
 * Runs a stationary-target tutorial step with a fixed target, an instruction and a hand animation.
 * Only a score of exactly 100 advances. Lower positive scores add to the total and show effects,
 * but the player must shoot again. After each ball hit, ResetStep spawns a new ball two seconds
 * later. Reset, called by the manager on the ball-generated event, then destroys and rebuilds the
 * target and shows the hints again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepTwo : BaseTutorialStep
{
    public ShotConfig shotConfig;
    public Transform stationaryTargetPos;
    public Transform ballPos;

    public RuntimeAnimatorController handsAnimator;

    public string messageToDisplay;

    private BaseTarget generatedTarget;

    /// <summary>
    /// Set by ResetStep so Reset rebuilds only for reshots, not for the first ball.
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
        // Removing handlers and coroutines first means no pending reset or hand-off runs on a
        // disabled step.
        DeregisterEvents();
        StopAllCoroutines();
        if(generatedTarget != null){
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
        UIManager.Instance.tutorialView.ShowHandsInstruction(handsAnimator);
        InputManager.instance.EnableInput();
    }

    public override void Reset()
    {
        if(generatedTarget != null && canResetView){
            canResetView = false;
            // The old target is destroyed and a new one is generated at the same marker for each
            // reshot.
            Destroy(generatedTarget.gameObject);

            GenerateTarget();
            UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
            UIManager.Instance.tutorialView.ShowHandsInstruction(handsAnimator);

            InputManager.instance.EnableInput();
        }
        
    }

    public void ResetStep(){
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
        StationaryTarget tempTarget = (StationaryTarget)Instantiate(TargetGenerator.instance.targetPrefabs.Find(x => x.targetType == TargetType.STATIONARY).targetPrefab, transform);
        tempTarget.localScaleMultiplier = 1f;
        tempTarget.initialTargetPosition = stationaryTargetPos.position;
        tempTarget.Init();
        generatedTarget = tempTarget;
    }

    #endregion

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
        // Example: 100 advances the step; 50 takes the second branch and only adds 50.
        if (int.TryParse(score, out scoreInInt) && scoreInInt == 100)
        {
            TutorialManager.Instance.tutorialScore += scoreInInt;

            int region = generatedTarget.GetTargetHitRegion();

            FXManager.Instance.ShowScoreTextFX("+" + score, goalPosition, region);
            // Removing handlers before the two-second delay keeps later goals or hits from acting
            // on the finished step.
            DeregisterEvents();
            StartCoroutine(WaitAndCall(2f, () => { ExecuteNextStep(); }));
        }
        else if(int.TryParse(score, out scoreInInt) && scoreInInt > 0)
        {
            TutorialManager.Instance.tutorialScore += scoreInInt;

            int region = generatedTarget.GetTargetHitRegion();

            FXManager.Instance.ShowScoreTextFX("+" + score, goalPosition, region);
        }
    }

    void EventManager_OnBallHit()
    {
        InputManager.instance.DisableInput();
        // The delay lets the shot play out before a new ball is spawned.
        StartCoroutine(WaitAndCall(2f, () => { ResetStep(); }));
    }

    void EventManager_OnPointerDown(Vector2 position)
    {
        // Touching the screen clears the hint and instruction; Reset shows them again for the next
        // ball.
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.TurnOffLineRenderer();
    }

    #endregion
}
