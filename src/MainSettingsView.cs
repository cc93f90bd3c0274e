using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sound settings: music, effects and crowd. Opening it shows SoundManager's flags. A change sets the flag,
/// plays the toggle sound, hands the change to SoundManager (the effects flag is read at each play) and saves the
/// flags.
/// </summary>
public class MainSettingsView : MonoBehaviour
{
    public Toggle toggleMusic;
    public Toggle toggleSoundFx;
    public Toggle toggleCrowd;

    void OnEnable()
    {
        toggleMusic.SetIsOnWithoutNotify(SoundManager.Instance.isMusicOn);
        toggleSoundFx.SetIsOnWithoutNotify(SoundManager.Instance.isSoundFxOn);
        toggleCrowd.SetIsOnWithoutNotify(SoundManager.Instance.isCrowdSoundOn);
    }

    public void OnValueChange_Music(bool value)
    {
        SoundManager.Instance.isMusicOn = value;
        SoundManager.Instance.PlayToggleSound();
        SoundManager.Instance.OnBoolValueChange_IsMusicOn(value);
        SoundManager.Instance.SaveSoundData();
    }

    public void OnValueChange_SoundFx(bool value)
    {
        SoundManager.Instance.isSoundFxOn = value;
        SoundManager.Instance.PlayToggleSound();
        SoundManager.Instance.SaveSoundData();
    }

    public void OnValueChange_Crowd(bool value)
    {
        SoundManager.Instance.isCrowdSoundOn = value;
        SoundManager.Instance.PlayToggleSound();
        SoundManager.Instance.OnBoolValueChange_IsCrowdOn(value);
        SoundManager.Instance.SaveSoundData();
    }
}
