/*
 * Quadratic Bezier curve over a start, control and end point: GetPoint blends the three points
 * with weights (1-t)², 2(1-t)t and t², with t clamped to 0..1.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierCurve
{
    public List<Vector3> bezierCurvePoints;

    public BezierCurve(Vector3 startPoint, Vector3 midPoint, Vector3 endPoint)
    {
        bezierCurvePoints = new List<Vector3> { startPoint, midPoint, endPoint };
    }

    public Vector3 GetPoint(float t)
    {
        t = Mathf.Clamp01(t);
        float OneMinusT = 1f - t;
        return OneMinusT * OneMinusT * bezierCurvePoints[0] +
            2f * OneMinusT * t * bezierCurvePoints[1] +
            t * t * bezierCurvePoints[2];
    }

    public Vector3 GetVelocity(float t)
    {
        // Derivative of GetPoint. Here t is not clamped, so values outside 0..1 extrapolate the
        // tangent linearly.
        return 2f * (1f - t) * (bezierCurvePoints[1] - bezierCurvePoints[0]) +
             2f * t * (bezierCurvePoints[2] - bezierCurvePoints[1]);
    }
}
