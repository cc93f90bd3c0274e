/*
 * Runs a first-run tutorial as an ordered list of step objects, activating one at a time. Each
 * step deactivates itself and asks this manager for the next index. A PlayerPrefs key
 * "TutorialState" of 0 means the tutorial is unfinished: Start then fades from the home view to
 * the tutorial view and raises the tutorial-start event, and finishing sets the key to 1. The
 * current step is shared state. ResetStep, the next-index calculation and the analytics step
 * numbers all read it, so it must be assigned before a tutorial ball-generated event arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and steps reach the manager through it, so a later Awake by another instance
    /// would replace it.
    /// </summary>
    public static TutorialManager Instance;

    public List<BaseTutorialStep> tutorialSteps;

    /// <summary>
    /// Running total that the steps add to; only StartTutorial sets it back to zero.
    /// </summary>
    public int tutorialScore;
    public Transform gameplayAnimationParent;
    /// <summary>
    /// Steps instantiate this prefab under gameplayAnimationParent as on-screen hand hints.
    /// </summary>
    public GameObject handObjectPrefab;

    [HideInInspector]
    public BaseTutorialStep currentTutorialStep;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CheckForTutorial();
    }

    void OnEnable()
    {
        // Every tutorial ball generation resets the current step and logs a fail event.
        // Subscribing here and removing in OnDisable keeps the static event from calling this
        // object while it is disabled.
        EventManager.onBallGeneratedTutorial += ResetStep;
    }

    void OnDisable()
    {
        EventManager.onBallGeneratedTutorial -= ResetStep;
    }

    public void StartTutorial()
    {
        tutorialScore = 0;
        ExecuteTutorialStepAtIndex(0);
    }

    public void ResetStep()
    {
        currentTutorialStep.Reset();
        // Analytics step numbers are one-based, so step index 2 reports as Tutorial_Step_Fail_3.
        Event_MakeTutorialStepFailEvent(currentTutorialStep.tutorialStepIndex + 1);
    }

    public void ExecuteNextTutorialStepIfAvilable()
    {
        // Example: with four steps, after index 3 the next index is 4. Count 4 is not greater than
        // 4, so the tutorial finishes instead of indexing past the list.
        var nextTutorialStepIndex = currentTutorialStep.tutorialStepIndex + 1;
        if (tutorialSteps.Count > nextTutorialStepIndex)
        {
            ExecuteTutorialStepAtIndex(nextTutorialStepIndex);
        }
        else
        {
            FinishTutorialExecution(false);
        }
    }

    public void FinishTutorialExecution(bool isSkipped)
    {
        currentTutorialStep = null;
        UIManager.Instance.tutorialView.tutorialOverPanel.SetActive(true);
        // Only the first finish writes the flag and, unless skipped, sends the completion event.
        // When the flag is already 1, only the over panel is shown.
        if (PlayerPrefs.GetInt("TutorialState") == 0)
        {
            PlayerPrefs.SetInt("TutorialState", 1);
            if (!isSkipped) {
                Event_MakeTutorialComplitionEvent();
            }
        }

    }

    #region Utility Methods

    private void Event_MakeTutorialComplitionEvent()
    {
        Analytics.CustomEvent("Tutorial_Completion");
    }

    private void Event_MakeTutorialStepStartEvent(int index)
    {
        Analytics.CustomEvent("Tutorial_Step_Start_" + index);
    }

    private void Event_MakeTutorialStepFailEvent(int index)
    {
        Analytics.CustomEvent("Tutorial_Step_Fail_" + index);
    }

    public void Event_MakeTutorialStepSkipEvent(int index)
    {
        Analytics.CustomEvent("Tutorial_Step_Skip_" + index);
    }

    #endregion

    private void ExecuteTutorialStepAtIndex(int index)
    {
        // Assigned before activation because each step runs itself from its own OnEnable, and its
        // events can reach ResetStep, which reads this field.
        currentTutorialStep = tutorialSteps[index];
        Event_MakeTutorialStepStartEvent(index + 1);
        currentTutorialStep.gameObject.SetActive(true);
    }

    private void CheckForTutorial()
    {
        // A missing key reads as 0, so a fresh install enters the tutorial.
        int tutorialState = PlayerPrefs.GetInt("TutorialState", 0);

        if(tutorialState == 0)
        {
            UIManager.Instance.fadeView.ShowView(new GameObject[] { UIManager.Instance.tutorialView.gameObject }, new GameObject[] { UIManager.Instance.homeView.gameObject }, () => { EventManager.RaiseOnTutorialStart(); });
        }
    }
}
