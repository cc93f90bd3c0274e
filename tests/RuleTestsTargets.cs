/*
 * Places targets through TargetGenerator and probes them with points on the goal line (z = 0). One
 * group of tests checks zone scoring through IsTargetHit, GetScore and GetTargetHitRegion. Another
 * steps the engine frame by frame to follow a moving target's path, and others test the corner
 * triangle and the mission mode's circular target. The last test runs 60 rounds of removals and
 * fresh starts, and after each round checks every target's extent against the goal's width and
 * height and against its neighbours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The targets' zones and motion, the circular target, and where GenerateTargets places targets in the goal.
/// </summary>
public class RuleTestsTargets : RuleTests
{
    /// <summary>
    /// The goal spans x from -3.66 to 3.66 and y from 0 to 2.44. Margin absorbs float rounding in
    /// the bound checks.
    /// </summary>
    const float GoalHalfWidth = 3.66f, GoalHeight = 2.44f, Margin = 1e-4f;

    /// <summary>A point the given share of the outer radius right of the centre of a drawn, scaled target.</summary>
    [Theory]
    [InlineData(0.3f, "100", ShotHitType.PERFECT_HIT)]
    [InlineData(0.6f, "60", ShotHitType.MIDDLE_PART_HIT)]
    [InlineData(0.95f, "40", ShotHitType.OUTER_PART_HIT)]
    [InlineData(1.05f, "", ShotHitType.NONE)]
    public void StationaryTargetScoresTheZoneThePointFallsIn(float shareOfRadius, string text, ShotHitType zone)
    {
        // With corner and moving targets off, only stationary targets remain, which is what makes
        // the cast on the next line hold.
        StartMatch("Corner_Target=0", "Moving_Target=0");
        StationaryTarget target = (StationaryTarget)TargetGenerator.instance.generatedTargets[0];
        // This guarantees the case covers a scaled target, so outerRadius is tested at its drawn
        // size.
        Assert.NotEqual(1f, target.localScaleMultiplier);
        // The point sits share × outerRadius right of the centre; for example, a share of 0.6
        // falls in the middle ring and scores "60".
        Vector3 point = target.GetTargetPos() + Vector3.right * target.outerRadius * shareOfRadius;

        Assert.Equal(zone != ShotHitType.NONE, target.IsTargetHit(point));
        Assert.Equal(text, target.GetScore(point));
        // The region is read after the scoring calls and must equal the zone's enum value.
        Assert.Equal((int)zone, target.GetTargetHitRegion());
    }

    [Fact]
    public void MovingTargetGoesOutInHalfACycleAndBackInTheOtherHalf()
    {
        StartMatch("Stationary_Target=0", "Corner_Target=0");
        // Resetting and regenerating gives a fresh moving target that starts at its initial
        // position.
        TargetGenerator.instance.ResetTargetGenerator();
        TargetGenerator.instance.GenerateTargets();
        MovingTarget target = (MovingTarget)TargetGenerator.instance.generatedTargets[0];
        Vector3 start = target.motionInitialPosition, end = target.motionFinalPosition;
        float cycle = target.timeToCompleteOneCycle;
        Assert.Equal(start, target.GetTargetPos());
        // The target covers the distance out and back each cycle, so its speed is
        // 2·distance/cycle, and the tolerance is what it travels in 0.03 s. For example, a
        // distance of 3 over a cycle of 4 gives a speed of 1.5 and a tolerance of 0.045.
        float tolerance = 0.03f * 2f * Vector3.Distance(start, end) / cycle;

        // Frames count across the checkpoints, so each loop carries on from where the last one
        // stopped.
        int frames = 0;
        foreach (float share in new[] { 0.25f, 0.5f, 1f })
        {
            // With a cycle of 4 and a deltaTime of 0.02, the checkpoints fall at frames 50, 100
            // and 200.
            for (; frames < System.Math.Round(share * cycle / Time.deltaTime); frames++)
                EngineHost.Step();
            // A quarter cycle is the midpoint, half is the far end, and a full cycle is back at
            // the start.
            Vector3 expected = share == 0.5f ? end : share == 0.25f ? (start + end) / 2f : start;
            Assert.True(Vector3.Distance(expected, target.GetTargetPos()) <= tolerance, share + " of a cycle: " + target.GetTargetPos());
        }
    }

    /// <summary>A corner target of leg 1 in the top left (0) or top right (1) corner of the goal.</summary>
    [Theory]
    [InlineData(0, -3.4f, 2.2f, "50")]
    [InlineData(0, -3.0f, 1.9f, "")]
    [InlineData(1, 3.4f, 2.2f, "50")]
    [InlineData(1, 3.7f, 2.2f, "")]
    public void CornerTargetIsTheTriangleInItsCorner(int corner, float x, float y, string text)
    {
        TargetGenerator.instance.GenerateCornerTarget(corner, 1f);
        BaseTarget target = TargetGenerator.instance.generatedTarget;

        // The hits lie a short way in from the corner post, with (-3.4, 2.2) just 0.26 + 0.24 in.
        // The misses lie outside: (-3.0, 1.9) is 0.66 + 0.54 = 1.2 in, beyond legs of 1, and x =
        // 3.7 is past the post at 3.66.
        Assert.Equal(text != "", target.IsTargetHit(new Vector3(x, y, 0f)));
        Assert.Equal(text, target.GetScore(new Vector3(x, y, 0f)));
    }

    /// <summary>Rings of radius 0.2, 0.4 and 0.6 worth 100, 60 and 40.</summary>
    [Theory]
    [InlineData(0.1f, 100, "inner")]
    [InlineData(0.3f, 60, "middle")]
    [InlineData(0.5f, 40, "outer")]
    [InlineData(0.7f, 0, null)]
    public void CircularTargetGivesTheRingsPointsAndRaisesItsEvent(float offset, int points, string ring)
    {
        CircularTarget target = GameManager.Instance.missionMode.circularTarget;
        // The position is random, so the probes are offsets from wherever the centre lands.
        target.SetTargetRandomPosition();
        List<string> raised = new List<string>();
        target.onInnerHit += () => raised.Add("inner");
        target.onMiddleHit += () => raised.Add("middle");
        target.onOuterHit += () => raised.Add("outer");

        // The offset is straight up, so 0.3 lies between radii 0.2 and 0.4 and scores the middle
        // ring's 60.
        Assert.Equal(points, target.GetScore(target.transform.position + Vector3.up * offset));
        Assert.Equal(ring == null ? new string[0] : new[] { ring }, raised);
        // A hit dims the sprite to hitAlpha, while a miss leaves it fully opaque.
        Assert.Equal(ring == null ? 1f : target.hitAlpha, target.srTarget.color.a);
        target.ResetTargetAlpha();
        Assert.Equal(1f, target.srTarget.color.a);
    }

    [Fact]
    public void CircularTargetStaysWholeInsideTheGoal()
    {
        CircularTarget target = GameManager.Instance.missionMode.circularTarget;
        for (int i = 0; i < 50; i++)
        {
            target.SetTargetRandomPosition();
            Vector3 centre = target.transform.position;
            // The centre must keep outerRadius from every edge; with a radius of 0.6, x stays in
            // -3.06..3.06 and y in 0.6..1.84.
            Assert.InRange(centre.x, -GoalHalfWidth + target.outerRadius, GoalHalfWidth - target.outerRadius);
            Assert.InRange(centre.y, target.outerRadius, GoalHeight - target.outerRadius);
        }
    }

    /// <summary>Rounds of hits (one target removed) and fresh starts, each followed by GenerateTargets.</summary>
    [Fact]
    public void GeneratedTargetsStayInTheGoalApartInRegionOrderWithCornersAtTheEnds()
    {
        StartMatch();
        TargetGenerator generator = TargetGenerator.instance;
        int regions = generator.numberOfTargetsToBeGeneratedAtOnce;
        HashSet<TargetType> seen = new HashSet<TargetType>();
        for (int round = 0; round < 60; round++)
        {
            // Every fifth round starts fresh; the other rounds remove the target at index round %
            // count, as a hit would.
            if (round % 5 == 0)
                generator.ResetTargetGenerator();
            else
                generator.OnTargetHit(generator.generatedTargets[round % generator.generatedTargets.Count]);
            generator.GenerateTargets();

            // Sorting by region index lets neighbouring targets be compared from left to right.
            List<BaseTarget> targets = generator.generatedTargets.OrderBy(target => generator.targetRegions.IndexOf(target.myRegion)).ToList();
            Assert.InRange(targets.Count, 1, regions);
            for (int i = 0; i < targets.Count; i++)
            {
                BaseTarget target = targets[i];
                int region = generator.targetRegions.IndexOf(target.myRegion);
                seen.Add(target.targetType);
                Assert.InRange(region, 0, regions - 1);
                Assert.True(target.GetLeftMostLimit().x >= -GoalHalfWidth - Margin && target.GetRightMostLimit().x <= GoalHalfWidth + Margin);
                if (i > 0)
                    Assert.True(targets[i - 1].GetRightMostLimit().x <= target.GetLeftMostLimit().x + Margin);
                if (target is CornerTarget corner)
                {
                    // Corner targets may appear only in the first or last region, flush with that
                    // side's post.
                    Assert.True(region == 0 || region == regions - 1);
                    Assert.Equal(region == 0 ? -GoalHalfWidth : GoalHalfWidth, corner.initialTargetPosition.x);
                }
                else
                {
                    StationaryTarget disc = (StationaryTarget)target;
                    // A stationary disc has one height; a moving disc must fit at both ends of its
                    // vertical travel.
                    float low = disc.initialTargetPosition.y, high = low;
                    if (target is MovingTarget moving)
                    {
                        low = Mathf.Min(moving.motionInitialPosition.y, moving.motionFinalPosition.y);
                        high = Mathf.Max(moving.motionInitialPosition.y, moving.motionFinalPosition.y);
                    }
                    Assert.True(low - disc.outerRadius >= -Margin && high + disc.outerRadius <= GoalHeight + Margin);
                }
            }
        }
        // Across the 60 rounds, all three target types must appear at least once.
        Assert.Equal(3, seen.Count);
    }
}
