// Stand-in of the audio toolkit's AudioController and AudioObject. No sound is made: a played sound is an object
// named after its audio id, and the music is the id last played; each sound and each music play or stop is logged.
using System.Collections;
using UnityEngine;

public static class AudioController
{
    internal static string currentMusic;

    public static AudioObject Play(string audioID)
    {
        Debug.Log("Sound: " + audioID);
        return new GameObject(audioID).AddComponent<AudioObject>();
    }

    public static void PlayMusic(string audioID)
    {
        Debug.Log("Music: " + audioID);
        currentMusic = audioID;
    }

    public static void StopMusic()
    {
        Debug.Log("Music: off");
        currentMusic = null;
    }
}

public class AudioObject : MonoBehaviour
{
    public bool stopAfterFadeOut = true;

    /// <summary>Stops the sound and destroys its object.</summary>
    public void Stop() => Destroy(gameObject);

    /// <summary>Fades out over fadeOutLength seconds, then stops if stopAfterFadeOut is set.</summary>
    public void FadeOut(float fadeOutLength) => StartCoroutine(FadingOut(fadeOutLength));

    IEnumerator FadingOut(float fadeOutLength)
    {
        yield return new WaitForSeconds(fadeOutLength);
        if (stopAfterFadeOut)
            Stop();
    }
}
