/*
 * Shows the current wind as an arrow that sweeps back and forth across a bar, or as a dash when
 * there is no wind. ShowWindIndicator reads WindManager's signed wind and uses its magnitude for
 * the MPH label and the sweep speed; the sign sets the arrow's facing and sweep direction. One
 * looping coroutine, tracked in windMovementCoroutine, moves the arrow, and Disable or OnDisable
 * stops it and hides the arrow's parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WindIndicatorUI : MonoBehaviour
{
    #region Variables

    [Header("References")] public Transform arrowParent;

    public Transform leftMostPos;
    public Transform rightMostPos;
    public Image arrowImage;
    public Text dashText;
    public Text mphWindValueText;
    public AnimationCurve animationCurve;
    /// <summary>
    /// x is the sweep duration in seconds at zero wind and y the duration at WindManager.maxWind.
    /// </summary>
    public Vector2 animationTimeRange;

    /// <summary>
    /// Sweep endpoints, which SetDirectionOfWind swaps for negative wind so the arrow travels the
    /// other way.
    /// </summary>
    private Vector3 leftPos;
    private Vector3 rightPos;
    private Coroutine windMovementCoroutine;

    #endregion

    #region Methods

    private void OnDisable()
    {
        StopAllCoroutines();
        // The handle is cleared so StartWindAnimation does not later stop a coroutine that has
        // already ended.
        windMovementCoroutine = null;
        arrowParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Method to call when show wind indicator
    /// </summary>
    public void ShowWindIndicator()
    {
        arrowParent.gameObject.SetActive(true);
        var value = GetAbsoluteValue(WindManager.Instance.wind);
        SetWind(value, value == 0);
    }


    public void Disable()
    {
        StopAllCoroutines();
        windMovementCoroutine = null;
        arrowParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Method to set wind, call by "ShowWindIndicator" method
    /// </summary>
    /// <param name="absoluteValue">abs value (converted)</param>
    /// <param name="isZero">is the value 0?</param>
    private void SetWind(int absoluteValue, bool isZero)
    {
        if (isZero)
        {
            dashText.gameObject.SetActive(true);
            arrowImage.gameObject.SetActive(false);
            // Here absoluteValue is 0, so the label reads "0  MPH".
            mphWindValueText.text = absoluteValue + "  MPH";
        }
        else
        {
            dashText.gameObject.SetActive(false);
            arrowImage.gameObject.SetActive(true);

            // linear interpolation of a value between animation time
            var animationTime = Mathf
                .Lerp(animationTimeRange.x, animationTimeRange.y, Mathf.InverseLerp(0, WindManager.Instance.maxWind, absoluteValue));

            // set direction
            SetDirectionOfWind();
            // A magnitude of 4 is shown as "20  MPH".
            mphWindValueText.text = absoluteValue*5 + "  MPH";

            // run animation
            StartWindAnimation(animationTime);
        }
    }

    /// <summary>
    /// Stops any running sweep before starting a new one.
    /// </summary>
    private void StartWindAnimation(float animationTime)
    {
        // Keeps a single sweep running; a second call replaces the old coroutine rather than
        // adding another.
        if (windMovementCoroutine == null)
        {
            windMovementCoroutine = StartCoroutine(HorizontalMovementAnimation(animationTime));
        }
        else
        {
            StopCoroutine(windMovementCoroutine);
            windMovementCoroutine = StartCoroutine(HorizontalMovementAnimation(animationTime));
        }
    }


    private int GetAbsoluteValue(int value)
    {
        if (value >= 0)
        {
            return value;
        }

        // -3 becomes 3.
        return value * -1;
    }

    /// <summary>
    /// This function called by "SetWind" method. Set direction of wind
    /// </summary>
    private void SetDirectionOfWind()
    {
        if (WindManager.Instance.wind >= 0)
        {
            //Flip Horizontally
            arrowImage.gameObject.transform.rotation = new Quaternion(0, 180, 0, 0);
            leftPos = leftMostPos.position;
            rightPos = rightMostPos.position;
        }
        else
        {
            //Reset Flip
            arrowImage.gameObject.transform.rotation = Quaternion.identity;
            leftPos = rightMostPos.position;
            rightPos = leftMostPos.position;
        }
    }

    private IEnumerator HorizontalMovementAnimation(float animationTime)
    {
        var time = 0f;
        var rate = 1 / animationTime;

        while (true)
        {
            // time grows by deltaTime / animationTime. Once it passes 1 it resets to 0, so the
            // arrow jumps back to leftPos and repeats until the coroutine is stopped.
            while (time <= 1f)
            {
                time += rate * Time.deltaTime;
                arrowImage.transform.position = Vector3.Lerp(leftPos, rightPos, animationCurve.Evaluate(time));
                yield return 0;
            }

            time = 0;
        }
    }

    #endregion
}
