/*
 * Runs one tutorial shot against a stationary target with an obstacle set halfway along the ball's
 * path. Enabling the object builds the ball, the target and the obstacle, and subscribes to goal,
 * ball-hit and pointer events. On a ball hit, input is disabled and ResetStep respawns the ball
 * two seconds later. ResetStep also sets canResetView, so a later Reset call rebuilds the target
 * and re-enables input. A goal with a positive score adds to the tutorial score, and two seconds
 * later the object deactivates, which lets OnDisable destroy what was spawned before the manager
 * moves on.
 */
using System.Collections;
using UnityEngine;

public class TutorialStepFive : BaseTutorialStep
{
    public ShotConfig shotConfig;
    public Transform stationaryTargetPos;
    public Transform ballPos;
    public RuntimeAnimatorController handsAnimator;
    public string messageToDisplay;

    private BaseTarget generatedTarget;
    private Obstacle generatedObstacle;

    /// <summary>
    /// Set only by ResetStep after a ball hit. Reset does nothing while it is false, and clears it
    /// so it acts once per respawn.
    /// </summary>
    private bool canResetView = false;

    private void OnEnable()
    {
        // A new ShotConfig is built on every enable, replacing any inspector value. Only
        // ballPosition is filled in, from ballPos.
        shotConfig = new ShotConfig();
        shotConfig.ballPosition = ballPos.position;

        ExecuteTutorialStep();
    }

    private void OnDisable()
    {
        DeregisterEvents();
        // Cancels a pending WaitAndCall, so a queued ResetStep or ExecuteNextStep never runs on
        // the disabled step.
        StopAllCoroutines();

        // destroy the target
        if (generatedTarget != null)
        {
            Destroy(generatedTarget.gameObject);
            generatedTarget = null;
        }

        // destroy the obstacle
        if (generatedObstacle != null)
        {
            Destroy(generatedObstacle.gameObject);
            generatedObstacle = null;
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
        // The ball must exist before GenerateObstacle, which reads currentFootball's position and
        // the target's.
        FootballShooter.Instance.GenerateBall(shotConfig);

        // Generate a stationary target
        GenerateTarget();

        // Generate a stationary obstacle
        GenerateObstacle();

        // Set ui view
        UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
        UIManager.Instance.tutorialView.ShowHandsInstruction(handsAnimator);

        // Enable Input for user
        InputManager.instance.EnableInput();
    }

    public override void Reset()
    {
        // Only the target is rebuilt; the obstacle and the ball that ResetStep respawned are kept.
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
        // SetActive(false) runs OnDisable first, which unsubscribes, stops coroutines and destroys
        // the target and obstacle before the next step starts.
        gameObject.SetActive(false);
        TutorialManager.Instance.ExecuteNextTutorialStepIfAvilable();
    }

    void GenerateObstacle()
    {
        generatedObstacle = Instantiate(ObstacleGenerator.instance.obstaclePrefab, transform);
        // Lerp at 0.5 takes the midpoint, then y is zeroed to stand the obstacle on the ground.
        // For example, ball (0,0,0) and target (0,2,20) give (0,1,10), which is placed at
        // (0,0,10).
        Vector3 pos = Vector3.Lerp(FootballShooter.Instance.currentFootball.transform.position, generatedTarget.GetTargetPos(), 0.5f);
        pos.y = 0f;
        generatedObstacle.transform.position = pos;

        // Facing uses only the horizontal ball-to-target direction, keeping the obstacle upright;
        // the example above faces (0,0,1).
        Vector3 forwardPos = generatedTarget.GetTargetPos() - FootballShooter.Instance.currentFootball.transform.position;
        forwardPos.y = 0f;
        generatedObstacle.transform.forward = forwardPos.normalized;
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
        // Uses the first STATIONARY entry in the generator's list (List.Find gives null if none
        // match) and parents the instance under this step.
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

        // Only text that parses to a positive integer advances the step. For "10" the total gains
        // 10 and the FX shows "+10"; "0" or non-numeric text leaves the step waiting for another
        // shot.
        if (int.TryParse(score, out int parsedScore) && parsedScore > 0)
        {
            // add score
            TutorialManager.Instance.tutorialScore += parsedScore;

            // Show score FX on game scene
            int index = generatedTarget.GetTargetHitRegion();
            FXManager.Instance.ShowScoreTextFX("+" + score, goalPosition, index);

            // Unsubscribing here stops a second goal during the two-second wait from scoring
            // again.
            DeregisterEvents();
            StartCoroutine(WaitAndCall(2f, ExecuteNextStep));
        }
    }

    private void EventManager_OnBallHit()
    {
        // Turn off input for user so he cant shot again until the new ball is generated in next step
        InputManager.instance.DisableInput();
        // ResetStep does not re-enable input; that happens only in Reset.
        StartCoroutine(WaitAndCall(2f, ResetStep));
    }

    private void EventManager_OnPointerDown(Vector2 position)
    {
        // Any touch clears the hand animation, the instruction text and the line renderer.
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.TurnOffLineRenderer();
    }
}
