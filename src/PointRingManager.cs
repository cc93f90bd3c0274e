/*
 * Spawns optional bonus rings between the ball and the current priority target and tracks whether
 * one was touched. GeneratePointRing clears the hit flag and rolls against a probability that
 * depends on whether an obstacle exists; on success it places and scales a new ring. The static
 * touch event sets the flag, and GetMultiplier turns it into extra score. All rings are destroyed
 * when the game ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointRingManager : MonoBehaviour
{
    public PointRing pointRingPrefab;
    public static PointRingManager Instance;

    /// <summary>
    /// Cleared at each GeneratePointRing call and set by the touch event.
    /// </summary>
    public bool isPointRingHit;
    public int pointRingHitScoreMultiplier;

    public bool isPointRingGenerate;

    [Header("PointRing Generation Settings")]
    public Vector2 xRangePosOfPointRing;
    public Vector2 yRangePosOfPointRing;
    public Vector2 scaleRangeOfPointRing;
    public Vector2 positionFromBallRatioRange;

    public float pointRingGenerateProbability;
    public float pointRingGenerateProbabilityWhileObstacleIsPresent;

    public List<PointRing> generatedPointRings = new List<PointRing>();


    private void Awake()
    {
        Instance = this;
    }

    public delegate void OnPointRingTouch();
    public static event OnPointRingTouch onPointRingTouch;
    public static void RaiseOnPointRingTouch()
    {
        if (onPointRingTouch != null)
            onPointRingTouch();
    }

    private void OnEnable()
    {
        EventManager.onGameEnd += DestroyAnyPointRingIfAvailable;

        onPointRingTouch += PointRingManager_onPointRingTouch;
    }

    private void OnDisable()
    {
        EventManager.onGameEnd -= DestroyAnyPointRingIfAvailable;

        onPointRingTouch -= PointRingManager_onPointRingTouch;
    }

    public void GeneratePointRing()
    {
        isPointRingHit = false;
        // The draw lies in 0 to 100 and passes when it is at or below the probability. With a
        // probability of 50, a draw of 37.2 spawns a ring and a draw of 62.8 does not.
        float prob = GameManager.Instance.GetSkillzRandomNumberBetween(0.0f, 100.0f);

        if (isPointRingGenerate && prob <= GetProbabilty())
        {
            PointRing pointRing = Instantiate(pointRingPrefab, transform);
            generatedPointRings.Add(pointRing);
            SetPointRing(pointRing);
        }
    }

    public int GetMultiplier()
    {
        if (isPointRingHit)
        {
            // Returns only the extra portion of the multiplier: 2 gives 1, 3 gives 2, and no hit
            // gives 0.
            return pointRingHitScoreMultiplier - 1;
        }

        return 0;
    }    

    public void DestroyAnyPointRingIfAvailable()
    {
        foreach (PointRing item in generatedPointRings)
        {
            Destroy(item.gameObject);
        }

        // Destroy is deferred to the end of the frame, but clearing the list right away keeps
        // later calls from destroying the same rings again.
        generatedPointRings.Clear();
    }

    float GetProbabilty()
    {
        if(ObstacleGenerator.instance.IsObstacleGenerated())
        {
            return pointRingGenerateProbabilityWhileObstacleIsPresent;
        }

        return pointRingGenerateProbability;
    }

    void SetPointRing(PointRing ring)
    {
        ring.Init();
        BaseTarget target = TargetGenerator.instance.GetPriorityTarget();

        // The ring sits a random fraction of the way from ball to target: with ratio 0.5, a ball
        // at z 0 and a target at z 20 give z 10. x then gets a random offset, while y is replaced
        // by an absolute height.
        Vector3 lerpSpawnPos = Vector3.Lerp(FootballShooter.Instance.currentFootball.transform.position, target.GetTargetPos(), GameManager.Instance.GetSkillzRandomNumberBetween(positionFromBallRatioRange.x, positionFromBallRatioRange.y));
        lerpSpawnPos.x += GameManager.Instance.GetSkillzRandomNumberBetween(xRangePosOfPointRing.x, xRangePosOfPointRing.y);
        lerpSpawnPos.y = GameManager.Instance.GetSkillzRandomNumberBetween(yRangePosOfPointRing.x, yRangePosOfPointRing.y);
        ring.transform.position = lerpSpawnPos;
        
        Vector3 lookAtDir = (target.GetTargetPos() - FootballShooter.Instance.currentFootball.transform.position);
        // Flattening y keeps the ring upright, facing along the ball-to-target line as seen from
        // above.
        lookAtDir.y = 0.0f;
        ring.transform.forward = lookAtDir.normalized;
        float scale = GameManager.Instance.GetSkillzRandomNumberBetween(scaleRangeOfPointRing.x, scaleRangeOfPointRing.y);
        ring.transform.localScale = new Vector3(scale, scale, 1.0f);
        ring.SetShadowSprite();
    }

    void PointRingManager_onPointRingTouch()
    {
        isPointRingHit = true;
    }
}
