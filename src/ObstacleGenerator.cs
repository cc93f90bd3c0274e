using UnityEngine;

/// <summary>
/// Places at most one obstacle per ball, halfway between the ball and the target that
/// TargetGenerator would aim for, standing on the ground and facing that target.
/// </summary>
public class ObstacleGenerator : MonoBehaviour
{
    public static ObstacleGenerator instance;

    public Obstacle obstaclePrefab;

    public bool canGenerateObstacles;
    /// <summary>
    /// Percent chance, 0 to 100, of an obstacle for each ball.
    /// </summary>
    public float obstacleGenerationProbability;

    private Obstacle generatedObstacle;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        EventManager.onGameEnd += DestroyObstacle;
    }

    private void OnDisable()
    {
        EventManager.onGameEnd -= DestroyObstacle;
    }

    /// <summary>
    /// The Skillz draw is taken even when obstacles are off, as PointRingManager does, so later
    /// draws follow the same sequence either way. Needs the ball and at least one target.
    /// </summary>
    public void GenerateObstacle()
    {
        float prob = GameManager.Instance.GetSkillzRandomNumberBetween(0.0f, 100.0f);

        if (canGenerateObstacles && prob <= obstacleGenerationProbability)
        {
            BaseTarget target = TargetGenerator.instance.GetPriorityTarget();
            Vector3 ballPosition = FootballShooter.Instance.currentFootball.transform.position;

            generatedObstacle = Instantiate(obstaclePrefab, transform);

            // Dropped to the ground, so only the horizontal halfway point is kept.
            Vector3 pos = Vector3.Lerp(ballPosition, target.GetTargetPos(), 0.5f);
            pos.y = 0f;
            generatedObstacle.transform.position = pos;

            // Flattened so the obstacle turns only horizontally and stays upright.
            Vector3 forward = target.GetTargetPos() - ballPosition;
            forward.y = 0f;
            generatedObstacle.transform.forward = forward.normalized;
        }
    }

    public void DestroyObstacle()
    {
        if (generatedObstacle != null)
        {
            Destroy(generatedObstacle.gameObject);
            generatedObstacle = null;
        }
    }

    /// <summary>
    /// False as soon as DestroyObstacle runs, although Unity removes the object at the end of the
    /// frame.
    /// </summary>
    public bool IsObstacleGenerated()
    {
        return generatedObstacle != null;
    }
}
