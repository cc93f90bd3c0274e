using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches screens behind a full-screen image: it fades to opaque, shows and hides the objects,
/// calls the callback, and fades back to clear. The image is enabled only while a fade runs. This
/// object must stay active, since the fade is a coroutine on it.
/// </summary>
public class FadeView : MonoBehaviour
{
    public Image imageFade;
    /// <summary>
    /// Seconds of each half, so a whole switch takes twice this.
    /// </summary>
    public float fadeTime = 0.25f;

    public void ShowView(GameObject[] goToShow, GameObject[] goToHide, Action onViewChanged)
    {
        StartCoroutine(DoShowView(goToShow, goToHide, onViewChanged));
    }

    public void ShowView(GameObject goToShow, GameObject goToHide, Action onViewChanged)
    {
        ShowView(new GameObject[] { goToShow }, new GameObject[] { goToHide }, onViewChanged);
    }

    private IEnumerator DoShowView(GameObject[] goToShow, GameObject[] goToHide, Action onViewChanged)
    {
        imageFade.enabled = true;
        yield return StartCoroutine(DoFade(0, 1));

        for (int i = 0; i < goToShow.Length; i++)
        {
            goToShow[i].SetActive(true);
        }

        for (int i = 0; i < goToHide.Length; i++)
        {
            goToHide[i].SetActive(false);
        }

        if (onViewChanged != null)
        {
            onViewChanged();
        }

        yield return StartCoroutine(DoFade(1, 0));
        imageFade.enabled = false;
    }

    private IEnumerator DoFade(float fromAlpha, float toAlpha)
    {
        for (float i = 0; i < 1; i += Time.deltaTime / fadeTime)
        {
            SetAlpha(Mathf.Lerp(fromAlpha, toAlpha, i));
            yield return null;
        }

        SetAlpha(toAlpha);
    }

    private void SetAlpha(float alpha)
    {
        Color color = imageFade.color;
        color.a = alpha;
        imageFade.color = color;
    }
}
