/*
 * Publishes the goal's middle transform through a static Instance.
 */
using UnityEngine;

public class GoalPostRef : MonoBehaviour
{
    public static GoalPostRef Instance;

    public Transform transformGoalPostMiddle;

    /// <summary>
    /// The last component to run Awake becomes Instance.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
}
