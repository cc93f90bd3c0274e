using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The job tests' helpers: the menus a player goes through, and shots into and past the goal.
/// </summary>
public abstract class JobTest : GameTest
{
    /// <summary>Inside the goal, clear of the goalkeeper.</summary>
    protected static readonly Vector3 InGoal = new Vector3(2f, 1f, 0f);

    /// <summary>Past the right post.</summary>
    protected static readonly Vector3 Wide = new Vector3(6f, 1f, 0f);

    protected JobTest(bool firstLaunch = false) : base(firstLaunch)
    {
    }

    /// <summary>Home's Play, Single Player, then the mode's button, which opens the selection screen.</summary>
    protected void OpenSelection(string modeButton)
    {
        Run("click HomePlay", "click SinglePlayer", "click " + modeButton, "wait 0.6");
    }

    protected void Play(string modeButton)
    {
        OpenSelection(modeButton);
        Run("click Play", "wait 0.6");
    }

    /// <summary>A mode that no view sets, started as the inspector would: the mode, then the selection screen's Play.</summary>
    protected void PlayAs(GameMode mode)
    {
        OpenSelection("Practice");
        GameManager.Instance.mode = mode;
        Run("click Play", "wait 0.6");
    }

    /// <summary>Shoots at the aim for each new ball until the named view shows.</summary>
    protected void ShootUntil(string view, System.Func<Vector3> aim)
    {
        for (int i = 0; i < 20 && !Active(view); i++)
        {
            if (FootballShooter.Instance.currentFootball != null)
                ShootAt(aim(), 0.3f, 3f);
            else
                Run("wait 1");
        }
    }

    protected static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }
}
