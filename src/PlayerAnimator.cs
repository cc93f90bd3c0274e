using System.Collections;
using UnityEngine;

/// <summary>
/// The kicker. When shown, a shot waits for the kick animation to reach the ball before
/// FootballShooter fires it.
/// </summary>
public class PlayerAnimator : MonoBehaviour
{
    public Animator animator;
    public bool showPlayer = true;
    /// <summary>
    /// Seconds from the start of the kick animation to the foot meeting the ball.
    /// </summary>
    public float kickDelay = 0.5f;

    public void ShowPlayer()
    {
        gameObject.SetActive(showPlayer);
    }

    public void StartAnim(float angle)
    {
        animator.Play("Kick", 0, 0);
        StartCoroutine(WaitAndShoot(angle));
    }

    /// <summary>
    /// Stops with the player's object, so a shot pending when the game ends is never fired.
    /// </summary>
    private IEnumerator WaitAndShoot(float angle)
    {
        yield return new WaitForSeconds(kickDelay);
        FootballShooter.Instance.ActualShoot(angle);
    }
}
