using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the average frame rate over each interval, colour-coded red below 10, yellow below 30, and
/// green otherwise.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public Text fpsText;
    public float updateInterval = 0.5f;

    private float accum = 0f; // FPS accumulated over the interval
    private int frames = 0;   // Frames drawn over the interval
    private float timeleft;   // Left time for current interval

    void Start()
    {
        if (!fpsText)
        {
            Debug.Log("UtilityFramesPerSecond needs a UI Text component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Averages per-frame rates scaled by timeScale. At 60 fps with a 0.5 s interval, 30 frames
        // of 60 average to 60 FPS. With timeScale 0, it reads 0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            fpsText.text = System.String.Format("{0:F2} FPS", fps);

            if (fps < 10)
                fpsText.color = Color.red;
            else if (fps < 30)
                fpsText.color = Color.yellow;
            else
                fpsText.color = Color.green;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
