/*
 * Runs one tutorial shot at a stationary target with a fixed wind of 3 applied. OnEnable builds
 * the ball, sets the wind and spawns the target, then subscribes to goal, ball-hit and pointer
 * events. After a ball hit, input goes off and ResetStep respawns the ball two seconds later,
 * which allows Reset to rebuild the target and turn input back on. A goal with a positive score
 * adds to the tutorial score and deactivates the step after two seconds. OnDisable then
 * unsubscribes, clears the wind and destroys the target.
 */
using System.Collections;
using UnityEngine;

public class TutorialStepFour : BaseTutorialStep
{
    public ShotConfig shotConfig;
    public Transform stationaryTargetPos;
    public Transform ballPos;
    public RuntimeAnimatorController handsAnimator;
    public string messageToDisplay;

    private BaseTarget generatedTarget;

    /// <summary>
    /// Gate between ResetStep and Reset: true only after a respawn that Reset has not yet handled.
    /// </summary>
    private bool canResetView = false;

    private void OnEnable()
    {
        // Rebuilt on each enable, so only ballPosition from ballPos reaches GenerateBall.
        shotConfig = new ShotConfig();
        shotConfig.ballPosition = ballPos.position;

        ExecuteTutorialStep();
    }

    private void OnDisable()
    {
        DeregisterEvents();
        // Returns wind to 0 so this step's wind does not carry into later steps.
        ResetWind();
        // Stops a queued ResetStep or ExecuteNextStep from firing after deactivation.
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
        // Reset the config variable
        canResetView = false;

        RegisterEvents();

        // Disable wind for shooting from inside the box
        WindManager.Instance.isUseWind = false;
        UIManager.Instance.tutorialView.windIndicator.gameObject.SetActive(false);

        // Generate a new ball
        FootballShooter.Instance.isUserInput = true;
        FootballShooter.Instance.DestroyBallIfExist();
        FootballShooter.Instance.GenerateBall(shotConfig);

        // Set wind
        SetWind();

        // Generate a stationary target
        GenerateTarget();

        // Set ui view
        UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
        UIManager.Instance.tutorialView.ShowHandsInstruction(handsAnimator);

        // Enable Input for user
        InputManager.instance.EnableInput();
    }

    public override void Reset()
    {
        // Wind is not set again here; the value from SetWind stays for the whole step.
        if (generatedTarget != null && canResetView)
        {
            // Reset the config variable
            canResetView = false;

            Destroy(generatedTarget.gameObject);
            GenerateTarget();

            // Set ui view
            UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
            UIManager.Instance.tutorialView.ShowHandsInstruction(handsAnimator);


            // Enable Input for user
            InputManager.instance.EnableInput();
        }
    }

    public void ResetStep()
    {
        // Reset the config variable
        canResetView = true;

        // Reset the ball
        FootballShooter.Instance.isUserInput = true;
        FootballShooter.Instance.DestroyBallIfExist();
        FootballShooter.Instance.GenerateBall(shotConfig);
    }

    public void ExecuteNextStep()
    {
        // Deactivation triggers OnDisable cleanup, including ResetWind, before the manager
        // advances.
        gameObject.SetActive(false);
        TutorialManager.Instance.ExecuteNextTutorialStepIfAvilable();
    }

    void SetWind()
    {
        // This runs after ExecuteTutorialStep has hidden the wind indicator, and ShowWindIndicator
        // brings it back for this step.
        WindManager.Instance.wind = 3;
        UIManager.Instance.tutorialView.windIndicator.ShowWindIndicator();
    }

    void ResetWind()
    {
        WindManager.Instance.wind = 0;
        UIManager.Instance.tutorialView.windIndicator.Disable();
    }

    void RegisterEvents()
    {
        EventManager.onGoal += EventManager_OnGoal;
        InputManager.onPointerDown += EventManager_OnPointerDown;
        EventManager.onBallHit += EventManager_OnBallHit;
    }

    void DeregisterEvents()
    {
        EventManager.onGoal -= EventManager_OnGoal;
        InputManager.onPointerDown -= EventManager_OnPointerDown;
        EventManager.onBallHit -= EventManager_OnBallHit;
    }

    void GenerateTarget()
    {
        // The instance is parented under this step; a list with no STATIONARY entry makes Find
        // return null.
        StationaryTarget stationaryTarget = (StationaryTarget)Instantiate(TargetGenerator.instance.targetPrefabs.Find(x => x.targetType == TargetType.STATIONARY).targetPrefab, transform);
        stationaryTarget.localScaleMultiplier = 1f;
        stationaryTarget.initialTargetPosition = stationaryTargetPos.position;
        stationaryTarget.Init();

        generatedTarget = stationaryTarget;
    }

    IEnumerator WaitAndCall(float time, System.Action actionToPerform)
    {
        yield return new WaitForSeconds(time);
        actionToPerform?.Invoke();
    }

    private void EventManager_OnGoal(Vector3 goalPosition)
    {
        string score = generatedTarget.GetScore(goalPosition);

        // A score such as "5" adds 5 and shows "+5"; zero, negative or unparsable text is ignored
        // and the player can shoot again.
        if (int.TryParse(score, out int parsedScore) && parsedScore > 0)
        {
            // add score
            TutorialManager.Instance.tutorialScore += parsedScore;

            // Show score FX on game scene
            int index = generatedTarget.GetTargetHitRegion();
            FXManager.Instance.ShowScoreTextFX("+" + score, goalPosition, index);

            // Dropping the handlers at once keeps further goals from adding score before
            // ExecuteNextStep runs.
            DeregisterEvents();
            StartCoroutine(WaitAndCall(2f, ExecuteNextStep));
        }
    }

    private void EventManager_OnBallHit()
    {
        // Turn off input for user so he cant shot again until the new ball is generated in next step
        InputManager.instance.DisableInput();
        // Input remains disabled through the wait and until Reset enables it.
        StartCoroutine(WaitAndCall(2f, ResetStep));
    }

    private void EventManager_OnPointerDown(Vector2 position)
    {
        // Any touch hides the guidance: the hand animation, the instruction and the line renderer.
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.TurnOffLineRenderer();
    }
}
