using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the perfect-hit streak out of FireballMode.numberOfStreak, as a bar and as a count.
/// </summary>
public class StreakIndicator : MonoBehaviour
{
    public Image imageFill;
    public Text textStreak;

    /// <summary>
    /// Shows ScoreManager's perfectHitScoreStreak.
    /// </summary>
    public void UpdateIndicator()
    {
        UpdateIndicator(ScoreManager.Instance.perfectHitScoreStreak);
    }

    /// <summary>
    /// With numberOfStreak 0 the bar is empty.
    /// </summary>
    public void UpdateIndicator(int streak)
    {
        imageFill.fillAmount = Mathf.InverseLerp(0, FireballMode.Instance.numberOfStreak, streak);
        textStreak.text = streak + "/" + FireballMode.Instance.numberOfStreak;
    }
}
