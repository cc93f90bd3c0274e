using UnityEngine;

/// <summary>
/// A stationary target whose centre travels from motionInitialPosition to motionFinalPosition and
/// back, at constant speed, once every timeToCompleteOneCycle seconds.
/// </summary>
public class MovingTarget : StationaryTarget
{
    public MovementType movementType;
    public Vector3 motionInitialPosition;
    public Vector3 motionFinalPosition;
    public float timeToCompleteOneCycle;

    private float elapsedTime;

    /// <summary>
    /// Starts the cycle at motionInitialPosition.
    /// </summary>
    public override void Init()
    {
        initialTargetPosition = motionInitialPosition;
        elapsedTime = 0f;
        base.Init();
    }

    /// <summary>
    /// The first half of a cycle goes out and the second comes back. With a 5 s cycle, the target
    /// reaches the final position at 2.5 s and is back at 5 s.
    /// </summary>
    private void Update()
    {
        elapsedTime += Time.deltaTime;
        float phase = (elapsedTime % timeToCompleteOneCycle) / timeToCompleteOneCycle;
        float ratio = phase <= 0.5f ? phase * 2f : 2f - phase * 2f;
        target.position = Vector3.Lerp(motionInitialPosition, motionFinalPosition, ratio);
    }

    /// <summary>
    /// The limits cover the whole path, so neighbours keep clear of every point it passes.
    /// </summary>
    public override Vector3 GetLeftMostLimit()
    {
        Vector3 left = motionInitialPosition.x <= motionFinalPosition.x ? motionInitialPosition : motionFinalPosition;
        return left + Vector3.left * outerRadius;
    }

    public override Vector3 GetRightMostLimit()
    {
        Vector3 right = motionInitialPosition.x <= motionFinalPosition.x ? motionFinalPosition : motionInitialPosition;
        return right + Vector3.right * outerRadius;
    }
}
