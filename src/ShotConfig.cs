using UnityEngine;

/// <summary>
/// One ball's shot: where it is placed and, once shot, the launch speed that Football.OnShoot
/// applies along the shot direction.
/// </summary>
[System.Serializable]
public class ShotConfig
{
    public Vector3 ballPosition;
    public float velocity;
}
