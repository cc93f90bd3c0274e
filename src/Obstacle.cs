using UnityEngine;

/// <summary>
/// A wall standing between the ball and a target. A ball that strikes it is stopped by Football,
/// which then plays the hit animation here.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public Animator animator;

    public void StartHitAnimation()
    {
        animator.Play("Obstacle Hit", 0, 0);
    }
}
