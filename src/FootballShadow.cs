/*
 * Each frame, casts a ray up to 100 units from the ball along the fake light's forward against
 * ground layers. On a hit it lays a flat shadow sprite just above the point; on a miss it hides
 * the sprite.
 */
using UnityEngine;

public class FootballShadow : MonoBehaviour {

    public Transform fakeLight;
    public SpriteRenderer srShadow;
    public LayerMask maskGround;
    RaycastHit hitInfo;
   
    void Start() {
        // Replaces any inspector value with the shooter's shared light.
        fakeLight = FootballShooter.Instance.fakeLight;
    }

    void Update() {
        if (Physics.Raycast(transform.position, fakeLight.forward, out hitInfo, 100, maskGround)) {
            srShadow.gameObject.SetActive(true);
            srShadow.transform.position = hitInfo.point + new Vector3(0, 0.01f, 0);
            srShadow.transform.rotation = Quaternion.Euler(90, 0, 0);
        }
        else {
            srShadow.gameObject.SetActive(false);
        }
    }
}
