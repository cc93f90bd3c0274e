using UnityEngine;

/// <summary>
/// The single round target of Challenge, Time Attack and Mission: an inner, a middle and an outer
/// ring, each worth its own points. A hit raises its ring's event and dims the target until
/// ResetTargetAlpha.
/// </summary>
public class CircularTarget : MonoBehaviour
{
    public SpriteRenderer srTarget;
    public float hitAlpha = 0.5f;

    [Header("Rings")]
    public float innerRadius;
    public float middleRadius;
    public float outerRadius;
    public int innerPoints;
    public int middlePoints;
    public int outerPoints;

    [Header("Goal Mouth")]
    public Vector2 xRangeOfGoalPos = new Vector2(-3.66f, 3.66f);
    public Vector2 yRangeOfGoalPos = new Vector2(0f, 2.44f);
    public float zPosOfGoal;

    public delegate void OnInnerHit();
    public event OnInnerHit onInnerHit;

    public delegate void OnMiddleHit();
    public event OnMiddleHit onMiddleHit;

    public delegate void OnOuterHit();
    public event OnOuterHit onOuterHit;

    public void ShowTarget()
    {
        gameObject.SetActive(true);
    }

    public void HideTarget()
    {
        gameObject.SetActive(false);
    }

    public void ResetTargetAlpha()
    {
        SetAlpha(1f);
    }

    /// <summary>
    /// Draws the centre through the Skillz random, inset by outerRadius so the whole target stays
    /// inside the goal mouth.
    /// </summary>
    public void SetTargetRandomPosition()
    {
        transform.position = new Vector3(
            GameManager.Instance.GetSkillzRandomNumberBetween(xRangeOfGoalPos.x + outerRadius, xRangeOfGoalPos.y - outerRadius),
            GameManager.Instance.GetSkillzRandomNumberBetween(yRangeOfGoalPos.x + outerRadius, yRangeOfGoalPos.y - outerRadius),
            zPosOfGoal);
    }

    /// <summary>
    /// Points of the ring the goal position falls in, or 0 outside the target. Only x and y are
    /// tested, and a point on a boundary counts for the inner ring.
    /// </summary>
    public int GetScore(Vector3 point)
    {
        float distance = Vector2.Distance(point, transform.position);
        if (distance <= innerRadius)
        {
            SetAlpha(hitAlpha);
            if (onInnerHit != null)
                onInnerHit();
            return innerPoints;
        }
        if (distance <= middleRadius)
        {
            SetAlpha(hitAlpha);
            if (onMiddleHit != null)
                onMiddleHit();
            return middlePoints;
        }
        if (distance <= outerRadius)
        {
            SetAlpha(hitAlpha);
            if (onOuterHit != null)
                onOuterHit();
            return outerPoints;
        }
        return 0;
    }

    private void SetAlpha(float alpha)
    {
        Color color = srTarget.color;
        color.a = alpha;
        srTarget.color = color;
    }
}
