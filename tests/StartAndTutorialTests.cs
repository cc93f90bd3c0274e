using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 1's first launch and job 2, the tutorial: the device has never finished it.</summary>
public class StartAndTutorialTests : JobTest
{
    static readonly Vector3 LeftTarget = new Vector3(-1.5f, 1.2f, 0f), RightTarget = new Vector3(1.5f, 1.2f, 0f);

    public StartAndTutorialTests() : base(firstLaunch: true)
    {
    }

    /// <summary>The running step's index; 8 once the last is over.</summary>
    static int Step
    {
        get
        {
            BaseTutorialStep step = TutorialManager.Instance.currentTutorialStep;
            return step == null ? 8 : step.tutorialStepIndex;
        }
    }

    [Fact]
    public void FirstLaunchFadesFromHomeIntoTheTutorial()
    {
        Run("wait 1");

        Assert.False(Active("HomeView"));
        Assert.True(Active("TutorialView"));
        Assert.Equal(GameState.TUTORIAL, GameManager.Instance.gameState);
        Assert.Equal("Welcome! Swipe from the ball towards the goal to shoot.", TextOf("Instruction"));
    }

    [Fact]
    public void EachStepPassesByItsGoalRuleThenTheOverPanelGoesHome()
    {
        Run("wait 4");
        Pass(1, LeftTarget);
        Pass(2, LeftTarget); // only the centre's 100 passes
        Pass(3, MovingTargetAhead());
        Pass(4, new Vector3(0f, 1.2f, 0f)); // wind 3 carries the ball 1.5 to the right
        ShootAt(RightTarget, 0.3f, 4f);
        Assert.Equal(5, Step); // the wall stops a flat shot
        Pass(5, RightTarget, 0.6f); // a slow swipe lobs it

        for (int hit = 0; hit < 3; hit++) // three centre hits in a row light the fireball for about 12 s
            ShootAt(LeftTarget, 0.3f, 4f);
        Assert.Equal("3/3", TextOf("Streak"));
        Image firePanel = GameObject.Find("FireModePanel").GetComponent<Image>();
        Sprite shown = firePanel.sprite;
        Run("wait 0.02");
        Assert.NotSame(shown, firePanel.sprite); // ImageAnimation flips the fireball panel's frames

        Run("wait 13");
        int ringHits = 0;
        PointRingManager.OnPointRingTouch onRing = () => ringHits++;
        PointRingManager.onPointRingTouch += onRing;
        ShootAt(new Vector3(-4f, 1.2f, 0f), 0.3f, 4f); // through the ring, wide of the target
        SwipeBowedToHalfway(FootballShooter.Instance.currentFootball, new Vector3(-1.4f, 1.2f, 0f), 200f); // round the ring onto it
        Run("wait 4");
        PointRingManager.onPointRingTouch -= onRing;
        Assert.Equal(1, ringHits);
        Pass(7, LeftTarget); // the straight shot passes through the ring
        Assert.Equal(100 + 100 + 150 + 100 + 100 + 3 * 100 + 2 * 100, TutorialManager.Instance.tutorialScore);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialState"));

        Run("click TutorialHome", "wait 0.6");
        Assert.True(Active("HomeView"));
        Assert.False(Active("TutorialView"));
        Assert.False(Active("GamePlay"));
        Assert.Equal(GameState.NONE, GameManager.Instance.gameState);
    }

    [Fact]
    public void SkipEndsTheTutorialAtTheCurrentStep()
    {
        Run("wait 4", "click Skip");

        Assert.Null(TutorialManager.Instance.currentTutorialStep);
        Assert.True(Active("TutorialOver"));
        Assert.False(Active("Skip")); // InputButtonUI hides itself once used
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialState"));
    }

    void Pass(int step, Vector3 aim, float swipeSeconds = 0.3f)
    {
        Assert.Equal(step, Step);
        ShootAt(aim, swipeSeconds, 4f);
        Assert.Equal(step + 1, Step);
    }

    /// <summary>
    /// Waits for the moving target to pass x = -1.5 going right, then aims where it will be when the ball gets there:
    /// 1.54 s after the swipe starts, at 2 units a second.
    /// </summary>
    Vector3 MovingTargetAhead()
    {
        MovingTarget target = Object.FindObjectsOfType<MovingTarget>()[0];
        float x = target.GetTargetPos().x;
        for (int frame = 0; frame < 500; frame++)
        {
            Run("wait 0.02");
            float next = target.GetTargetPos().x;
            if (next > x && next >= -1.6f && next <= -1.4f)
                break;
            x = next;
        }
        return target.GetTargetPos() + 3.08f * Vector3.right;
    }
}
