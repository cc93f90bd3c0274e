// Stand-in of the audio toolkit's AudioController and AudioObject. No sound is made: a played sound is an object
// named after its audio id, and the music is the id last played.
using System.Collections;
using UnityEngine;

public static class AudioController
{
    internal static string currentMusic;

    public static AudioObject Play(string audioID) => new GameObject(audioID).AddComponent<AudioObject>();

    public static void PlayMusic(string audioID) => currentMusic = audioID;

    public static void StopMusic() => currentMusic = null;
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
