/*
 * Places targets on the goal plane and scores shots against them. In region mode, GenerateTargets
 * picks how many slots to fill and recomputes the free slots' bounds. For each empty slot it
 * chooses a stationary, moving or corner target, positions it between its neighbours' extents, and
 * registers it in both generatedTargets and its TargetRegion. The Generate...Target methods
 * instead build a single target into generatedTarget, either randomly within the goal ranges or
 * from given values. GetScore asks the registered targets whether a shot landed, while
 * OnTargetHit, ResetTargetGenerator and the game-end handler remove them; every random draw goes
 * through GameManager.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
public class TargetGenerator : MonoBehaviour
{
    public static TargetGenerator instance;
    /// <summary>
    /// Looked up by type with Find, so each type that can be generated needs an entry here, or the
    /// .targetPrefab access on a null result throws.
    /// </summary>
    public List<TargetPrefab> targetPrefabs;
    /// <summary>
    /// Types the generator may choose; GenerateTargets filters this list per slot, while
    /// GenerateRandomTarget draws from it directly.
    /// </summary>
    public List<TargetType> possibleTargetGeneration;
    public List<MovementType> possibleMovementType;

    [Header("Target Generation Settings")]
    public Vector2 xRangeOfGoalPos;
    public Vector2 yRangeOfGoalPos;
    public float zPosOfGoal;
    public Vector2 targetScaleRange_Stationary;
    public Vector2 targetScaleRange_Moving;
    public Vector2 lengthOfMotionRange;
    public Vector2 motionTimeRange;
    public Vector2 triangleLengthRange;

    /// <summary>
    /// Corner anchor points. Region mode uses index 0 for the first slot and index 1 for any other
    /// slot, so it needs at least two entries.
    /// </summary>
    public List<Vector3> trianglePositions;
    /// <summary>
    /// Targets placed by GenerateTargets. GenerateRandomTarget and the public Generate methods do
    /// not add to this list; they set generatedTarget instead.
    /// </summary>
    public List<BaseTarget> generatedTargets = new List<BaseTarget>();
    /// <summary>
    /// Also the number of slots in use: regions 0..n-1 must exist, and corner targets are offered
    /// only for the first and last slot.
    /// </summary>
    public int numberOfTargetsToBeGeneratedAtOnce;
    public BaseTarget generatedTarget;
    
    /// <summary>
    /// This class only reads it, in RemoveHitTarget.
    /// </summary>
    public BaseTarget hitTarget;

    [Header("Target Region Manager")]
    public List<TargetRegion> targetRegions;

    [Header("Force Settings")]
    public float bullseyeForce;
    public float targetHitForce;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // Game end destroys the registered targets but leaves the regions enabled;
        // ResetTargetGenerator is the path that also disables regions.
        EventManager.onGameEnd += DestroyAllTargets;
    }

    private void OnDisable()
    {
        EventManager.onGameEnd -= DestroyAllTargets;
    }

    /// <summary>
    /// Starts from a random pick, then replaces it with the first target of highest priority
    /// (moving 2, stationary 1, corner 0). Because prio starts at -1, the first loop pass always
    /// replaces the pick, and ties keep the earlier target. For example, [corner, moving,
    /// stationary] returns the moving one.
    /// </summary>
    public BaseTarget GetPriorityTarget()
    {
        var target = generatedTargets[GameManager.Instance.GetSkillzRandomNumberBetween(0,generatedTargets.Count)];
        int prio = -1;
        foreach (var generatedTarget in generatedTargets)
        {
            if (GetPriority(generatedTarget.targetType) > prio)
            {
                target = generatedTarget;
                prio = GetPriority(generatedTarget.targetType);
            }
        }
        return target;
    }

    public int GetPriority(TargetType targetType)
    {
        switch (targetType)
        {
            case TargetType.MOVING:
                return 2;
            case TargetType.STATIONARY:
                return 1;
            case TargetType.CORNER:
                return 0;
        }
        // Any other type is ranked like a corner.
        return 0;
    }

    public void RemoveHitTarget()
    {
        if (hitTarget != null)
            OnTargetHit(hitTarget);
    }

    public void GenerateTargets()
    {
        // Bounds are recomputed before the count is drawn, so empty slots are sized around the
        // occupied ones.
        SetTemporaryLimitsForTargetRegions();
        int count = GameManager.Instance.GetSkillzRandomNumberBetween(1, numberOfTargetsToBeGeneratedAtOnce + 1);
        // If the drawn count is not above the number of targets already alive, nothing is
        // generated. For example, 2 targets alive and a draw of 2 leaves the goal unchanged.
        if (count <= generatedTargets.Count)
            return; // Return if targets already generated count matches
        // Only slots 0..count-1 are considered, and occupied ones are skipped, so a draw of 3 with
        // slot 1 filled fills slots 0 and 2.
        for (int i = 0; i < count; i++)
        {
            if (targetRegions[i].myTarget == null)
            {
                var generationList = GetPossibleTargetGenerationList(i);
                // Middle slots can never get a corner here, because
                // GetPossibleTargetGenerationList adds CORNER only for the first and last slot.
                var type = generationList[GameManager.Instance.GetSkillzRandomNumberBetween(0, generationList.Count)];
                if (type!=TargetType.CORNER)
                {
                    var newtarget = Instantiate(targetPrefabs.Find(x => x.targetType == type).targetPrefab,transform);
                    // Reparented under the region after instantiation, so deactivating the region
                    // also hides the target.
                    newtarget.transform.parent = targetRegions[i].transform;
                    newtarget.myRegion = targetRegions[i];
                    // Placement runs before the region records the target. It reads the
                    // neighbours' targets through their regions, and only afterwards does
                    // TargetRegion.SetTarget snap this region's limits to the new target's
                    // extents.
                    SetTarget(newtarget, i);
                    generatedTargets.Add(newtarget);
                    targetRegions[i].Enable();
                    targetRegions[i].SetTarget(newtarget);
                }
                else
                {
                    var newtarget = Instantiate(targetPrefabs.Find(x => x.targetType == type).targetPrefab, transform);
                    newtarget.transform.parent = targetRegions[i].transform;
                    newtarget.myRegion = targetRegions[i];
                    int cornerIndex = 0;
                    // Slot 0 uses corner anchor 0; the last slot, the only other one that can draw
                    // a corner, uses anchor 1.
                    if (i != 0)
                        cornerIndex = 1;
                    SetCornerTarget((CornerTarget)newtarget,cornerIndex);
                    targetRegions[i].SetTarget(newtarget);
                    generatedTargets.Add(newtarget);
                    targetRegions[i].Enable();
                }
                
            }
        }
    }

    public void GenerateRandomTarget()
    {
        var type = possibleTargetGeneration[GameManager.Instance.GetSkillzRandomNumberBetween(0, possibleTargetGeneration.Count)];
        GenerateTargetOfType(type);
    }

    /// <summary>
    /// The region is disabled before the object is destroyed, which also clears its myTarget so the
    /// next GenerateTargets treats the slot as empty.
    /// </summary>
    public void OnTargetHit(BaseTarget target)
    {
        generatedTargets.Remove(target);
        target.myRegion.Disable();
        Destroy(target.gameObject);
    }

    public void ResetTargetGenerator()
    {
        // Regions are disabled first so that every slot counts as empty on the next
        // GenerateTargets.
        foreach (var region in targetRegions)
        {
            region.Disable();
        }
        DestroyAllTargets();
    }

    /// <summary>
    /// The list is cleared at once even though Unity removes the objects at the end of the frame.
    /// </summary>
    public void DestroyAllTargets()
    {
        foreach (var generatedTarget in generatedTargets)
        {
            Destroy(generatedTarget.gameObject);
        }
        generatedTargets.Clear();
    }

    public string GetScore(Vector3 goalPosition)
    {
        // The first target that reports a hit returns its score, so list order decides the result
        // when a shot overlaps two targets.
        foreach (var generatedTarget in generatedTargets)
        {
            if (generatedTarget.IsTargetHit(goalPosition))
            {
                return generatedTarget.GetScore(goalPosition);
            }
        }
        // No target was hit, so the shot is reported to ScoreManager as a NONE hit, with CORNER
        // passed as the target type.
        return ScoreManager.Instance.OnShotHit(ShotHitType.NONE, TargetType.CORNER);
    }

    private List<TargetType> GetPossibleTargetGenerationList(int regionIndex)
    {
        // Built in a fixed order (stationary, moving, corner), and each type is added only if
        // possibleTargetGeneration contains it. The draw in GenerateTargets is therefore uniform
        // over the allowed kinds and not weighted by duplicate entries.
        List<TargetType> returnList = new List<TargetType>();

        if (possibleTargetGeneration.Contains(TargetType.STATIONARY))
        {
            returnList.Add(TargetType.STATIONARY);
        }

        if (possibleTargetGeneration.Contains(TargetType.MOVING))
        {
            returnList.Add(TargetType.MOVING);
        }

        if (possibleTargetGeneration.Contains(TargetType.CORNER))
        {
            // Corners are allowed only at the two ends: with 3 slots, indices 0 and 2 may get a
            // corner and index 1 may not.
            if (regionIndex == 0 || regionIndex == numberOfTargetsToBeGeneratedAtOnce - 1)
            {
                returnList.Add(TargetType.CORNER);
            }
        }

        return returnList;
    }

    private void SetTemporaryLimitsForTargetRegions()
    {
        // Slices the goal's x range into equal parts, one per slot, at height yRangeOfGoalPos.y /
        // 2. Boundary i lies at x.min + (x.max - x.min) * i / n; for example, range (-4, 4) with n
        // = 2 puts the boundary at 0, so slot 0 spans -4..0 and slot 1 spans 0..4. Occupied slots
        // keep the limits their target set, except that the outer left and right edges are always
        // reset.
        targetRegions[0].leftMostPos.transform.position = new Vector3(xRangeOfGoalPos.x,yRangeOfGoalPos.y/2,zPosOfGoal);
        for (int i = 1; i <= numberOfTargetsToBeGeneratedAtOnce-1; i++)
        {
            if (targetRegions[i-1].myTarget==null)
            {
                // The cast to float keeps i / n fractional; with integer division every inner
                // boundary would collapse onto the left edge.
                targetRegions[i - 1].rightMostPos.transform.position = new Vector3(xRangeOfGoalPos.x, yRangeOfGoalPos.y / 2, zPosOfGoal) + new Vector3((xRangeOfGoalPos.y - xRangeOfGoalPos.x) * ((float)i / numberOfTargetsToBeGeneratedAtOnce), 0, 0);
            }
            if (targetRegions[i].myTarget==null)
            {
                targetRegions[i].leftMostPos.transform.position = new Vector3(xRangeOfGoalPos.x, yRangeOfGoalPos.y / 2, zPosOfGoal) + new Vector3((xRangeOfGoalPos.y - xRangeOfGoalPos.x) * ((float)i / numberOfTargetsToBeGeneratedAtOnce), 0, 0);
            }
        }
        targetRegions[numberOfTargetsToBeGeneratedAtOnce - 1].rightMostPos.transform.position = new Vector3(xRangeOfGoalPos.y, yRangeOfGoalPos.y / 2, zPosOfGoal);
    }

    private float MathfLerpWithNegativeNumbers(float v1, float v2, float ratio)
    {
        if (v1 < 0)
        {
            var dist12 = v2 - v1;
            var newVal = Mathf.Lerp(0, dist12, ratio);
            return newVal + v1;
        }
        else
        {
            return Mathf.Lerp(v1, v2, ratio);
        }
    }

    private Vector3 GetLeftLimitPos(BaseTarget myTarget,int regionIndex)
    {
        // Returns the right edge of the target in the slot to the left, or Vector3.zero when there
        // is no such slot or it is empty. Callers treat zero as meaning no neighbour.
        if(regionIndex - 1 >= 0)
        {
            var target = targetRegions[regionIndex - 1].myTarget;
            if (target!=null)
            {
                    return target.GetRightMostLimit();
            }
        }
        return Vector3.zero;
    }

    private Vector3 GetRightLimitPos(BaseTarget myTarget, int regionIndex)
    {
        // Mirror of GetLeftLimitPos, using the slot to the right and its target's left edge.
        if (regionIndex + 1 < numberOfTargetsToBeGeneratedAtOnce)
        {
            var target = targetRegions[regionIndex + 1].myTarget;
            if (target!=null)
            {
                return target.GetLeftMostLimit();
            }
        }
        return Vector3.zero;
    }

    private void SetTarget(BaseTarget target, int regionIndex)
    {
        // Corner targets are not handled here; GenerateTargets places them with SetCornerTarget.
        switch (target.targetType)
        {
            case TargetType.STATIONARY:
                SetStationaryTarget((StationaryTarget)target, regionIndex);
                break;
            case TargetType.MOVING:
                SetMovingTarget((MovingTarget)target, regionIndex);
                break;
        }
    }

    private void SetStationaryTarget(StationaryTarget target, int regionIndex)
    {
        Vector3 leftLimit = GetLeftLimitPos(target,regionIndex);
        // With no neighbour target, this falls back to the slot's own bound from
        // SetTemporaryLimitsForTargetRegions.
        if (leftLimit == Vector3.zero)
            leftLimit = target.myRegion.leftMostPos.position;
        Vector3 rightLimit = GetRightLimitPos(target,regionIndex);
        if (rightLimit == Vector3.zero)
            rightLimit = target.myRegion.rightMostPos.position;
        target.localScaleMultiplier = GameManager.Instance.GetSkillzRandomNumberBetween(targetScaleRange_Stationary.x, targetScaleRange_Stationary.y);
        // The centre is drawn so the outer radius fits between the limits: limits -4 and 0 with
        // outerRadius 1 give x in -3..-1. The y value uses the full goal height, inset the same
        // way.
        target.initialTargetPosition = new Vector3(GameManager.Instance.GetSkillzRandomNumberBetween(leftLimit.x + target.outerRadius, rightLimit.x - target.outerRadius),
                                                   GameManager.Instance.GetSkillzRandomNumberBetween(yRangeOfGoalPos.x + target.outerRadius, yRangeOfGoalPos.y - target.outerRadius),
                                                   zPosOfGoal);

        target.Init();
    }

    private void SetMovingTarget(MovingTarget target, int regionIndex)
    {
        Vector3 leftLimit = GetLeftLimitPos(target,regionIndex);
        if (leftLimit == Vector3.zero)
            leftLimit = target.myRegion.leftMostPos.position;
        Vector3 rightLimit = GetRightLimitPos(target,regionIndex);
        if (rightLimit == Vector3.zero)
            rightLimit = target.myRegion.rightMostPos.position;
        // The movement type is drawn from the allowed list; only HORIZONTAL takes the horizontal
        // branch, and any other value moves vertically.
        var type = possibleMovementType[GameManager.Instance.GetSkillzRandomNumberBetween(0, possibleMovementType.Count)];
        target.movementType = type;
        if (type == MovementType.HORIZONTAL)
        {
            float leftLimitAdjusted = leftLimit.x + target.outerRadius;
            float rightLimitAdjusted = rightLimit.x - target.outerRadius;
            float verticalLimitsLowerValue = yRangeOfGoalPos.x + target.outerRadius;
            float verticalLimitsHigherValue = yRangeOfGoalPos.y - target.outerRadius;
            // The target travels the full free width. The start draw then collapses to one end: with
            // adjusted limits 0 and 4 moving right, the target starts at 0 and ends at 4; moving
            // left, it starts at 4 and ends at 0.
            float distance = Mathf.Abs(rightLimitAdjusted - leftLimitAdjusted);

            Vector3 dir = GetTargetDirection(MovementType.HORIZONTAL);
            if (dir == Vector3.right)
            {
                target.motionInitialPosition = new Vector3(
                    GameManager.Instance.GetSkillzRandomNumberBetween(
                        leftLimitAdjusted,
                        rightLimitAdjusted - distance),
                    GameManager.Instance.GetSkillzRandomNumberBetween(
                        verticalLimitsLowerValue,
                        verticalLimitsHigherValue),
                    zPosOfGoal);
            }
            else
            {
                target.motionInitialPosition = new Vector3(
                    GameManager.Instance.GetSkillzRandomNumberBetween(
                        leftLimitAdjusted + distance,
                        rightLimitAdjusted),
                    GameManager.Instance.GetSkillzRandomNumberBetween(
                        verticalLimitsLowerValue,
                        verticalLimitsHigherValue),
                    zPosOfGoal);
            }
            // Keeps the start within the goal's full x range inset by outerRadius, whatever the
            // slot limits were.
            if (target.motionInitialPosition.x < xRangeOfGoalPos.x + target.outerRadius)
            {
                target.motionInitialPosition.x = xRangeOfGoalPos.x + target.outerRadius;
            }
            else if (target.motionInitialPosition.x > xRangeOfGoalPos.y - target.outerRadius)
            {
                target.motionInitialPosition.x = xRangeOfGoalPos.y - target.outerRadius;
            }
            // The end point is the start moved across the whole free width, then clamped the same
            // way, so the path may be shortened but never leaves the goal.
            target.motionFinalPosition = target.motionInitialPosition +
                                         dir * distance;
            if (target.motionFinalPosition.x < xRangeOfGoalPos.x + target.outerRadius)
            {
                target.motionFinalPosition.x = xRangeOfGoalPos.x + target.outerRadius;
            }
            else if (target.motionFinalPosition.x > xRangeOfGoalPos.y - target.outerRadius)
            {
                target.motionFinalPosition.x = xRangeOfGoalPos.y - target.outerRadius;
            }
        }
        else
        {
            //Vertical
            float leftLimitAdjusted = leftLimit.x + target.outerRadius;
            float rightLimitAdjusted = rightLimit.x - target.outerRadius;
            float verticalLimitsLowerValue = yRangeOfGoalPos.x + target.outerRadius;
            float verticalLimitsHigherValue = yRangeOfGoalPos.y - target.outerRadius;
            float xPos = GameManager.Instance.GetSkillzRandomNumberBetween(leftLimitAdjusted, rightLimitAdjusted);
            // In vertical motion, x is drawn once and kept, and the target runs the full inset
            // goal height from bottom to top.
            target.motionInitialPosition = new Vector3(xPos, verticalLimitsLowerValue, zPosOfGoal);
            target.motionFinalPosition = new Vector3(
                                                xPos,
                                                verticalLimitsHigherValue,
                                                zPosOfGoal);
        }


        // Scale and cycle time are drawn for both movement kinds before Init.
        target.localScaleMultiplier = GameManager.Instance.GetSkillzRandomNumberBetween(targetScaleRange_Moving.x, targetScaleRange_Moving.y);
        target.timeToCompleteOneCycle = GameManager.Instance.GetSkillzRandomNumberBetween(motionTimeRange.x, motionTimeRange.y);

        target.Init();
    }

    private void SetCornerTarget(CornerTarget target, int cornerIndex)
    {
        // The triangle sits on a fixed anchor; only its size is random.
        target.initialTargetPosition = trianglePositions[cornerIndex];
        target.triangleLength = GameManager.Instance.GetSkillzRandomNumberBetween(triangleLengthRange.x, triangleLengthRange.y);

        target.Init();
    }

    private void GenerateTargetOfType(TargetType type)
    {
        switch (type)
        {
            case TargetType.STATIONARY:
                GenerateStationaryTarget();
                break;
            case TargetType.MOVING:
                GenerateMovingTarget();
                break;
            case TargetType.CORNER:
                GenerateCornerTarget();
                break;
        }
    }

    private void GenerateStationaryTarget()
    {
        // Free placement over the whole goal, ignoring regions; the result goes to generatedTarget
        // and is not added to generatedTargets.
        StationaryTarget target = (StationaryTarget)Instantiate(targetPrefabs.Find(x => x.targetType == TargetType.STATIONARY).targetPrefab,transform);
        target.localScaleMultiplier = GameManager.Instance.GetSkillzRandomNumberBetween(targetScaleRange_Stationary.x, targetScaleRange_Stationary.y);
        target.initialTargetPosition = new Vector3(GameManager.Instance.GetSkillzRandomNumberBetween(xRangeOfGoalPos.x + target.outerRadius, xRangeOfGoalPos.y - target.outerRadius),
                                                    GameManager.Instance.GetSkillzRandomNumberBetween(yRangeOfGoalPos.x + target.outerRadius, yRangeOfGoalPos.y- target.outerRadius),
                                                    zPosOfGoal);
        target.Init();
        generatedTarget = target;
    }

    public void GenerateStationaryTarget(Vector3 position)
    {
        StationaryTarget target = (StationaryTarget)Instantiate(targetPrefabs.Find(x => x.targetType == TargetType.STATIONARY).targetPrefab,transform);
        // The position is used as given, with no inset and no scale draw.
        target.initialTargetPosition = position;
        target.Init();
        generatedTarget = target;
    }

    private void GenerateMovingTarget()
    {
        MovingTarget target = (MovingTarget)Instantiate(targetPrefabs.Find(x => x.targetType == TargetType.MOVING).targetPrefab,transform);
        float lengthOfMotion = GameManager.Instance.GetSkillzRandomNumberBetween(lengthOfMotionRange.x, lengthOfMotionRange.y);
        // The x range is shrunk by lengthOfMotion on both sides so the path fits in either
        // direction. Goal x -5..5, outerRadius 1 and length 2 give a start in -2..2, and moving
        // right from 2 ends at 4, inside -4..4.
        target.motionInitialPosition = new Vector3(GameManager.Instance.GetSkillzRandomNumberBetween(xRangeOfGoalPos.x + target.outerRadius+lengthOfMotion, xRangeOfGoalPos.y - target.outerRadius- lengthOfMotion),
                                                   GameManager.Instance.GetSkillzRandomNumberBetween(yRangeOfGoalPos.x + target.outerRadius, yRangeOfGoalPos.y - target.outerRadius),
                                                   zPosOfGoal);
       
        target.motionFinalPosition = target.motionInitialPosition + GetTargetDirection(MovementType.HORIZONTAL)*lengthOfMotion;
        target.localScaleMultiplier = GameManager.Instance.GetSkillzRandomNumberBetween(targetScaleRange_Moving.x, targetScaleRange_Moving.y);
        target.timeToCompleteOneCycle = GameManager.Instance.GetSkillzRandomNumberBetween(motionTimeRange.x, motionTimeRange.y);
        target.Init();
        generatedTarget = target;
    }

    public void GenerateMovingTarget(Vector3 position, float lengthOfMotion, Vector3 direction, float timeToCompleteCycle)
    {
        // Uses the given values directly; no scale is drawn.
        MovingTarget target = (MovingTarget)Instantiate(targetPrefabs.Find(x => x.targetType == TargetType.MOVING).targetPrefab,transform);
        target.motionInitialPosition = position;
        target.motionFinalPosition = target.motionInitialPosition + direction * lengthOfMotion;
        target.timeToCompleteOneCycle = timeToCompleteCycle;
        target.Init();
        generatedTarget = target;
    }

    private Vector3 GetTargetDirection(MovementType movementType)
    {
        if (movementType== MovementType.HORIZONTAL)
        {
            // Draws a value in 0..1: below 0.5 picks right (or up), otherwise left (or down).
            float value = GameManager.Instance.GetSkillzRandomNumberBetween(0,1f);
            if (value < 0.5)
                return Vector3.right;
            else
                return Vector3.left;
        }
        else
        {
            float value = GameManager.Instance.GetSkillzRandomNumberBetween(0, 1f);
            if (value < 0.5)
                return Vector3.up;
            else
                return Vector3.down;
        }

    }

    private void GenerateCornerTarget()
    {
        CornerTarget target = (CornerTarget)Instantiate(targetPrefabs.Find(x => x.targetType == TargetType.CORNER).targetPrefab,transform);
        // Any anchor in trianglePositions may be chosen here, unlike region mode, which uses only
        // indices 0 and 1.
        int cornerIndex = GameManager.Instance.GetSkillzRandomNumberBetween(0, trianglePositions.Count);
        target.initialTargetPosition = trianglePositions[cornerIndex];
        target.triangleLength = GameManager.Instance.GetSkillzRandomNumberBetween(triangleLengthRange.x, triangleLengthRange.y);

        target.Init();
        generatedTarget = target;
    }

    public void GenerateCornerTarget(int cornerIndex, float length)
    {
        CornerTarget target = (CornerTarget)Instantiate(targetPrefabs.Find(x => x.targetType == TargetType.CORNER).targetPrefab, transform);
        // cornerIndex must be a valid index into trianglePositions.
        target.initialTargetPosition = trianglePositions[cornerIndex];
        target.triangleLength = length;

        target.Init();
        generatedTarget = target;
    }
}

[System.Serializable]
//Only for manual assignment, no need to refer to this class after TargetGenerator is filled with its data
public class TargetPrefab
{
    public TargetType targetType;
    public BaseTarget targetPrefab;
}
