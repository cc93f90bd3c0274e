/*
 * Drives one football from placement to removal, in one of two flight modes. Init places the ball
 * and faces it toward the goal's middle. The FootballShotInfo overload launches a physics shot,
 * which FixedUpdate then bends with wind and a Magnus push. The curve overload instead runs a
 * coroutine that sets the rigidbody's velocity each frame to follow a Bezier path plus a growing
 * wind offset. Triggers register a goal or a point ring, and the first hit on the environment,
 * net, goalkeeper or obstacle raises one hit event and destroys the ball 3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Football : MonoBehaviour
{
    public static float radious = 0.2f;
    public Transform meshTransform;
    public SphereCollider clothCollider;
    public Rigidbody rBody;

    public GameObject goDetectBall;
    public GameObject fireballEffect;
    public GameObject smokeEffect;

    public ParticleSystem psTrail;

    public Color pointRingHitColor;

    public Vector2 minMaxGKHitImpulse;

    [Header("Shot Settings")]
    public FootballShotInfo shotInfo;
    ShotConfig shotConfig;
    /// <summary>
    /// isCollided lets each collision branch and point-ring trigger act once and stops the curve
    /// coroutine. isInAir gates the forces in FixedUpdate.
    /// </summary>
    bool isCollided, isInAir;
    Vector3 windDirection = Vector3.zero;
    Vector3 torque = new Vector3(0, 15, 0);
    float windAmount;

    bool isGoal;

    float maxAngle;

    int iterationsOfShot;

    BezierCurve myPathBezierCurve;

    float timeToCompleteCurve;

    private void Start() {
        // Spin cap is a random value between 7 and 13 from GameManager.
        rBody.maxAngularVelocity = GameManager.Instance.GetSkillzRandomNumberBetween(7, 13);
    }

    private void OnTriggerEnter(Collider other) {
        // isGoal keeps the goal from being raised twice if the trigger fires again. Point rings
        // are ignored once the ball has hit something.
        if (!isGoal && other.gameObject.CompareTag(Constants.TAG_GOAL)) {
            isGoal = true;
            Vector3 pos = GetGoalPosition();
            EmitGoalParticle(pos);
            EventManager.RaiseOnGoal(pos);
        }
        else if (!isCollided && other.gameObject.CompareTag(Constants.TAG_POINT_RING)) {
            other.gameObject.GetComponent<PointRing>().OnPointRingHit();
            OnPointRingTrigger();
        }
    }

    private void OnCollisionEnter(Collision collision) {
        switch (collision.gameObject.tag) {
            case Constants.TAG_ENVIRONMENT:
                SoundManager.Instance.PlayBallHitGroundSound();
                if (!isCollided) {
                    EventManager.RaiseOnBallHit();
                    isCollided = true;
                    isInAir = false;
                    // Ground sound plays on every environment contact, but only the first one ends
                    // the flight and schedules removal.
                    Destroy(gameObject, 3f);
                }
                break;
            case Constants.TAG_NET:
                if (!isCollided) {
                    // Velocity drops to a quarter, e.g. 20 units/s becomes 5.
                    rBody.velocity = rBody.velocity * 0.25f;

                    EventManager.RaiseOnBallHit();

                    isCollided = true;
                    isInAir = false;
                    Destroy(gameObject, 3.0f);
                }
                break;
            case Constants.TAG_GOALKEEPER:
                if (!isCollided) {
                    FXManager.Instance.ShowWrongSign(transform.position);

                    EventManager.RaiseOnBallHit();

                    isCollided = true;
                    isInAir = false;
                    // The ball snaps to the first contact point and loses its velocity. An impulse
                    // along the contact normal then knocks it back, with a random strength between
                    // minMaxGKHitImpulse.x and .y.
                    transform.position = collision.contacts[0].point;
                    rBody.velocity = Vector3.zero;
                    rBody.AddForce(collision.contacts[0].normal * Utility.Instance.GetRandomNumberWithSystemRandom(minMaxGKHitImpulse.x, minMaxGKHitImpulse.y), ForceMode.Impulse);
                    Destroy(gameObject, 3.0f);
                }
                break;
            case Constants.TAG_OBSTACLE:
                if (!isCollided) {

                    EventManager.RaiseOnBallHit();
                    rBody.velocity = Vector3.zero;
                    collision.gameObject.GetComponent<Obstacle>().StartHitAnimation();
                    SoundManager.Instance.PlayRandomObstacleHitSound();
                    Vibration.Vibrate(500);

                    isCollided = true;
                    isInAir = false;

                    Destroy(gameObject, 3.0f);
                }
                break;
        }
    }

    /// <summary>
    /// The physics-driven shot's flight, until it collides: each step adds the wind as an acceleration, as the
    /// shooter's and the goalkeeper's predictions assume, and the Magnus force towards the circle's centre in the
    /// horizontal plane, until the ball, seen from where it was shot, has turned maxAngle away from intededPos. The
    /// curve-driven shot carries its own wind offset.
    /// </summary>
    void FixedUpdate() {
        if (!isInAir || isCollided || myPathBezierCurve != null) {
            return;
        }
        // Masking y to zero makes both the angle test and the Magnus direction work in the XZ
        // plane.
        Vector3 horizontal = new Vector3(1, 0, 1);
        rBody.AddForce(windDirection * windAmount, ForceMode.Acceleration);
        // Example: if intended and final positions lie 10° apart, the side push stops once the
        // ball's bearing from its start has turned 10°.
        if (Vector3.Angle(Vector3.Scale(transform.position - shotInfo.footballPos, horizontal), Vector3.Scale(shotInfo.intededPos - shotInfo.footballPos, horizontal)) < maxAngle) {
            rBody.AddForce(Vector3.Scale(shotInfo.magnusForceRadiousPoint - transform.position, horizontal).normalized * GetMagnusForce(), ForceMode.Force);
        }
    }

    void OnEnable() {
        EventManager.onGameEnd += DestroyBall;
        EventManager.onFireModeOff += OnModeOff;
    }

    void OnDisable() {
        EventManager.onGameEnd -= DestroyBall;
        EventManager.onFireModeOff -= OnModeOff;
    }

    public void EnableFireballEffect() {
        SoundManager.Instance.PlayFireSFXLoop();
        fireballEffect.SetActive(true);
    }

    public void Init(ShotConfig shotConfig) {
        this.shotConfig = shotConfig;
        transform.position = shotConfig.ballPosition;
        transform.LookAt(GoalPostRef.Instance.transformGoalPostMiddle.position);
    }

    /// <summary>
    /// Init must run first so shotConfig is set. shotInfo must be stored before SetMagnusEffect,
    /// which reads it. VelocityChange adds direction × velocity at once, whatever the mass.
    /// </summary>
    public void OnShoot(FootballShotInfo shotInfo) {
        OnShoot();
        iterationsOfShot = 0;
        this.shotInfo = shotInfo;
        SetMagnusEffect();
        rBody.isKinematic = false;
        rBody.AddForce(shotInfo.direction * shotConfig.velocity, ForceMode.VelocityChange);
        goDetectBall.SetActive(false);
        windDirection = shotInfo.windDirection;
        windAmount = WindManager.Instance.wind;
        isInAir = true;
    }

    /// <summary>
    /// Curve shot: with myPathBezierCurve set, FixedUpdate returns early and the coroutine alone
    /// moves the ball.
    /// </summary>
    public void OnShoot(BezierCurve curveOfBall, float timeToCompleteShot) {
        OnShoot();
        isCollided = false;
        myPathBezierCurve = curveOfBall;
        timeToCompleteCurve = timeToCompleteShot;
        goDetectBall.SetActive(false);
        rBody.isKinematic = false;
        isInAir = true;
        windDirection = FootballShooter.Instance.GetWindDirection();
        windAmount = WindManager.Instance.wind;
        StartCoroutine(FlightPathOfFootball());
    }

    /// <summary>
    /// Runs on game end: stops the fire effect and sound, shows smoke, then removes the ball.
    /// </summary>
    public void DestroyBall() {
        OnModeOff();
        Destroy(this.gameObject);
    }

    void OnPointRingTrigger() {
        psTrail.startColor = pointRingHitColor;
    }

    void OnShoot() {
        SoundManager.Instance.StartFadeOut();
    }

    void OnModeOff() {
        SoundManager.Instance.StartFadeOut();
        fireballEffect.SetActive(false);
        smokeEffect.SetActive(true);
    }

    /// <summary>
    /// Walks back against the velocity in 0.2 steps, at most 10 (2 units), until z reaches the goal
    /// plane. Example: moving along +z at z 10.5 with the goal at 10 gives 10.3, 10.1, 9.9, then z
    /// is set to 10. If the plane is not reached, the current position is used.
    /// </summary>
    Vector3 GetGoalPosition() {
        Vector3 goalPoint = transform.position;
        Vector3 direction = (rBody.velocity * -1).normalized;
        float goalZ = GoalPostRef.Instance.transformGoalPostMiddle.position.z;
        int steps = 0;

        while (goalPoint.z > goalZ && steps < 10) {
            goalPoint += (direction * 0.2f);
            steps++;
        }
        if (goalPoint.z > goalZ) {
            goalPoint = transform.position;
        }
        goalPoint.z = goalZ;

        return goalPoint;
    }

    private void EmitGoalParticle(Vector3 pos) {
        // The effect is shifted 0.1 toward -z from the goal plane.
        pos.z -= 0.1f;

        FXManager.Instance.ShowHitEffect(pos, Quaternion.identity);
        FXManager.Instance.ShowGoalpostFX(pos);
    }

    void SetMagnusEffect() {
        // The angle is between full 3D directions, while FixedUpdate compares it with an angle in
        // the horizontal plane.
        maxAngle = Vector3.Angle((shotInfo.intededPos - shotInfo.footballPos).normalized, (shotInfo.finalPos - shotInfo.footballPos).normalized);
    }

    float GetMagnusForce() {
        return shotInfo.magnusForceMagnitude;
    }

    IEnumerator FakeNetCollision() {
        yield return null;
    }

    IEnumerator FlightPathOfFootball() {
        Vector3 velocity = Vector3.zero;
        // t grows by 1/timeToCompleteCurve per second, so a 2-second shot advances t by 0.5 each
        // second.
        float rate = 1.0f / timeToCompleteCurve;
        float t = 0;


        // A random spin axis; the mesh turns 20 degrees per frame around it, so the spin rate
        // depends on frame rate.
        Vector3 rotationDirection = Random.onUnitSphere;
        float rotationValue = 20f;

        // On the last pass t can exceed 1; GetPoint clamps it to the end point.
        while (t <= 1f && !isCollided) {
            float deltaT = Time.deltaTime;
            t += rate * deltaT;

            Vector3 oldPos = this.gameObject.transform.position;
            
            // The wind offset grows linearly from zero at t = 0 to 0.3 × windAmount along
            // windDirection at t = 1.
            Vector3 newPos = myPathBezierCurve.GetPoint(t)
                                     + (0.3f * windDirection * Mathf.Lerp(0, windAmount, t));
            
            // The velocity is set so the body reaches newPos by the next frame, e.g. 0.1 units in
            // 0.02 s gives 5 units/s. Collisions still act on the body.
            velocity = (newPos - oldPos) / deltaT;
            meshTransform.Rotate(rotationDirection * rotationValue);

            // Skips the assignment when x is infinite, as a zero deltaT would produce.
            if (!float.IsInfinity(velocity.x) && !float.IsNegativeInfinity(velocity.x)) {
                rBody.velocity = velocity;
            }

            yield return 0;
        }

        // Tangent near the curve's end, drawn as a 5-unit blue debug ray that lasts 5 seconds.
        Vector3 direction = (myPathBezierCurve.bezierCurvePoints[2] - myPathBezierCurve.GetPoint(0.99f)).normalized;


        Debug.DrawRay(myPathBezierCurve.bezierCurvePoints[2], direction * 5, Color.blue, 5f);
        // Keeps the last frame's velocity, so the ball carries on after the curve. After a hit the
        // collision's velocity stays.
        if (!isCollided) {
            rBody.velocity = velocity;
        }
    }
}
