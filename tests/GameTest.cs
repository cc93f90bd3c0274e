using System;
using System.Collections.Generic;
using System.Globalization;
using Host;
using UnityEngine;

/// <summary>
/// Each test gets a new engine and a new scene, driven through the host's own command runner.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly CommandRunner runner = new CommandRunner();

    /// <summary>A later launch (tutorial done) unless the test asks for the first.</summary>
    protected GameTest(bool firstLaunch = false)
    {
        EngineHost.Reset();
        if (!firstLaunch)
            PlayerPrefs.SetInt("TutorialState", 1);
        runner.Start();
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    protected List<string> Run(params string[] commands)
    {
        List<string> output = new List<string>();
        foreach (string command in commands)
            output.AddRange(runner.Run(command));
        return output;
    }

    /// <summary>The screen point of a world position, as the host's screen command prints it.</summary>
    protected static string ScreenPoint(Vector3 world)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", point.x, point.y);
    }

    /// <summary>Swipes from the current ball to the world point, then lets the shot play out.</summary>
    protected void ShootAt(Vector3 world, float swipeSeconds = 0.3f, float waitSeconds = 2f)
    {
        Vector3 ball = FootballShooter.Instance.currentFootball.transform.position;
        Run("swipe " + ScreenPoint(ball) + " " + ScreenPoint(world) + " " + swipeSeconds.ToString(CultureInfo.InvariantCulture),
            "wait " + waitSeconds.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Swipes from the ball to the aim with the swipe's middle bow pixels to the right; the ball halfway to the goal.</summary>
    protected Vector3 SwipeBowedToHalfway(Football ball, Vector3 aim, float bow)
    {
        Vector3 start = ball.transform.position;
        Vector3 from = Camera.main.WorldToScreenPoint(start), to = Camera.main.WorldToScreenPoint(aim);
        Run(string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0} {4:0} {5:0}",
            from.x, from.y, (from.x + to.x) / 2f + bow, (from.y + to.y) / 2f, to.x, to.y));
        while (ball && ball.transform.position.z < start.z / 2f)
            EngineHost.Step();
        return ball.transform.position;
    }

    /// <summary>The game starts again on the same device: a new engine and scene, the same PlayerPrefs.</summary>
    protected void Relaunch()
    {
        Dictionary<string, object> prefs = new Dictionary<string, object>(EngineHost.Prefs);
        EngineHost.Reset();
        foreach (KeyValuePair<string, object> pair in prefs)
            EngineHost.Prefs[pair.Key] = pair.Value;
        runner.Start();
    }
}
