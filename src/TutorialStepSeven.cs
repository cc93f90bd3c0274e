using System.Collections;
using UnityEngine;

/// <summary>
/// Tutorial step where a goal counts only if the ball also went through the point ring placed
/// between ball and target.
/// </summary>
public class TutorialStepSeven : BaseTutorialStep
{
    public ShotConfig shotConfig;
    public Transform stationaryTargetPos;
    public Transform ballPos;
    public RuntimeAnimatorController handsAnimator;
    public string messageToDisplay;

    private BaseTarget generatedTarget;
    private PointRing generatedPointRing;

    private bool canResetView = false;

    private void OnEnable()
    {
        shotConfig = new ShotConfig();
        shotConfig.ballPosition = ballPos.position;

        ExecuteTutorialStep();
    }

    private void OnDisable()
    {
        DeregisterEvents();
        StopAllCoroutines();

        // destroy the target
        if (generatedTarget != null)
        {
            Destroy(generatedTarget.gameObject);
            generatedTarget = null;
        }

        // destroy the ring
        if(generatedPointRing != null)
        {
            Destroy(generatedPointRing.gameObject);
            generatedPointRing = null;
        }

        // Reset the point ring variables to default values
        PointRingManager.Instance.pointRingHitScoreMultiplier = 0;
        PointRingManager.Instance.isPointRingHit = false;

        InputManager.instance.DisableInput();
    }

    /// <summary>
    /// GeneratePointRing reads both the ball and generatedTarget, so it must follow GenerateBall
    /// and GenerateTarget.
    /// </summary>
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

        // Generate a stationary target
        GenerateTarget();

        // Generate a point ring
        GeneratePointRing();

        // Set the score multiplier
        PointRingManager.Instance.pointRingHitScoreMultiplier = 2;

        // Set ui view
        UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
        UIManager.Instance.tutorialView.ShowHandsInstruction(handsAnimator);

        // Enable Input for user
        InputManager.instance.EnableInput();
    }

    public override void Reset()
    {
        // Acts once per miss, after ResetStep sets canResetView. Only the target is rebuilt. The
        // ring stays where it was placed, and it and isPointRingHit are reset for the next shot.
        if (generatedTarget != null && canResetView)
        {
            // Reset the config variable
            canResetView = false;
            generatedPointRing.Init();
            PointRingManager.Instance.isPointRingHit = false;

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
        // Deactivating first runs OnDisable, which clears the ring values and disables input
        // before the next step starts.
        gameObject.SetActive(false);
        TutorialManager.Instance.ExecuteNextTutorialStepIfAvilable();
    }

    void GeneratePointRing()
    {
        generatedPointRing = Instantiate(PointRingManager.Instance.pointRingPrefab, transform);
        generatedPointRing.Init();

        // Set Ring Position
        Vector3 pos = Vector3.Lerp(FootballShooter.Instance.currentFootball.transform.position, generatedTarget.GetTargetPos(), 0.3f);
        pos.x -= 0.5f;
        pos.y += 1f;
        generatedPointRing.transform.position = pos;

        // set ring forward
        Vector3 forwardPos = generatedTarget.GetTargetPos() - FootballShooter.Instance.currentFootball.transform.position;
        // Y is zeroed so the ring faces the target horizontally and is not tilted by the target's
        // height.
        forwardPos.y = 0f;
        generatedPointRing.transform.forward = forwardPos.normalized;

        // Called only after the ring's position and facing are set.
        generatedPointRing.SetShadowSprite();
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
        // Find returns null if no STATIONARY entry exists, and the cast throws if that prefab is
        // not a StationaryTarget.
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

        // we have to check for ring
        if (int.TryParse(score, out int parsedScore) && parsedScore > 0 && PointRingManager.Instance.isPointRingHit)
        {
            // add score
            TutorialManager.Instance.tutorialScore += parsedScore;

            // Show score FX on game scene
            int index = generatedTarget.GetTargetHitRegion();
            FXManager.Instance.ShowScoreTextFX("+" + score, goalPosition, index);

            // Unhooked before the two-second wait so that the goal is not counted again and no
            // ResetStep is queued.
            DeregisterEvents();
            StartCoroutine(WaitAndCall(2f, ExecuteNextStep));
        }
    }

    private void EventManager_OnBallHit()
    {
        // Turn off input for user so he cant shot again until the new ball is generated in next step
        InputManager.instance.DisableInput();
        // ResetStep respawns the ball but leaves input off until Reset enables it.
        StartCoroutine(WaitAndCall(2f, ResetStep));
    }

    private void EventManager_OnPointerDown(Vector2 position)
    {
        // The first touch hides the hand animation, the instruction and the line.
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.TurnOffLineRenderer();
    }
}
