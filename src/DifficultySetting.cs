/*
 * Holds a list of inspector-configured difficulty presets. Given an intensity number, it copies
 * the matching preset's target, obstacle and wind values into the TargetGenerator,
 * ObstacleGenerator and WindManager singletons. Those singletons must already exist when a preset
 * is applied.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DifficultySettingList
{
    public List<DifficultySetting> difficultySettings;

    public void SetThisDifficultyOfMatch(int difficulty)
    {
        // Find returns the first preset whose intensity equals the request, so with duplicate
        // intensities only the first applies. With no match nothing is changed and the generators
        // keep their previous values.
        DifficultySetting _difficulty = difficultySettings.Find(x => x.difficultyIntensity == difficulty);

        if (_difficulty != null)
        {
            _difficulty.ApplyThisDifficultySetting();
        }
    }
}

[System.Serializable]
public class DifficultySetting
{
    public int difficultyIntensity;

    [Header("Target Generation")]
    public List<TargetType> possibleTargetGeneration;

    [Header("Stationary Target Settings")]
    public Vector2 targetScaleRange_Stationary;

    [Header("Moving Target Settings")]
    public Vector2 targetScaleRange_Moving;
    public Vector2 lengthOfMotionRange_Moving;
    public Vector2 motionTimeRange_Moving;

    [Header("Corner Target Settings")]
    public Vector2 triangleLengthRange_Corner;

    [Space]
    [Header("Obstacle Generation")]
    public bool canGenerateObstacles;

    [Space]
    [Header("Wind Generation")]
    public bool canUseWind;
    public int minWindIntensity;
    public int maxWindIntensity;

    public void ApplyThisDifficultySetting()
    {
        TargetGenerator.instance.possibleTargetGeneration.Clear();

        // The generator gets its own copy, so later additions or removals on its list do not alter
        // this serialized preset. The Clear before it also empties the old list object for
        // anything else still holding it.
        TargetGenerator.instance.possibleTargetGeneration = new List<TargetType>(possibleTargetGeneration);

        TargetGenerator.instance.targetScaleRange_Stationary = targetScaleRange_Stationary;

        TargetGenerator.instance.targetScaleRange_Moving = targetScaleRange_Moving;
        TargetGenerator.instance.lengthOfMotionRange = lengthOfMotionRange_Moving;
        TargetGenerator.instance.motionTimeRange = motionTimeRange_Moving;

        TargetGenerator.instance.triangleLengthRange = triangleLengthRange_Corner;

        ObstacleGenerator.instance.canGenerateObstacles = canGenerateObstacles;

        WindManager.Instance.isUseWind = canUseWind;
        WindManager.Instance.minWind = minWindIntensity;
        WindManager.Instance.maxWind = maxWindIntensity;
    }
}
