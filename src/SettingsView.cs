/*
 * Runs a paged settings screen and forwards setting values into gameplay objects. Pages are kept
 * in settingPages and selected by currentSettingPageIndex; each page turn hides the current page,
 * moves the index within the list's bounds and shows the new page. The OnValueChange_ methods take
 * one float, the shape ElementSetting's FloatCallEvent sends. They write it straight into a
 * FootballShooter field or one component of a range, add or remove a target type in
 * TargetGenerator's list, or switch WindManager's wind on or off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A settings page, shown and hidden by activating or deactivating its own GameObject.
/// </summary>
public class SettingPage : MonoBehaviour
{
    public void ShowPage()
    {
        gameObject.SetActive(true);
    }

    public void HidePage()
    {
        gameObject.SetActive(false);
    }
}

public class SettingsView : MonoBehaviour
{
    #region Variables

    public FootballShooter footballShooterRef;
    [Header("Settings Pages")] public List<SettingPage> settingPages;
    /// <summary>
    /// Overwritten from settingPages on every show, so it always matches the index.
    /// </summary>
    public SettingPage currentSettingPage;
    /// <summary>
    /// Starts at 0 and survives disable, so reopening the view returns to the last page viewed.
    /// </summary>
    private int currentSettingPageIndex;
    #endregion

    #region Methods

    private void OnEnable()
    {
        ShowCurrentSettingPage();
    }

    public void ShowCurrentSettingPage()
    {
        // Needs at least one page; with an empty list this indexer throws.
        currentSettingPage = settingPages[currentSettingPageIndex];
        currentSettingPage.ShowPage();
    }

    public void HideCurrentSettingPage()
    {
        currentSettingPage.HidePage();
    }

    public void ShowNextPage()
    {
        HideCurrentSettingPage();
        // Clamped at the last page. With 3 pages at index 2, the index stays 2 and the same page
        // is hidden and shown again.
        if (currentSettingPageIndex + 1 < settingPages.Count)
        {
            currentSettingPageIndex++;
        }

        ShowCurrentSettingPage();
    }

    public void ShowPreviousPage()
    {
        HideCurrentSettingPage();
        // Clamped at the first page in the same way, so index 0 stays 0.
        if (currentSettingPageIndex - 1 >= 0)
        {
            currentSettingPageIndex--;
        }

        ShowCurrentSettingPage();
    }

    public void OnValueChange_TouchTimeRangeX(float value)
    {
        // Each range is fed by two separate callbacks, x from this one and y from its partner
        // below.
        footballShooterRef.touchTimeRange.x = value;
    }

    public void OnValueChange_TouchTimeRangeY(float value)
    {
        footballShooterRef.touchTimeRange.y = value;
    }

    public void OnValueChange_TouchInputSpinMagnitudeRangeX(float value)
    {
        footballShooterRef.touchInputSpinMagnitudeRange.x = value;
    }

    public void OnValueChange_TouchInputSpinMagnitudeRangeY(float value)
    {
        footballShooterRef.touchInputSpinMagnitudeRange.y = value;
    }

    public void OnValueChange_TouchInputDistanceRangeX(float value)
    {
        footballShooterRef.touchInputDistanceRange.x = value;
    }

    public void OnValueChange_TouchInputDistanceRangeY(float value)
    {
        footballShooterRef.touchInputDistanceRange.y = value;
    }

    public void OnValueChange_HeightRangeForElevationX(float value)
    {
        footballShooterRef.heightRangeForElevation.x = value;
    }

    public void OnValueChange_HeightRangeForElevationY(float value)
    {
        footballShooterRef.heightRangeForElevation.y = value;
    }

    public void OnValueChange_TouchInputTimeController(float value)
    {
        // Scalar values are copied onto the shooter unchanged; their limits come only from the
        // sending slider's min and max.
        footballShooterRef.touchInputTimeController = value;
    }

    public void OnValueChange_TouchInputSuppressor(float value)
    {
        footballShooterRef.touchInputSuppressor = value;
    }

    public void OnValueChange_TouchDistanceController(float value)
    {
        footballShooterRef.touchDistanceController = value;
    }

    public void OnValueChange_TouchDistanceElevationController(float value)
    {
        footballShooterRef.touchDistanceElevationController = value;
    }

    public void OnValueChange_MinDistance(float value)
    {
        footballShooterRef.minDistance = value;
    }

    public void OnValueChange_MaxDistance(float value)
    {
        footballShooterRef.maxDistance = value;
    }

    public void OnValueChange_MinTime(float value)
    {
        footballShooterRef.minTime = value;
    }

    public void OnValueChange_MaxTime(float value)
    {
        footballShooterRef.maxTime = value;
    }

    public void OnValueChange_SwipeDetectionTime(float value)
    {
        footballShooterRef.swipeDetectionTime = value;
    }

    public void OnValueChange_PosMultiplier(float value)
    {
        footballShooterRef.posMultiplier = value;
    }

    public void OnValueChange_SpinOfBallRangeX(float value)
    {
        footballShooterRef.spinOfBallRange.x = value;
    }

    public void OnValueChange_SpinOfBallRangeY(float value)
    {
        footballShooterRef.spinOfBallRange.y = value;
    }

    public void OnValueChange_LiftCoefficient(float value)
    {
        footballShooterRef.liftCoefficient = value;
    }

    public void OnValueChange_DensityOfAir(float value)
    {
        footballShooterRef.densityOfAir = value;
    }

    public void OnValueChange_RadiousOfBall(float value)
    {
        footballShooterRef.radiousOfBall = value;
    }

    public void OnValueChange_MassOfBall(float value)
    {
        footballShooterRef.massOfBall = value;
    }

    public void OnValueChange_StationaryTarget(float value)
    {
        // The value > 0.5 test reads the 1 or 0 sent by a toggle. The Contains checks keep each
        // target type in the list at most once and skip removing a type that is absent.
        if (value > 0.5)
        {
            if (!TargetGenerator.instance.possibleTargetGeneration.Contains(TargetType.STATIONARY))
            {
                TargetGenerator.instance.possibleTargetGeneration.Add(TargetType.STATIONARY);
            }
        }
        else
        {
            if (TargetGenerator.instance.possibleTargetGeneration.Contains(TargetType.STATIONARY))
            {
                TargetGenerator.instance.possibleTargetGeneration.Remove(TargetType.STATIONARY);
            }
        }
    }

    public void OnValueChange_MovingTarget(float value)
    {
        if (value > 0.5)
        {
            if (!TargetGenerator.instance.possibleTargetGeneration.Contains(TargetType.MOVING))
            {
                TargetGenerator.instance.possibleTargetGeneration.Add(TargetType.MOVING);
            }
        }
        else
        {
            if (TargetGenerator.instance.possibleTargetGeneration.Contains(TargetType.MOVING))
            {
                TargetGenerator.instance.possibleTargetGeneration.Remove(TargetType.MOVING);
            }
        }
    }

    public void OnValueChange_CornerTarget(float value)
    {
        if (value > 0.5)
        {
            if (!TargetGenerator.instance.possibleTargetGeneration.Contains(TargetType.CORNER))
            {
                TargetGenerator.instance.possibleTargetGeneration.Add(TargetType.CORNER);
            }
        }
        else
        {
            if (TargetGenerator.instance.possibleTargetGeneration.Contains(TargetType.CORNER))
            {
                TargetGenerator.instance.possibleTargetGeneration.Remove(TargetType.CORNER);
            }
        }
    }

    public void OnValueChange_Obstacle(float value)
    {
    }

    public void OnValueChange_Wind(float value)
    {
        // Only switches wind use; the wind's strength stays with WindManager.
        if (value > 0.5f)
        {
            WindManager.Instance.isUseWind = true;
        }
        else
        {
            WindManager.Instance.isUseWind = false;
        }
    }

    #endregion
}
