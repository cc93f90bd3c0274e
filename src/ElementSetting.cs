/*
 * Binds a settings slider or toggle to a float callback. On each enable it copies minValueOfSlider
 * and maxValueOfSlider onto the slider and shows them as a range label. It then resets the slider
 * to its default, unless the user has already moved it, and mirrors slider.value into
 * currentValueOfSlider and its label. Slider moves go through OnValueChange, which refreshes that
 * mirror and forwards the value to actionToCall; the toggle path forwards 1 or 0 instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event raised with the new value when a setting changes
/// </summary>
[System.Serializable]
public class FloatCallEvent : UnityEngine.Events.UnityEvent<float>
{
}

public class ElementSetting : MonoBehaviour
{
    #region Variables

    [Header("References")] public Slider sliderOfSetting;

    public Text rangeText;
    public Text currentValueText;

    public Toggle toggle;

    [Header("Action to call On value change")] public FloatCallEvent actionToCall;

    [Header("Settings")] public float minValueOfSlider;

    public float maxValueOfSlider;
    public float defaultValueOfSlider;

    /// <summary>
    /// Copy of sliderOfSetting.value, refreshed on every enable and every slider change.
    /// </summary>
    public float currentValueOfSlider;

    /// <summary>
    /// Set by the first slider change and never cleared, so later re-enables keep the user's value
    /// instead of restoring defaultValueOfSlider.
    /// </summary>
    private bool isValueChanged;

    #endregion

    #region Methods

    private void OnEnable()
    {
        // Limits go on before the default is assigned because Unity's Slider clamps value to its
        // range; a default of 5 against an older max of 1 would land at 1.
        InitializeSetting();
        InitializeRange();
        SetDefaultValueOfSlider();
        UpdateCurrentValue();
        UpdateText();
    }

    public void OnValueChangeOfToggle()
    {
        if (toggle.isOn)
        {
            // On is sent as 1 and off as 0, so float handlers that test value > 0.5 can serve both
            // sliders and toggles.
            actionToCall.Invoke(1);
        }
        else
        {
            actionToCall.Invoke(0);
        }
    }

    public void OnValueChange()
    {
        UpdateCurrentValue();
        UpdateText();
        isValueChanged = true;
        if (actionToCall != null)
            actionToCall.Invoke(currentValueOfSlider);
    }

    private void SetDefaultValueOfSlider()
    {
        if (sliderOfSetting != null && !isValueChanged)
        {
            sliderOfSetting.value = defaultValueOfSlider;
        }
    }

    private void UpdateCurrentValue()
    {
        if (sliderOfSetting != null)
        {
            currentValueOfSlider = sliderOfSetting.value;
        }
    }

    private void UpdateText()
    {
        if (sliderOfSetting != null)
        {
            currentValueText.text = currentValueOfSlider.ToString();
        }
    }

    private void InitializeSetting()
    {
        if (sliderOfSetting != null)
        {
            sliderOfSetting.minValue = minValueOfSlider;
            sliderOfSetting.maxValue = maxValueOfSlider;
        }
    }

    private void InitializeRange()
    {
        if (rangeText != null)
        {
            // With min 0 and max 10 this reads "[0 - 10]".
            rangeText.text = "[" + minValueOfSlider.ToString() + " - " + maxValueOfSlider + "]";
        }
    }

    #endregion
}
