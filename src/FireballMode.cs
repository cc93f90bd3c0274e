using System.Collections;
using UnityEngine;

/// <summary>
/// The streak bonus. ScoreManager turns it on when perfectHitScoreStreak reaches numberOfStreak;
/// it stays on for durationOfModeInSeconds, then turns off. Turning off raises onFireModeOff and
/// starts the streak again from 0.
/// </summary>
public class FireballMode : MonoBehaviour
{
    public static FireballMode Instance;

    public int numberOfStreak;
    public float durationOfModeInSeconds;

    public StreakIndicator streakIndicator;

    private bool isFireballModeOn;
    private Coroutine modeCoroutine;

    private void Awake()
    {
        Instance = this;
    }

    public bool IsFireballModeOn()
    {
        return isFireballModeOn;
    }

    public void OnStreakModeOn()
    {
        isFireballModeOn = true;
        SoundManager.Instance.PlayModeOnSound();
        modeCoroutine = StartCoroutine(WaitAndTurnOff());
    }

    /// <summary>
    /// Called at a match's start: the mode is off and the streak is 0, even if no mode was on.
    /// </summary>
    public void OnStreakModeReset()
    {
        InstantOffMode();
        ScoreManager.Instance.perfectHitScoreStreak = 0;
        streakIndicator.UpdateIndicator();
    }

    /// <summary>
    /// Cuts a running mode short. Does nothing while the mode is off.
    /// </summary>
    public void InstantOffMode()
    {
        if (modeCoroutine != null)
        {
            StopCoroutine(modeCoroutine);
            modeCoroutine = null;
        }

        if (isFireballModeOn)
        {
            TurnOffMode();
        }
    }

    private IEnumerator WaitAndTurnOff()
    {
        yield return new WaitForSeconds(durationOfModeInSeconds);
        modeCoroutine = null;
        TurnOffMode();
    }

    private void TurnOffMode()
    {
        isFireballModeOn = false;
        SoundManager.Instance.PlayModeOffSound();
        EventManager.RaiseOnFireModeOff();
        ScoreManager.Instance.perfectHitScoreStreak = 0;
        streakIndicator.UpdateIndicator();
    }
}
