using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's fireball timer bar: full when the bonus starts, empty when it runs out.
/// </summary>
public class TimeIndicator : MonoBehaviour
{
    public Image imageFill;

    /// <summary>
    /// fraction is the part of the time left, 0 to 1.
    /// </summary>
    public void UpdateTick(float fraction)
    {
        imageFill.fillAmount = fraction;
    }
}
