/*
 * Plays music, effects and crowd audio through AudioController and keeps three on/off switches.
 * Awake loads the switches from PlayerPrefs JSON, falling back to all on, and OnEnable hooks game
 * start, tutorial start, ball shot and game end so music and the crowd loop start with play and
 * stop at the end. The fire loop and crowd are held as AudioObject handles so they can later be
 * stopped and destroyed, and most play methods check a switch first. Toggle handlers act only in
 * some game states, and SaveSoundData must be called to persist a change.
 */
using UnityEngine;
using System;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    [Header("Sound Settings")]
    public bool isMusicOn;
    public bool isSoundFxOn;
    public bool isCrowdSoundOn;

    /// <summary>
    /// While non-null, PlayFireSFXLoop does not start another fire loop.
    /// </summary>
    private AudioObject loopingSfxObject;
    /// <summary>
    /// PlayCrowdSound uses whether this is null to decide between starting and stopping the crowd.
    /// </summary>
    private AudioObject crowdSound;

    #region Unity Methods
    void Awake()
    {
        Instance = this;

        // Awake runs before OnEnable, so the flags are loaded before any subscribed event can play
        // sound.
        LoadSoundData();
    }
    void OnEnable()
    {
        EventManager.onGameStart += PlayGameBGMusicWithDelay;
        EventManager.onTutorialStart += PlayGameBGMusicWithDelay;
        EventManager.onBallShoot += PlayKickSound;
        EventManager.onGameEnd += StopMusic;
        // On game end StopMusic also cancels a pending delayed music start, and StopSounds removes
        // both loops.
        EventManager.onGameEnd += StopSounds;
    }
    void OnDisable()
    {
        EventManager.onGameStart -= PlayGameBGMusicWithDelay;
        EventManager.onTutorialStart -= PlayGameBGMusicWithDelay;
        EventManager.onBallShoot -= PlayKickSound;
        EventManager.onGameEnd -= StopMusic;
        EventManager.onGameEnd -= StopSounds;
    }
    #endregion
    #region Public API
    public void PlayUIMusic()
    {
        if (isMusicOn)
            AudioController.PlayMusic("UIBG");
    }
    /// <summary>
    /// The crowd starts at once and game music follows after 4 seconds. isMusicOn is checked only
    /// then, so turning music off during the wait suppresses it. The coroutine runs on this object
    /// and stops if it is disabled or the game ends.
    /// </summary>
    public void PlayGameBGMusicWithDelay()
    {
        AudioController.StopMusic();
        PlayCrowdSound();
        StartCoroutine(WaitAndCall(4, () =>
        {
            if (isMusicOn)
                AudioController.PlayMusic("Gameplay BG Music");
        }));
    }

    /// <summary>
    /// Maps the flag to 1.0 or 0.0.
    /// </summary>
    public float GetMusicStatus()
    {
        if (isMusicOn)
            return 1.0f;
        else
            return 0.0f;
    }
    public float GetSoundFXStatus()
    {
        if (isSoundFxOn)
            return 1.0f;
        else
            return 0.0f;
    }

    /// <summary>
    /// Like the delayed start but checks isMusicOn at once; the music toggle uses it during
    /// GAME_PLAY.
    /// </summary>
    public void PlayGameBGMusicWithoutDelay()
    {
        AudioController.StopMusic();
        PlayCrowdSound();
        if (isMusicOn)
            AudioController.PlayMusic("Gameplay BG Music");
    }

    /// <summary>
    /// Brings the crowd loop in line with isCrowdSoundOn: starts it if on and absent, stops and
    /// destroys it if off and present, and otherwise changes nothing.
    /// </summary>
    public void PlayCrowdSound()
    {
        if (isCrowdSoundOn && crowdSound == null)
        {
            crowdSound = AudioController.Play("Crowd");
        }
        else if (!isCrowdSoundOn && crowdSound != null)
        {
            crowdSound.Stop();
            // Destroying the object and clearing the handle lets the first branch start a fresh
            // loop next time.
            Destroy(crowdSound.gameObject);
            crowdSound = null;
        }
    }
    /// <summary>
    /// The Vector3 parameter lets this subscribe to onBallShoot.
    /// </summary>
    public void PlayKickSound(Vector3 shootDirection)
    {
        if (isSoundFxOn)
            AudioController.Play("Kick");
    }
    public void PlayToggleSound()
    {
        if (isSoundFxOn)
            AudioController.Play("Toggle");
    }
    public void PlayLastFiveSecCountdownSound()
    {
        if (isSoundFxOn)
            AudioController.Play("Last 5 Sec CountDown");
    }
    public void Play321CountDownSound()
    {
        if (isSoundFxOn)
            AudioController.Play("321 CountDown");
    }
    public void PlayRollingNumbersSound()
    {
        if (isSoundFxOn)
            AudioController.Play("Rolling Numbers");
    }

    /// <summary>
    /// In fireball mode the explosion sound replaces glass breaking. The int overload scales
    /// NextDouble onto 1 to 4 and truncates, e.g. 0.9 → 3.7 → 3, selecting a numbered clip name.
    /// </summary>
    public void PlayRandomGlassBreakSound()
    {
        if (!FireballMode.Instance.IsFireballModeOn())
        {
            if (isSoundFxOn)
            {
                int randomIndex = Utility.Instance.GetRandomNumberWithSystemRandom(1, 4);
                AudioController.Play("Glass Break " + randomIndex);
            }
        }
        else
            PlayExplosionHitSound();
    }
    /// <summary>
    /// Same numbered-clip scheme as glass breaking, without the fireball substitution.
    /// </summary>
    public void PlayRandomObstacleHitSound()
    {
        if (isSoundFxOn)
        {
            int randomIndex = Utility.Instance.GetRandomNumberWithSystemRandom(1,4);
            AudioController.Play("Obstacle Hit " + randomIndex);
        }
    }
    public void PlayExplosionHitSound()
    {
        if (isSoundFxOn)
            AudioController.Play("Explosion");
    }

    public void PlayLastPromptSound()
    {
        if (isSoundFxOn)
            AudioController.Play("Last Prompt");
    }
    public void PlayModeOnSound()
    {
        if (isSoundFxOn)
            AudioController.Play("Mode On");
    }
    public void PlayModeOffSound()
    {
        if (isSoundFxOn)
            AudioController.Play("Mode Off");
    }
    public void PlayGetReadySound()
    {
        if (isSoundFxOn)
            AudioController.Play("Get Ready");
    }
    /// <summary>
    /// Gated by the crowd switch, not the effects switch.
    /// </summary>
    public void PlayGoalCheerSound()
    {
        if (isCrowdSoundOn)
            AudioController.Play("Cheer");
    }
    public void PlayBallHitGroundSound()
    {
        if (isSoundFxOn)
            AudioController.Play("BallHit");
    }
    public void PlayFireSFXLoop()
    {
        if (isSoundFxOn && loopingSfxObject == null)
            loopingSfxObject = AudioController.Play("Fire Loop");
    }
    /// <summary>
    /// Fades over 2 and sets stopAfterFadeOut; the handle is not cleared here, only StopFireSFXLoop
    /// and StopSounds null it.
    /// </summary>
    public void StartFadeOut()
    {
        if (loopingSfxObject != null)
        {
            loopingSfxObject.FadeOut(2);
            loopingSfxObject.stopAfterFadeOut = true;
        }
    }
    public void StopFireSFXLoop()
    {
        if (loopingSfxObject != null)
        {
            Destroy(loopingSfxObject.gameObject);
            loopingSfxObject = null;
        }
    }
    public void PlayFireworkSound()
    {
        if (isSoundFxOn)
            AudioController.Play("Fireworks");
    }
    public void PlayButtonClickSound()
    {
        if (isSoundFxOn)
            AudioController.Play("BtnClick");
    }
    public void StopMusic()
    {
        // Cancels a pending WaitAndCall so game music cannot start after the game ends; it also
        // stops any other coroutine on this component.
        StopAllCoroutines();
        AudioController.StopMusic();
    }
    /// <summary>
    /// Destroys both loops and clears their handles without touching music.
    /// </summary>
    public void StopSounds()
    {
        if (loopingSfxObject != null)
        {
            Destroy(loopingSfxObject.gameObject);
            loopingSfxObject = null;
        }
        if (crowdSound != null)
        {
            crowdSound.Stop();
            Destroy(crowdSound.gameObject);
            crowdSound = null;
        }
    }
    /// <summary>
    /// Only NONE (UIBG track) and GAME_PLAY (gameplay track, plus a crowd re-check) respond; in
    /// other states the flag changes but nothing plays or stops until the next music start.
    /// </summary>
    public void OnBoolValueChange_IsMusicOn(bool value)
    {
        if (GameManager.Instance.gameState == GameState.NONE)
        {
            if (value)
                PlayUIMusic();
            else
                AudioController.StopMusic();
        }
        else if (GameManager.Instance.gameState == GameState.GAME_PLAY)
        {
            if (value)
                PlayGameBGMusicWithoutDelay();
            else
                AudioController.StopMusic();
        }
    }
    /// <summary>
    /// Outside GAME_PLAY nothing happens now; the new setting applies at the next PlayCrowdSound
    /// call.
    /// </summary>
    public void OnBoolValueChange_IsCrowdOn(bool value)
    {
        if (GameManager.Instance.gameState == GameState.GAME_PLAY)
        {
            PlayCrowdSound();
        }
    }

    public void SaveSoundData()
    {
        SoundData soundData = new SoundData();
        soundData.isCrowdSoundOn = this.isCrowdSoundOn;
        soundData.isMusicOn = this.isMusicOn;
        soundData.isSoundFxOn = this.isSoundFxOn;
        // LoadSoundData reads this same "SoundData" key.
        PlayerPrefs.SetString("SoundData", JsonUtility.ToJson(soundData));
    }
    public void LoadSoundData()
    {

        SoundData soundData;
        string data = PlayerPrefs.GetString("SoundData", string.Empty);
        
        // With no saved data all three default to on; JSON lacking a field leaves it false.
        if (string.IsNullOrEmpty(data))
        {
            soundData = SoundData.GetDefaultData();
        }
        else
        {
            soundData = JsonUtility.FromJson<SoundData>(data);
        }

        isMusicOn = soundData.isMusicOn;
        isSoundFxOn = soundData.isSoundFxOn;
        isCrowdSoundOn = soundData.isCrowdSoundOn;
    }
    #endregion
    #region Private API
    IEnumerator WaitAndCall(float waitTime,Action actionToCall)
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 pauses the wait.
        yield return new WaitForSeconds(waitTime);
        if (actionToCall != null)
            actionToCall();
    }
    #endregion
}
/// <summary>
/// JsonUtility writes and reads these public bool fields.
/// </summary>
public class SoundData
{
    public bool isMusicOn;
    public bool isSoundFxOn;
    public bool isCrowdSoundOn;

    internal static SoundData GetDefaultData()
    {
        return new SoundData()
        {
            isMusicOn = true,
            isSoundFxOn = true,
            isCrowdSoundOn = true
        };
    }
}
