/*
 * Component holding a step index and two empty virtual hooks for derived steps.
 */
using UnityEngine;


public class BaseTutorialStep : MonoBehaviour
{
    public int tutorialStepIndex;

    public virtual void ExecuteTutorialStep()
    {

    }

    public virtual void Reset()
    {

    }
}
