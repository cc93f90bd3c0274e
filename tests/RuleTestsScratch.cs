using System;
using System.Collections;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RuleTestsScratch : GameTest
{
    readonly ITestOutputHelper o;
    public RuleTestsScratch(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        foreach (var l in Run("screen")) o.WriteLine(l);
        foreach (var l in Run("match", "wait 1", "screen")) o.WriteLine(l);
        foreach (var l in Run("click Play", "wait 1", "screen")) o.WriteLine(l);
        o.WriteLine("state " + GameManager.Instance.gameState + " targets " + TargetGenerator.instance.generatedTargets.Count);
        foreach (var l in Run("wait 4", "screen")) o.WriteLine(l);
        foreach (var t in TargetGenerator.instance.generatedTargets) o.WriteLine(t.targetType + " " + t.GetTargetPos());
        o.WriteLine("ball " + FootballShooter.Instance.currentFootball.transform.position);
        o.WriteLine("obst " + ObstacleGenerator.instance.IsObstacleGenerated() + " rings " + PointRingManager.Instance.generatedPointRings.Count);
    }
}
