/*
 * Acts as a static hub of game events: each event has its own delegate type and a Raise method
 * that other classes call to notify every subscriber. Subscribers such as GameManager,
 * MatchManager and PointRingManager add handlers in OnEnable and remove them in OnDisable. Because
 * the events are static, subscribers need no reference to an EventManager instance. Handlers run
 * synchronously, in subscription order, inside the Raise call.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public delegate void OnGameStart();
    public static event OnGameStart onGameStart;
    public static void RaiseOnGameStart()
    {
        // The null check matters because an event with no subscribers is null, and invoking it
        // directly would throw.
        if (onGameStart != null)
            onGameStart();
    }

    public delegate void OnTutorialStart();
    public static event OnTutorialStart onTutorialStart;
    public static void RaiseOnTutorialStart()
    {
        if (onTutorialStart != null)
            onTutorialStart();
    }

    public delegate void OnTutorialEnd();
    public static event OnTutorialEnd onTutorialEnd;
    public static void RaiseOnTutorialEnd()
    {
        if (onTutorialEnd != null)
            onTutorialEnd();
    }

    public delegate void OnGenerateBall();
    public static event OnGenerateBall onGenerateBall;
    public static void RaiseOnGenerateBall()
    {
        if (onGenerateBall != null)
            onGenerateBall();
    }

    public delegate void OnBallGenerated();
    public static event OnBallGenerated onBallGenerated;
    public static void RaiseOnBallGenerated()
    {
        if (onBallGenerated != null)
            onBallGenerated();
    }

    public delegate void OnBallGeneratedTutorial();
    public static event OnBallGeneratedTutorial onBallGeneratedTutorial;
    public static void RaiseOnBallGeneratedTutorial()
    {
        if (onBallGeneratedTutorial != null)
            onBallGeneratedTutorial();
    }

    /// <summary>
    /// shootDirection is passed through unchanged; GameManager's handler ignores it and only counts
    /// the shot.
    /// </summary>
    public delegate void OnBallShoot(Vector3 shootDirection);
    public static event OnBallShoot onBallShoot;
    public static void RaiseOnBallShoot(Vector3 shootDirection)
    {
        if (onBallShoot != null)
            onBallShoot(shootDirection);
    }

    /// <summary>
    /// GameManager counts a goal on every raise, so raising onGoal once per scored ball keeps
    /// Missed in GameInfo accurate.
    /// </summary>
    public delegate void OnGoal(Vector3 goalPosition);
    public static event OnGoal onGoal;
    public static void RaiseOnGoal(Vector3 goalPosition)
    {
        if (onGoal != null)
            onGoal(goalPosition);
    }    

    public delegate void OnBallHit();
    public static event OnBallHit onBallHit;
    public static void RaiseOnBallHit()
    {
        if (onBallHit != null)
            onBallHit();
    }

    public delegate void OnGameEnd();
    public static event OnGameEnd onGameEnd;
    public static void RaiseOnGameEnd()
    {
        if (onGameEnd != null)
            onGameEnd();
    }

    public delegate void OnFireModeOff();
    public static event OnFireModeOff onFireModeOff;
    public static void RaiseOnFireModeOff()
    {
        if (onFireModeOff != null)
            onFireModeOff();
    }

    public delegate void OnBullseyeHit();
    public static event OnBullseyeHit onBullseyeHit;
    public static void RaiseOnBullseyeHit()
    {
        if (onBullseyeHit != null)
            onBullseyeHit();
    }
}
