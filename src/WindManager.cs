/*
 * Picks a new wind value each time a ball is generated and resets it to zero when the game ends.
 * With wind turned off the value is 0; in test mode a fixed inspector value is used; otherwise a
 * random magnitude gets a random sign.
 */
using UnityEngine;

public class WindManager : MonoBehaviour
{
    public static WindManager Instance;
    public int wind;
    public int minWind;
    public int maxWind = 5;

    public bool IsTest;
    public int textWind;

    public bool isUseWind;

    public WindIndicatorUI windIndicatorUI;
    private void Awake()
    {
        Instance = this;
    }
    private void OnEnable()
    {
        EventManager.onGenerateBall += EventManager_onGenerateBall;
        EventManager.onGameEnd += ResetWind;
    }

    private void OnDisable()
    {
        EventManager.onGenerateBall -= EventManager_onGenerateBall;
        EventManager.onGameEnd -= ResetWind;
    }

    [ContextMenu("Set Wind")]
    public void SetWindCont()
    {
        windIndicatorUI.ShowWindIndicator();
    }

    private void SetWind()
    {
        if (isUseWind)
        {
            if (!IsTest)
            {
                // The random magnitude comes first, then GetDiretion flips it negative about half
                // the time, so 3 can become -3.
                wind = GameManager.Instance.GetSkillzRandomNumberBetween(minWind, maxWind + 1);
                wind *= GetDiretion();
            }
            else
            {
                // Clamped but given no random sign, so textWind 8 with maxWind 5 gives 5.
                wind = Mathf.Clamp(textWind, minWind, maxWind);
            }
            windIndicatorUI.ShowWindIndicator();
        }
        else
        {
            wind = 0;
        }
        
    }

    private void ResetWind()
    {
        wind = 0;
    }

    private int GetDiretion()
    {
        
        // Draws a value in 0..1; 0.5 or below gives -1.
        if (GameManager.Instance.GetSkillzRandomNumberBetween(0, 1f) <= 0.5f)
        {
            return -1;
        }
        return 1;
    }

    private void EventManager_onGenerateBall()
    {
        SetWind();
    }

    private void EventManager_onGameEnd()
    {
        ResetWind();
    }
}
