using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The shot's maths against the engine's step, the goalkeeper's dive choice and prediction, and shots that the
/// goalkeeper or an obstacle stops.
/// </summary>
public class RuleTestsShot : RuleTests
{
    /// <summary>A body off the pitch, aimed without wind, flies 0.8 s of frames under gravity plus a wind.</summary>
    [Fact]
    public void TrajectoryVelocityAndTargetPositionAgreeWithTheEngineStep()
    {
        Vector3 start = new Vector3(50f, 0.25f, -20f), target = new Vector3(51f, 2f, 0f), wind = new Vector3(3f, 0f, 0f);
        Vector3 velocity = FootballShooter.GetTrajectoryVelocity(start, target, 0.8f, Physics.gravity);
        Assert.True(Vector3.Distance(target, FootballShooter.GetTargetPosition(velocity, start, 0.8f, Physics.gravity)) < 1e-3f);

        Vector3 landing = FootballShooter.GetTargetPosition(velocity, start, 0.8f, Physics.gravity + wind);
        Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
        body.transform.position = start;
        body.velocity = velocity;
        Physics.gravity += wind;
        for (int frame = 0; frame < 40; frame++)
            EngineHost.Step();

        Assert.True(Vector3.Distance(landing, body.transform.position) < 1e-3f, body.transform.position.ToString());
        Assert.True(Vector3.Distance(target + wind * 0.328f, landing) < 1e-3f);
    }

    [Fact]
    public void StraightSwipeCrossesTheGoalLineAtTheAimedPoint()
    {
        StartMatch();
        Run("wait 3");
        List<Vector3> goals = new List<Vector3>();
        EventManager.OnGoal onGoal = goals.Add;
        EventManager.onGoal += onGoal;
        Vector3 aim = new Vector3(2.5f, 1.5f, 0f);

        ShootAt(aim);
        EventManager.onGoal -= onGoal;

        Assert.Single(goals);
        Assert.True(Vector3.Distance(aim, goals[0]) < 0.05f, goals[0].ToString());
    }

    /// <summary>Without the kicker the ball rides the curve: a swipe bowed to the right bends it right midway, to the same aim.</summary>
    [Theory]
    [InlineData(0f)]
    [InlineData(120f)]
    public void WithoutTheKickerTheBallRidesACurveThatTheSwipesBowBends(float bow)
    {
        StartMatch();
        Run("wait 3");
        FootballShooter.Instance.playerAnimator.showPlayer = false;
        FootballShooter.Instance.playerAnimator.ShowPlayer();
        List<Vector3> goals = new List<Vector3>();
        EventManager.OnGoal onGoal = goals.Add;
        EventManager.onGoal += onGoal;
        Football ball = FootballShooter.Instance.currentFootball;
        Vector3 start = ball.transform.position, aim = new Vector3(-2f, 1.2f, 0f);
        float bend = SwipeBowedToHalfway(ball, aim, bow).x - (start.x + aim.x) / 2f;
        Run("wait 2");
        EventManager.onGoal -= onGoal;

        Assert.Single(goals);
        Assert.True(Vector3.Distance(aim, goals[0]) < 0.1f, goals[0].ToString());
        if (bow == 0f)
            Assert.InRange(bend, -0.1f, 0.1f);
        else
            Assert.True(bend > 0.3f, bend.ToString());
    }

    /// <summary>
    /// With the kicker, the Magnus force bends a swipe bowed to the right to the right midway, and brings the ball back
    /// to the landing point that the shooter worked out for it.
    /// </summary>
    [Fact]
    public void WithTheKickerABowedSwipeCurvesBackToTheShootersLandingPoint()
    {
        StartMatch();
        Run("wait 3");
        FootballShooter.Instance.goalKeeperAnimator.gameObject.SetActive(false);
        List<Vector3> goals = new List<Vector3>();
        EventManager.OnGoal onGoal = goals.Add;
        EventManager.onGoal += onGoal;
        Football ball = FootballShooter.Instance.currentFootball;
        Vector3 start = ball.transform.position;

        Vector3 halfway = SwipeBowedToHalfway(ball, new Vector3(-1f, 1.2f, 0f), 150f);
        Vector3 landing = ball.shotInfo.finalPos;
        Run("wait 2");
        EventManager.onGoal -= onGoal;

        Assert.Single(goals);
        Assert.True(Vector3.Distance(landing, goals[0]) < 0.3f, landing + " " + goals[0]);
        Assert.True(halfway.x - (start.x + landing.x) / 2f > 0.3f, halfway.ToString());
    }

    /// <summary>The wind carries the ball in flight to where the shooter sent the goalkeeper.</summary>
    [Fact]
    public void WindCarriesTheBallToThePointTheGoalkeeperIsSentTo()
    {
        StartMatch();
        Run("wait 3");
        FootballShooter.Instance.goalKeeperAnimator.gameObject.SetActive(false);
        WindManager.Instance.wind = 5;
        List<Vector3> goals = new List<Vector3>();
        EventManager.OnGoal onGoal = goals.Add;
        EventManager.onGoal += onGoal;

        ShootAt(new Vector3(0f, 1f, 0f));
        EventManager.onGoal -= onGoal;

        Vector3 told = FootballShooter.Instance.transformActualTarget.position;
        Assert.Single(goals);
        Assert.True(Mathf.Abs(told.x) > 2f, told.ToString());
        Assert.True(Vector3.Distance(told, goals[0]) < 0.1f, told + " " + goals[0]);
    }

    /// <summary>The keeper's zones: LEFT_UP (4) spans x 1.5..3, y 1.2..2.44; no zone holds |x| under 0.4.</summary>
    [Theory]
    [InlineData(2.5f, 1.8f, 4, 4)]
    [InlineData(0.3f, 2.2f, 3, 4)]
    [InlineData(-0.3f, 2.2f, 5, 6)]
    public void GoalkeeperDivesForTheZoneTheShotLandsInOrAtRandomToItsSide(float x, float y, int lowest, int highest)
    {
        StartMatch();
        Run("wait 3");
        Assert.Equal(-1, FlagAnim());

        ShootAt(new Vector3(x, y, 0f), 0.3f, 1f);

        Assert.InRange(FlagAnim(), lowest, highest);
    }

    /// <summary>
    /// The dive is the Animator's "flagAnim" integer.
    /// </summary>
    static int FlagAnim()
    {
        return FootballShooter.Instance.goalKeeperAnimator.animator.GetInteger("flagAnim");
    }

    /// <summary>
    /// From (0, 0.25, -20) at (1, 5, 20) per second with a wind of 2 along x: the simple prediction takes the time as given;
    /// the full one moves it by 0.02 s until the ball's z is within the keeper's depth range (-0.5..0.5).
    /// </summary>
    [Theory]
    [InlineData(true, 0.7f, 0.7f)]
    [InlineData(false, 1.2f, 1.02f)]
    [InlineData(false, 0.5f, 0.98f)]
    public void PredictionIsTheBallsPositionUnderGravityAndWind(bool simple, float time, float expectedTime)
    {
        GoalKeeperAnimator keeper = FootballShooter.Instance.goalKeeperAnimator;
        WindManager.Instance.wind = 2;
        Vector3 start = new Vector3(0f, 0.25f, -20f), velocity = new Vector3(1f, 5f, 20f), windDirection = Vector3.right;

        if (simple)
            keeper.DoSimplePrediction(start, velocity, time, windDirection);
        else
            keeper.DoPrediction(start, velocity, time, windDirection);

        Vector3 expected = start + velocity * expectedTime + (Physics.gravity + windDirection * 2f) * expectedTime * expectedTime / 2f;
        Assert.True(Vector3.Distance(expected, keeper.transformPrediction.position) < 1e-3f, keeper.transformPrediction.position.ToString());
    }

    /// <summary>Without the kicker the ball rides its curve and hits the goalkeeper before the curve's end.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SwipeAtTheGoalkeepersBodyIsNoGoal(bool kicker)
    {
        StartMatch();
        Run("wait 3");
        FootballShooter.Instance.playerAnimator.showPlayer = kicker;
        FootballShooter.Instance.playerAnimator.ShowPlayer();
        int goals = 0, ballHits = 0;
        EventManager.OnGoal onGoal = position => goals++;
        EventManager.OnBallHit onBallHit = () => ballHits++;
        EventManager.onGoal += onGoal;
        EventManager.onBallHit += onBallHit;

        ShootAt(new Vector3(0f, 1f, 0f), 0.3f, 1.6f);
        EventManager.onGoal -= onGoal;
        EventManager.onBallHit -= onBallHit;

        Assert.Equal(0, goals);
        Assert.Equal(1, ballHits);
        Assert.NotNull(GameObject.Find("WrongSign(Clone)"));
        Assert.Equal(1, GameManager.Instance.gameInfo.shots);
        Assert.Equal(0, GameManager.Instance.gameInfo.goals);
    }

    [Fact]
    public void ObstacleStandsHalfwayToTheTargetAndStopsAFastShotAtIt()
    {
        StartMatch("Obstacles=1", "Obstacles_Probability=100");
        Run("wait 3");
        Obstacle obstacle = Object.FindObjectsOfType<Obstacle>()[0];
        Vector3 ball = FootballShooter.Instance.currentFootball.transform.position;
        Vector3 target = TargetGenerator.instance.GetPriorityTarget().GetTargetPos();
        Vector3 halfway = (ball + target) / 2f, toTarget = target - ball;
        halfway.y = toTarget.y = 0f;
        Assert.True(Vector3.Distance(halfway, obstacle.transform.position) < 1e-3f);
        Assert.True(Vector3.Distance(toTarget.normalized, obstacle.transform.forward) < 1e-3f);
        int goals = 0;
        EventManager.OnGoal onGoal = position => goals++;
        EventManager.onGoal += onGoal;

        ShootAt(target, 0.1f, 1.2f);
        EventManager.onGoal -= onGoal;

        Assert.Equal(0, goals);
        Assert.True(obstacle.animator.GetCurrentAnimatorStateInfo(0).IsName("Obstacle Hit"));
        Assert.Equal(0, ScoreManager.Instance.currentScoreInfo.totalPoints);
    }
}
