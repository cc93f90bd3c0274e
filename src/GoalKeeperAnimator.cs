/*
 * Drives a goalkeeper's Animator to react to shots. SaveGoal finds the gkAnimConfigs rectangle
 * that contains the ball's crossing point and sets the "flagAnim" integer to that zone's trigger
 * value. When doMatching is on, it also rescales animator speed and calls MatchTarget so the
 * chosen body part reaches the point on time. When no zone matches or the save roll fails, a
 * random dive can be picked from the pool for the side of x = 0 where the point lies.
 * ResetGoalkeeper returns to idle and restores the start pose a frame later, and the prediction
 * methods place transformPrediction along a ballistic path shaped by gravity and wind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GoalKeeperAnimator : MonoBehaviour
{
    public Animator animator;
    public Vector3 startPos;
    public Vector3 startEulerRot;

    /// <summary>
    /// Order matters: GetAnimType returns the first zone that contains the point, and GetAnimConfig
    /// returns the first entry with a given anim.
    /// </summary>
    public GKAnimConfig[] gkAnimConfigs;
    /// <summary>
    /// Random pool used for points with x &gt; 0.
    /// </summary>
    public GKAnim[] leftSideRandomAnim;
    /// <summary>
    /// Random pool used for points with x at or below 0.
    /// </summary>
    public GKAnim[] rightSideRandomAnim;

    [Header("Match Target")]
    public bool doMatching;
    [Header("IK")]
    public bool doIK;
    public Transform transformLeftFoot;
    public Transform transformRightFoot;
    [Header("Test Case")]
    public GKAnim testAnim;
    [Header("Prediction")]
    public Transform transformPrediction;
    public Vector2 minMaxRangeZ;
    public bool showGK = true;
    [Header("Saving")]
    public int probabilityForSave = 100;
    [Header("Random")]
    public bool playRandomIfNotFound = true;
    public int probabilityForRandom = 100;
    public Vector3 matchPosWeight = Vector3.one;

    #region Main Stuff

    /// <summary>
    /// Caches the humanoid foot bones that OnAnimatorIK raises; OnEnable, and so ResetGoalkeeper,
    /// has already run before this.
    /// </summary>
    void Start()
    {
        transformLeftFoot = animator.GetBoneTransform(HumanBodyBones.LeftFoot);
        transformRightFoot = animator.GetBoneTransform(HumanBodyBones.RightFoot);
    }

    void OnEnable()
    {
        ResetGoalkeeper();
    }

    void Update()
    {
        // R resets the keeper; A plays testAnim's trigger value, and GetAnimConfig throws if
        // testAnim has no entry in gkAnimConfigs.
        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetGoalkeeper();
        }
        if (Input.GetKeyDown(KeyCode.A) && testAnim != GKAnim.NONE)
        {
            animator.SetInteger("flagAnim", GetAnimConfig(testAnim).animTriggerValue);
        }
    }

    void OnAnimatorIK(int layerIndex)
    {
        if (!doIK) { return; }

        // foot plant
        AnimatorStateInfo currentBaseState = animator.GetCurrentAnimatorStateInfo(0); // set the current State

        // Only in these two states is a foot below 0.225 units lifted to exactly 0.225 by
        // full-weight IK, keeping its x and z; feet already higher follow the animation.
        if (currentBaseState.IsName("Too Near Left Up") || currentBaseState.IsName("Too Near Right Up"))
        {
            Debug.Log("O yea");
            if (transformLeftFoot.position.y < 0.225f)
            {
                Vector3 tempLeftFootPosition = transformLeftFoot.position;
                tempLeftFootPosition.y = 0.225f;
                
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
                animator.SetIKPosition(AvatarIKGoal.LeftFoot, tempLeftFootPosition);

            }

            if (transformRightFoot.position.y < 0.225f)
            {
                Vector3 tempRightFootPosition = transformRightFoot.position;
                tempRightFootPosition.y = 0.225f;

                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
                animator.SetIKPosition(AvatarIKGoal.RightFoot, tempRightFootPosition);
            }
        }

    }

    #endregion

    #region Visual

    public void ShowGK() { gameObject.SetActive(showGK); }

    #endregion

    #region Predict

    public void DoSimplePrediction(Vector3 d0, Vector3 u, float t, Vector3 windDirection)
    {

        // Acceleration is gravity plus windDirection scaled by the wind. The position is d0 + u·t + a·t²/2.
        var a = Physics.gravity + windDirection * WindManager.Instance.wind;

        Vector3 final = d0 + u * t + a * t * t * 0.5f;
        transformPrediction.position = final;
        print("Done Pridiction");
    }

    /// <summary>
    /// Searches for a flight time whose predicted z lies within minMaxRangeZ, moving
    /// transformPrediction on every attempt. Past the upper bound it retries with t 0.02 shorter,
    /// and below the lower bound 0.02 longer; starting at t = 1.0 beyond the range, it tries 0.98,
    /// 0.96 and so on. After 101 calls it stops, leaving the marker at the last out-of-range point.
    /// </summary>
    public void DoPrediction(Vector3 d0, Vector3 u, float t, Vector3 windDirection, int callCount = 0)
    {
        if (callCount > 100) { Debug.Log("callCount"); return; }

        var a = Physics.gravity + windDirection * WindManager.Instance.wind;

        Vector3 final = d0 + u * t + a * t * t * 0.5f;
        if (final.z > minMaxRangeZ.y)
        {
            transformPrediction.position = final;
            DoPrediction(d0, u, t - 0.02f, windDirection, callCount + 1);

        }
        else if (final.z < minMaxRangeZ.x)
        {
            transformPrediction.position = final;
            DoPrediction(d0, u, t + 0.02f, windDirection, callCount + 1);
        }
        else
        {
            print("Done Pridiction");
            transformPrediction.position = final;
        }

    }

    #endregion

    #region Goalkeeper

    /// <summary>
    /// time is ball traj time to intercept at x=0 plane
    /// </summary>
    public void SaveGoal(Vector3 goalPosition, float time)
    {
        // Moves the point into the keeper's starting plane so the MatchTarget goal lies where the
        // keeper stands; the zone test reads only x and y.
        goalPosition.z = startPos.z;

        var animType = GetAnimType(goalPosition);

        if (animType != GKAnim.NONE)
        {
            // A draw below probabilityForSave plays the zone's dive with target matching;
            // otherwise PlayRandomAnimation runs, which may still play nothing.
            if (Utility.Instance.GetRandomNumberWithSystemRandom(0, 100) < probabilityForSave)
            {

                var gkAnimConfig = GetAnimConfig(animType);
                animator.SetInteger("flagAnim", gkAnimConfig.animTriggerValue);
                
                StartCoroutine(MatchingTarget(goalPosition, gkAnimConfig, time));
            }
            else
            {
                PlayRandomAnimation(goalPosition,probabilityForRandom);
            }
            

        }
        else
        {
            if (playRandomIfNotFound)
            {
                PlayRandomAnimation(goalPosition, probabilityForRandom);
            }
        }
    }

    /// <summary>
    /// Plays nothing unless a second draw falls below probability. The chosen side array must be
    /// non-empty, and its picked anim needs an entry in gkAnimConfigs because GetAnimConfig uses
    /// First.
    /// </summary>
    private void PlayRandomAnimation(Vector3 goalPosition,int probability)
    {
        if (Utility.Instance.GetRandomNumberWithSystemRandom(0, 100) < probability)
        {
            GKAnim animType;
            if (goalPosition.x > 0)
            {
                animType = leftSideRandomAnim[Utility.Instance.GetRandomNumberWithSystemRandom
                    (0, leftSideRandomAnim.Length)];
            }
            else
            {
                animType = rightSideRandomAnim[Utility.Instance.
                    GetRandomNumberWithSystemRandom(0, rightSideRandomAnim.Length)];
            }

            var gkAnimConfig = GetAnimConfig(animType);
            animator.SetInteger("flagAnim", gkAnimConfig.animTriggerValue);
        }
        
    }

    /// <summary>
    /// Returns the anim of the first config whose rectangle strictly contains the point, or NONE
    /// when none does.
    /// </summary>
    private GKAnim GetAnimType(Vector3 goalPosition)
    {
        for(int i = 0; i<gkAnimConfigs.Length;i++)
        {
            if (gkAnimConfigs[i].IsContainPoint(goalPosition))
            {
                return gkAnimConfigs[i].anim;
            }
        }
        return GKAnim.NONE;
    }

    /// <summary>
    /// Speed returns to 1 because MatchingTarget may have changed it; flagAnim -1 plus playing idle
    /// from normalized time 0 cancel any dive in progress.
    /// </summary>
    public void ResetGoalkeeper()
    {
        animator.speed = 1;
        animator.SetInteger("flagAnim", -1);
        animator.Play("Goalkeeper Idle", 0, 0);
        StartCoroutine(WaitAndSetPosition());
    }

    #endregion

    #region Helper
    /// <summary>
    /// First throws InvalidOperationException when no config has this anim.
    /// </summary>
    private GKAnimConfig GetAnimConfig(GKAnim anim)
    {
        return gkAnimConfigs.First(x => x.anim == anim);
    }

    /// <summary>
    /// Waits one frame so the pose is restored after the animator has processed the Play call.
    /// </summary>
    IEnumerator WaitAndSetPosition()
    {
        yield return null;
        animator.transform.position = startPos;
        animator.transform.rotation = Quaternion.Euler(startEulerRot);
    }

    IEnumerator MatchingTarget(Vector3 targetPos, GKAnimConfig animConfig, float time)
    {
        if (!doMatching) { yield break; }
        // Scales playback so the clip reaches targetNT just as the ball arrives. For example,
        // clipLength 2 s, targetNT 0.5 and time 0.5 s give speed 0.5·2/0.5 = 2, so the 1 s of clip
        // before the target plays in 0.5 s. time must be positive.
        animator.speed = animConfig.targetNT * animConfig.clipLength / time;

        // MatchTarget works on the current state, so it waits until the animator has left idle and
        // finished its transition.
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("Goalkeeper Idle") || animator.IsInTransition(0))
        {
            yield return null;
        }
        Debug.Log("matching");

        // Only position is matched, weighted per axis by matchPosWeight with rotation weight 0,
        // over the clip window from startNT to targetNT.
        animator.MatchTarget(targetPos, Quaternion.identity, animConfig.avatarTarget,
            new MatchTargetWeightMask(matchPosWeight, 0), animConfig.startNT, animConfig.targetNT);
    }
    #endregion
}

/// <summary>
/// One dive: a goal-mouth rectangle given by bottom-left and top-right markers, the flagAnim value
/// that starts it, and the clip timing used for target matching.
/// </summary>
[System.Serializable]
public class GKAnimConfig
{
    public GKAnim anim;
    public int animTriggerValue;
    public Transform transformBL;
    public Transform transformTR;
    public AvatarTarget avatarTarget = AvatarTarget.LeftHand;

    /// <summary>
    /// clipLength is in seconds; startNT and targetNT are normalized clip times bounding the
    /// MatchTarget window.
    /// </summary>
    public float clipLength;
    public float startNT;
    public float targetNT;

    /// <summary>
    /// Uses strict comparisons, so a point on an edge is outside, and z is ignored. For example, BL
    /// (-1, 0) and TR (1, 2) contain (0.5, 1) but not (1, 1).
    /// </summary>
    public bool IsContainPoint(Vector3 point)
    {
        if (point.x > transformBL.position.x)
        {
            if (point.y > transformBL.position.y)
            {
                if (point.x < transformTR.position.x)
                {
                    if (point.y < transformTR.position.y)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
