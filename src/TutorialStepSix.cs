/*
 * Runs a streak-and-bonus tutorial step with a stationary target and a corner target; each goal
 * scoring 100 or 50 raises a streak until it reaches numberOfStreakToSet, which starts a timed
 * fire mode. During fire mode each shot gets one stationary target at a random marker, qualifying
 * scores are doubled, and new balls get a fireball effect. A ball hit disables input, and two
 * seconds later ResetStep spawns a new ball; Reset, called by the manager on the ball-generated
 * event, then rebuilds targets and re-enables input. When the countdown ends, StopFireballMode
 * blocks further resets, and three seconds later the step deactivates and hands off to the
 * manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CameraFunctions;

public class TutorialStepSix : BaseTutorialStep
{
    public ShotConfig shotConfig;
    public List<Transform> stationaryTargetPos;
    public Transform cornerTargetPosition;
    public Transform ballPos;

    public RuntimeAnimatorController handsSecondaryAnimator;

    public string primaryMessageToDisplay;
    public string secondaryMessageToDisplay;

    /// <summary>
    /// Streak length that starts fire mode; it is also written into FireballMode while the step
    /// runs.
    /// </summary>
    public int numberOfStreakToSet;
    public int numberOfSecondsForBonusMode;
    /// <summary>
    /// Value the streak falls back to after a low score, a shot with no 100/50 goal, or the end of
    /// fire mode.
    /// </summary>
    public int defaultNumberOfStreak;

    /// <summary>
    /// Whole seconds of fire mode left, counted down by the one-argument WaitAndCall.
    /// </summary>
    private int currentDuration;
    private string messageToDisplay;
    private int currentNumberOfStreak;

    private StationaryTarget generatedStationaryTarget;
    private CornerTarget generatedCornerTarget;

    /// <summary>
    /// Set only by ResetStep, so Reset rebuilds once per reshot ball and ignores the ball created
    /// in ExecuteTutorialStep.
    /// </summary>
    private bool canResetView;
    /// <summary>
    /// Stays true through a shot unless that shot scores 100 or 50, so CheckForResetOfStreak can
    /// tell whether the streak survived.
    /// </summary>
    private bool isStreakReset = true;
    private bool isFireModeActive;
    /// <summary>
    /// Set when fire mode ends; ResetStep then stops spawning balls so nothing restarts during the
    /// hand-off delay.
    /// </summary>
    private bool isModePlayed;
    /// <summary>
    /// During fire mode the instruction is set only on the first reset, then this flag suppresses
    /// it.
    /// </summary>
    private bool isIntructionShowedOnce;

    private List<GameObject> handAnimations = new List<GameObject>();

    void OnEnable() {
        // Recreated on each activation; OnDisable already destroyed the previous hand objects.
        handAnimations = new List<GameObject>();
        shotConfig = new ShotConfig();
        shotConfig.ballPosition = ballPos.position;
        ExecuteTutorialStep();
    }

    /// <summary>
    /// Tears down what the step created and restores shared state (streak, fire panel, indicators,
    /// input) so the next step starts clean. StopAllCoroutines cancels any pending reset, countdown
    /// or hand-off.
    /// </summary>
    void OnDisable() {
        if (FootballShooter.Instance.currentFootball != null) {
            FootballShooter.Instance.currentFootball.DestroyBall();
        }
        DeregisterEvents();

        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.StopShowingSecondaryAnimation();
        StopAllCoroutines();
        DestroyTargets();
        DestroyAnimations();

        currentDuration = 0;
        messageToDisplay = string.Empty;
        currentNumberOfStreak = defaultNumberOfStreak;
        canResetView = false;
        isFireModeActive = false;
        isStreakReset = true;
        FireballMode.Instance.numberOfStreak = 0;
        UIManager.Instance.tutorialView.firemodePanelGameobject.SetActive(false);
        UIManager.Instance.tutorialView.streakIndicator.gameObject.SetActive(false);
        InputManager.instance.DisableInput();
    }

    public override void ExecuteTutorialStep()
    {
        isIntructionShowedOnce = false;
        isModePlayed = false;
        isStreakReset = true;
        isFireModeActive = false;
        messageToDisplay = primaryMessageToDisplay;
        // Kept false so the ball-generated event from GenerateBall below does not make Reset build
        // a second set of targets.
        canResetView = false;

        RegisterEvents();
        WindManager.Instance.isUseWind = false;
        UIManager.Instance.tutorialView.windIndicator.gameObject.SetActive(false);
        FootballShooter.Instance.isUserInput = true;
        FootballShooter.Instance.DestroyBallIfExist();
        FootballShooter.Instance.GenerateBall(shotConfig);
        
        GenerateTarget_PrePowerUP();
        currentNumberOfStreak = defaultNumberOfStreak;
        FireballMode.Instance.numberOfStreak = numberOfStreakToSet;
        UIManager.Instance.tutorialView.streakIndicator.gameObject.SetActive(true);
        UIManager.Instance.tutorialView.streakIndicator.UpdateIndicator(currentNumberOfStreak);
        UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
        UIManager.Instance.tutorialView.ShowSecondaryHandsInstruction(handsSecondaryAnimator);
        InputManager.instance.EnableInput();
    }

    public override void Reset()
    {
        // Both checks are needed: targets must exist and a reshot must have been requested by
        // ResetStep.
        if(generatedStationaryTarget != null && canResetView){
            // Runs before the targets are destroyed, while isStreakReset still reflects the
            // finished shot.
            CheckForResetOfStreak();
            canResetView = false;
            DestroyTargets();
            if(!isIntructionShowedOnce) {
                UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
            }
            // Before fire mode, both targets and the hand hints come back. During fire mode, only
            // one random stationary target is placed, and the secondary message is shown on the
            // first such reset only.
            if (!isFireModeActive) {
                GenerateTarget_PrePowerUP();
                UIManager.Instance.tutorialView.ShowSecondaryHandsInstruction(handsSecondaryAnimator);
            }
            InputManager.instance.EnableInput();
            if (isFireModeActive) {
                GenerateTarget();
                isIntructionShowedOnce = true;
            }
        }
        
    }

    public void ResetStep(){
        // Once fire mode is over, no new ball is made, so the pending hand-off is the last thing
        // that happens.
        if (isModePlayed) {
            return;
        }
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
        EventManager.onBallGeneratedTutorial += this.EventManager_OnGenerateBall;
        EventManager.onGoal += this.EventManager_OnGoal;
        InputManager.onPointerDown += this.EventManager_OnPointerDown;
        EventManager.onBallHit += this.EventManager_OnBallHit;
    }

    /// <summary>
    /// Example: streak 2, a shot scoring 100 clears isStreakReset, and the next reset only sets it
    /// true again, keeping 2. If the following shot misses, the flag is still true at the next
    /// reset and the streak drops to the default.
    /// </summary>
    void CheckForResetOfStreak() {
        if (isFireModeActive) {
            return;
        }
        if (isStreakReset) {
            currentNumberOfStreak = defaultNumberOfStreak;
            UIManager.Instance.tutorialView.streakIndicator.UpdateIndicator(currentNumberOfStreak);
        } else {
            isStreakReset = true;
        }
    }

    void DeregisterEvents()
    {
        EventManager.onBallGeneratedTutorial -= this.EventManager_OnGenerateBall;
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
        // The integer Random.Range excludes the upper bound, so the index stays inside the list.
        tempTarget.initialTargetPosition = stationaryTargetPos[UnityEngine.Random.Range(0, stationaryTargetPos.Count)].position;
        tempTarget.Init();
        generatedStationaryTarget = tempTarget;
        
        Debug.DrawRay(CameraManager.Instance.mainCamera.WorldToScreenPoint(tempTarget.initialTargetPosition), Vector3.up * 100, Color.yellow, 5f);

    }

    private void GenerateTarget_PrePowerUP()
    {
        StationaryTarget tempTarget = (StationaryTarget)Instantiate(TargetGenerator.instance.targetPrefabs.Find(x => x.targetType == TargetType.STATIONARY).targetPrefab, transform);
        tempTarget.localScaleMultiplier = 1f;
        // Before fire mode, the first marker is always used, so the opening shots are predictable.
        tempTarget.initialTargetPosition = stationaryTargetPos[0].position;
        tempTarget.Init();
        generatedStationaryTarget = tempTarget;

        CornerTarget cornerTarget = (CornerTarget)Instantiate(TargetGenerator.instance.targetPrefabs.Find(x => x.targetType == TargetType.CORNER).targetPrefab, transform);
        generatedCornerTarget = cornerTarget;
        generatedCornerTarget.initialTargetPosition = cornerTargetPosition.position;
        generatedCornerTarget.triangleLength = 1.3f;
        generatedCornerTarget.Init();

        ShowHandAnimationAtTargets();
    }

    void CheckForStreak() {
        //to combat scenario where last goal on board is scored after fireball is being played
        if (isFireModeActive) {
            return;
        }

        // Example: with default 0 and numberOfStreakToSet 3, the third consecutive 100/50 goal
        // makes the streak 3, and fire mode starts.
        if (currentNumberOfStreak >= numberOfStreakToSet)
        {
            UIManager.Instance.tutorialView.firemodePanelGameobject.SetActive(true);
            // The timer starts full and is drained by WaitForSecondCoroutine.
            UIManager.Instance.tutorialView.timeIndicator.UpdateTick(1);
            isFireModeActive = true;
            messageToDisplay = secondaryMessageToDisplay;
            currentDuration = numberOfSecondsForBonusMode;
            // Starts the countdown: a two-second lead, then one tick per second of
            // currentDuration, then StopFireballMode.
            StartCoroutine(WaitAndCall(StopFireballMode));
        }
    }

    void StopFireballMode()
    {
        // Set first so any ResetStep already scheduled by a ball hit returns without spawning a
        // ball.
        isModePlayed = true;
        isFireModeActive = false;
        currentNumberOfStreak = defaultNumberOfStreak;
        UIManager.Instance.tutorialView.streakIndicator.UpdateIndicator(currentNumberOfStreak);
        InputManager.instance.DisableInput();
        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.firemodePanelGameobject.SetActive(false);

        // Handlers are removed before the delay so goals or hits in the last three seconds change
        // nothing before the step is disabled.
        StartCoroutine(WaitAndCall(3f, () =>
        {
            DeregisterEvents();
            ExecuteNextStep();
        }));
    }

    void DestroyTargets()
    {
        // Each reference is nulled after Destroy, so a second call skips targets that are already
        // gone.
        if (generatedStationaryTarget != null)
        {
            Destroy(generatedStationaryTarget.gameObject);
            generatedStationaryTarget = null;
        }

        if (generatedCornerTarget != null)
        {
            Destroy(generatedCornerTarget.gameObject);
            generatedCornerTarget = null;
        }
    }

    void ShowHandAnimationAtTargets() {
        // One hand sits on the stationary target's inner point, turned 180 degrees about z. The
        // second is placed half a unit down and left of the corner target.
        GameObject handAnimation = Instantiate(TutorialManager.Instance.handObjectPrefab, generatedStationaryTarget.target.position, 
            Quaternion.identity, TutorialManager.Instance.gameplayAnimationParent);
        handAnimation.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
        handAnimations.Add(handAnimation);

        handAnimation = Instantiate(TutorialManager.Instance.handObjectPrefab, generatedCornerTarget.transform.position,
         Quaternion.identity, TutorialManager.Instance.gameplayAnimationParent);
        handAnimation.transform.position += new Vector3(-0.5f, -0.5f, 0f);
        handAnimations.Add(handAnimation);
    }

    void DestroyAnimations() {
        if (handAnimations.Count == 0) {
            return;
        }
        for (int i = 0; i < handAnimations.Count; i++) {
            Destroy(handAnimations[i]);
        }
        handAnimations.Clear();
    }

    BaseTarget GetHitTarget(Vector3 goalPosition)
    {
        // The stationary target is checked first, so it wins if both report a hit.
        if (generatedStationaryTarget != null)
            if (generatedStationaryTarget.IsTargetHit(goalPosition))
                return generatedStationaryTarget;

        if (generatedCornerTarget != null)
            if (generatedCornerTarget.IsTargetHit(goalPosition))
                return generatedCornerTarget;

        return null;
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

    /// <summary>
    /// Example: numberOfSecondsForBonusMode 5 gives a two-second wait plus five one-second ticks,
    /// about seven seconds before the action runs.
    /// </summary>
    private IEnumerator WaitAndCall(Action actionToCall)
    {
        yield return new WaitForSeconds(2f);

        while (currentDuration > 0)
        {
            yield return StartCoroutine(WaitForSecondCoroutine(1f));
            currentDuration--;
        }

        if (actionToCall != null)
        {
            actionToCall();
        }
    }

    /// <summary>
    /// time goes from 0 past 1 over secondsToWait, and the bar shows
    /// (currentDuration-1+1-time)/numberOfSecondsForBonusMode. Example: 5 total seconds with 5 left
    /// slides the bar from 1.0 to 0.8 during that second.
    /// </summary>
    private IEnumerator WaitForSecondCoroutine(float secondsToWait)
    {
        var time = 0f;
        var rate = 1f / secondsToWait;

        while (time <= 1f)
        {
            time += rate * Time.deltaTime;
            UIManager.Instance.tutorialView.timeIndicator.UpdateTick(Mathf.InverseLerp(0,
                numberOfSecondsForBonusMode, currentDuration - 1 + (1 - time)));
            yield return 0;
        }
    }

    #region Event Handlers

    private void EventManager_OnGoal(Vector3 goalPosition)
    {
        // hitTarget is null only when no target was hit. The score then stays empty, TryParse
        // fails, and neither branch uses hitTarget.
        BaseTarget hitTarget = GetHitTarget(goalPosition);
        string score = string.Empty;
        if (hitTarget != null)
            score = hitTarget.GetScore(goalPosition);

        int scoreInInt = 0;
        // A 100 or 50 extends the streak outside fire mode. Inside fire mode it leaves the streak
        // alone and is doubled instead, so 100 adds 200.
        if (int.TryParse(score, out scoreInInt) && (scoreInInt == 100 || scoreInInt == 50))
        {
            if (!isFireModeActive) {
                isStreakReset = false;
                currentNumberOfStreak++;
                UIManager.Instance.tutorialView.streakIndicator.UpdateIndicator(currentNumberOfStreak);
                CheckForStreak();
            } else {
                scoreInInt *= 2;
            }

            TutorialManager.Instance.tutorialScore += scoreInInt;

            int region = hitTarget.GetTargetHitRegion();

            FXManager.Instance.ShowScoreTextFX("+" + scoreInInt, goalPosition, region);
        }
        else if(int.TryParse(score, out scoreInInt) && scoreInInt > 0)
        {
            TutorialManager.Instance.tutorialScore += scoreInInt;

            currentNumberOfStreak = defaultNumberOfStreak;
            UIManager.Instance.tutorialView.streakIndicator.UpdateIndicator(currentNumberOfStreak);

            int region = hitTarget.GetTargetHitRegion();

            FXManager.Instance.ShowScoreTextFX("+" + score, goalPosition, region);
        }
    }

    private void EventManager_OnBallHit()
    {
        // Input stays off until Reset re-enables it for the next ball.
        InputManager.instance.DisableInput();
        StartCoroutine(WaitAndCall(2f, ResetStep));
    }

    private void EventManager_OnGenerateBall() {
        // Every ball made during fire mode gets the fireball look, including those made by
        // ResetStep.
        if (isFireModeActive) {
            FootballShooter.Instance.currentFootball.EnableFireballEffect();
        }
    }

    private void EventManager_OnPointerDown(Vector2 position)
    {
        // The first touch of a shot clears all hints and the instruction; Reset restores them for
        // the next ball.
        DestroyAnimations();
        UIManager.Instance.tutorialView.StopShowingAnimation();
        UIManager.Instance.tutorialView.StopShowingSecondaryAnimation();
        UIManager.Instance.tutorialView.ResetInstruction();
        UIManager.Instance.tutorialView.TurnOffLineRenderer();
    }

    #endregion
}
