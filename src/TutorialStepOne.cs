/*
 * Runs the first tutorial shot, at a stationary target with no wind and no obstacle. Enabling the
 * object spawns the ball and the target, shows the instruction and hands animation, and subscribes
 * to goal, ball-hit and pointer events. A ball hit pauses input and calls ResetStep after two
 * seconds, and Reset then rebuilds the target and restores input. A goal with a positive parsed
 * score adds to the tutorial score, then deactivates the step two seconds later so the manager can
 * start the next one.
 */
using System.Collections;
using UnityEngine;

public class TutorialStepOne : BaseTutorialStep
{
    public ShotConfig shotConfig;
    public Transform stationaryTargetPos;
    public Transform ballPos;
    public RuntimeAnimatorController handsAnimator;
    public string messageToDisplay;

    private BaseTarget generatedTarget;

    /// <summary>
    /// ResetStep sets this and Reset clears it, so each respawn allows exactly one target rebuild.
    /// </summary>
    private bool canResetView = false;

    private void OnEnable()
    {
        // Replaced on each enable; ballPos supplies the only value set.
        shotConfig = new ShotConfig();
        shotConfig.ballPosition = ballPos.position;

        ExecuteTutorialStep();
    }

    private void OnDisable()
    {
        DeregisterEvents();
        // Prevents a pending WaitAndCall from acting on the step once it is inactive.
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

        GenerateTarget();

        // Set ui view
        UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
        UIManager.Instance.tutorialView.ShowHandsInstruction(handsAnimator);

        // Enable Input for user
        InputManager.instance.EnableInput();
    }

    public override void Reset()
    {
        // Does nothing before a respawn has happened or when no target exists.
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
        // OnDisable runs during this call, destroying the target before the next step is started.
        gameObject.SetActive(false);
        TutorialManager.Instance.ExecuteNextTutorialStepIfAvilable();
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
        // Takes the first STATIONARY prefab entry and makes it a child of this step's transform.
        StationaryTarget stationaryTarget = (StationaryTarget)Instantiate(TargetGenerator.instance.targetPrefabs.Find(x => x.targetType == TargetType.STATIONARY).targetPrefab, transform);
        stationaryTarget.localScaleMultiplier = 1f;
        stationaryTarget.initialTargetPosition = stationaryTargetPos.position;
        stationaryTarget.Init();

        generatedTarget = stationaryTarget;
    }

    IEnumerator WaitAndCall(float time, System.Action actionToPerform)
    {
        yield return new WaitForSeconds(time);
        // WaitForSeconds uses scaled time; a null action is skipped.
        actionToPerform?.Invoke();
    }

    private void EventManager_OnGoal(Vector3 goalPosition)
    {
        string score = generatedTarget.GetScore(goalPosition);

        // "3" adds 3 and shows "+3"; anything that is not a positive integer keeps the step open.
        if(int.TryParse(score, out int parsedScore) && parsedScore>0)
        {
            // add score
            TutorialManager.Instance.tutorialScore += parsedScore;

            // Show score FX on game scene
            int index = generatedTarget.GetTargetHitRegion();
            FXManager.Instance.ShowScoreTextFX("+" + score, goalPosition, index);

            // Unsubscribing now means a goal during the two-second delay cannot score twice.
            DeregisterEvents();
            StartCoroutine(WaitAndCall(2f, ExecuteNextStep));
        }
    }

    private void EventManager_OnBallHit()
    {
        // Turn off input for user so he cant shot again until the new ball is generated in next step
        InputManager.instance.DisableInput();
        // The delay keeps the old ball in play for two seconds before ResetStep replaces it.
        StartCoroutine(WaitAndCall(2f, ResetStep));
    }

    private void EventManager_OnPointerDown(Vector2 position)
    {
        // The first touch removes the on-screen guidance so it does not cover the shot.
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.TurnOffLineRenderer();
    }
}
