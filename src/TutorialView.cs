using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's screen: the step's instruction, the hands that show the swipe with their guide
/// line, and the wind, streak and fireball panels that the steps switch. Skip ends the tutorial at
/// the current step, and the over panel's button returns home.
/// </summary>
public class TutorialView : MonoBehaviour
{
    public Text textInstruction;

    [Header("Hands")]
    public Animator handsAnimator;
    public Animator secondaryHandsAnimator;
    public LineRenderer lineRenderer;

    [Header("Panels")]
    public WindIndicatorUI windIndicator;
    public GameObject firemodePanelGameobject;
    public StreakIndicator streakIndicator;
    public TimeIndicator timeIndicator;
    public GameObject tutorialOverPanel;

    public void SetInstruction(string message)
    {
        textInstruction.text = message;
    }

    public void ResetInstruction()
    {
        textInstruction.text = string.Empty;
    }

    /// <summary>
    /// Plays the step's hand animation with the guide line. The steps hide both at the first touch.
    /// </summary>
    public void ShowHandsInstruction(RuntimeAnimatorController animatorController)
    {
        handsAnimator.runtimeAnimatorController = animatorController;
        handsAnimator.gameObject.SetActive(true);
        lineRenderer.enabled = true;
    }

    public void StopShowingAnimation()
    {
        handsAnimator.gameObject.SetActive(false);
    }

    public void ShowSecondaryHandsInstruction(RuntimeAnimatorController animatorController)
    {
        secondaryHandsAnimator.runtimeAnimatorController = animatorController;
        secondaryHandsAnimator.gameObject.SetActive(true);
    }

    public void StopShowingSecondaryAnimation()
    {
        secondaryHandsAnimator.gameObject.SetActive(false);
    }

    public void TurnOffLineRenderer()
    {
        lineRenderer.enabled = false;
    }

    // Event Handlers

    /// <summary>
    /// Reports the skip at the current step's number (index + 1, as the step events count), ends
    /// that step, whose OnDisable clears its ball, targets and input, and shows the over panel.
    /// Once the tutorial is over there is no step and the button does nothing.
    /// </summary>
    public void OnSkip()
    {
        BaseTutorialStep currentTutorialStep = TutorialManager.Instance.currentTutorialStep;
        if (currentTutorialStep == null)
        {
            return;
        }

        SoundManager.Instance.PlayButtonClickSound();
        TutorialManager.Instance.Event_MakeTutorialStepSkipEvent(currentTutorialStep.tutorialStepIndex + 1);
        currentTutorialStep.gameObject.SetActive(false);

        ResetInstruction();
        StopShowingAnimation();
        StopShowingSecondaryAnimation();
        TurnOffLineRenderer();

        TutorialManager.Instance.FinishTutorialExecution(true);
    }

    /// <summary>
    /// Fades home; the tutorial ends as the fade's callback, which turns the gameplay off.
    /// </summary>
    public void OnHome()
    {
        SoundManager.Instance.PlayButtonClickSound();
        tutorialOverPanel.SetActive(false);

        UIManager.Instance.fadeView.ShowView(new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject },
            new GameObject[] { gameObject }, EventManager.RaiseOnTutorialEnd);
    }
}
