using UnityEngine;

/// <summary>
/// A ring in the ball's path. Passing through it raises PointRingManager's touch, which adds the
/// ring multiplier to the next score. Each ring counts once.
/// </summary>
public class PointRing : MonoBehaviour
{
    public HitStateOfRing hitState;

    [Header("Shadow")]
    public SpriteRenderer srShadow;
    public LayerMask maskGround;

    public void Init()
    {
        hitState = HitStateOfRing.NOT_HIT;
    }

    /// <summary>
    /// Casts straight down for up to 100 units onto ground layers and lays the shadow there, just
    /// above the surface, as FootballShadow does for the ball. With no ground below, the shadow is
    /// hidden. Call after the ring is placed.
    /// </summary>
    public void SetShadowSprite()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.position, Vector3.down, out hitInfo, 100, maskGround))
        {
            srShadow.gameObject.SetActive(true);
            srShadow.transform.position = hitInfo.point + new Vector3(0, 0.01f, 0);
            srShadow.transform.rotation = Quaternion.Euler(90, 0, 0);
        }
        else
        {
            srShadow.gameObject.SetActive(false);
        }
    }

    public void OnPointRingHit()
    {
        if (hitState == HitStateOfRing.HIT)
            return;

        hitState = HitStateOfRing.HIT;
        PointRingManager.RaiseOnPointRingTouch();
    }
}
