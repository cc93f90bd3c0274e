/*
 * Shows a message for waitTime seconds, then deactivates itself so TutorialManager activates the
 * next step; OnDisable clears the message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepZero : BaseTutorialStep
{
    public float waitTime;
    public string messageToDisplay;

    void OnEnable()
    {
        ExecuteTutorialStep();
    }

    void OnDisable() {
        UIManager.Instance.tutorialView.ResetInstruction();
    }

    public override void ExecuteTutorialStep()
    {
        UIManager.Instance.tutorialView.SetInstruction(messageToDisplay);
        // If the object is disabled before the wait ends, Unity stops this coroutine, so the
        // hand-off does not run.
        StartCoroutine(WaitAndCall(waitTime, () => { ExecuteNextStep(); }));
    }

    public void ExecuteNextStep(){
        gameObject.SetActive(false);
        TutorialManager.Instance.ExecuteNextTutorialStepIfAvilable();
    }

    private IEnumerator WaitAndCall(float time, Action actionToPerform)
    {
        yield return new WaitForSeconds(time);
        if (actionToPerform != null)
        {
            actionToPerform();
        }
    }
}
