using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match HUD. Each mode calls ShowUI with its GameMode, which shows only the parts that mode
/// fills: score always, tries for Practice and Arcade, the timer for Time Attack and Challenge, the
/// target score for Challenge, the challenge clock for the Skillz modes, the player's name for a new
/// challenge and the opponent for an accepted one. It also draws the swipe as a line.
/// </summary>
public class GamePlayView : MonoBehaviour
{
    [Header("Parts")]
    public GameObject goScore;
    public GameObject goRemainingTry;
    public GameObject goTimer;
    public GameObject goTargetScore;
    public GameObject goChallangeTime;
    public GameObject goPlayerName;
    public GameObject goOpponent;

    [Header("Texts")]
    public Text textScore;
    public Text textRemainingTry;
    public Text textTimer;
    public Text textTargetScore;
    public Text textChallangeTime;
    public Text textPlayerName;
    public Text textOpponentPlayerName;
    public Text textOpponentPlayerScore;
    public Text textCountDown;

    [Header("Challenge Clock")]
    public Image imageTimer;

    [Header("Swipe")]
    public LineRenderer lineRenderer;
    /// <summary>
    /// The swipe's points are placed this far along the camera's ray through each touch.
    /// </summary>
    public float lineDistanceFromCamera = 1f;

    public void HideUI()
    {
        // A countdown still running when the mode ends must not start its round.
        StopAllCoroutines();
        textCountDown.gameObject.SetActive(false);

        goScore.SetActive(false);
        goRemainingTry.SetActive(false);
        goTimer.SetActive(false);
        goTargetScore.SetActive(false);
        goChallangeTime.SetActive(false);
        goPlayerName.SetActive(false);
        goOpponent.SetActive(false);
        TurnOffLineRenderer();
    }

    /// <summary>
    /// MissionMode passes its mission's mode, so a mission shows the parts of Time Attack, Arcade or
    /// Not Miss.
    /// </summary>
    public void ShowUI(GameMode mode)
    {
        goScore.SetActive(true);
        goRemainingTry.SetActive(mode == GameMode.PRACTICE || mode == GameMode.ARCADE);
        goTimer.SetActive(mode == GameMode.TIME_ATTACK || mode == GameMode.CHALLENGE);
        goTargetScore.SetActive(mode == GameMode.CHALLENGE);
        goChallangeTime.SetActive(mode == GameMode.NEW_CHALLENGE || mode == GameMode.ACCEPT_CHALLENGE);
        goPlayerName.SetActive(mode == GameMode.NEW_CHALLENGE);
        goOpponent.SetActive(mode == GameMode.ACCEPT_CHALLENGE);
        TurnOffLineRenderer();
    }

    public void SetScore(string score)
    {
        textScore.text = score;
    }

    public void SetRemainingTry(string remainingTry)
    {
        textRemainingTry.text = remainingTry;
    }

    public void SetTimer(string time)
    {
        textTimer.text = time;
    }

    public void SetTargetScore(string targetScore)
    {
        textTargetScore.text = targetScore;
    }

    /// <summary>
    /// Shows the seconds as minutes and seconds, so 90 reads "1:30". At 5 seconds left the last
    /// five seconds' countdown sound starts.
    /// </summary>
    public void SetChallangeTime(int seconds)
    {
        textChallangeTime.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");

        if (seconds == 5)
        {
            SoundManager.Instance.PlayLastFiveSecCountdownSound();
        }
    }

    /// <summary>
    /// The fraction of the challenge time left, from 0 to 1.
    /// </summary>
    public void SetTimerImageFactor(float factor)
    {
        imageTimer.fillAmount = factor;
    }

    public void ShowPlayerName(string playerName)
    {
        textPlayerName.text = playerName;
    }

    public void SetOpponentPlayerName(string playerName)
    {
        textOpponentPlayerName.text = playerName;
    }

    public void SetOpponentPlayerScore(string score)
    {
        textOpponentPlayerScore.text = score;
    }

    /// <summary>
    /// Clears what a previous round may have left: the countdown and the swipe line.
    /// </summary>
    public void ResetGameplayUI()
    {
        textCountDown.gameObject.SetActive(false);
        TurnOffLineRenderer();
    }

    /// <summary>
    /// Shows seconds, seconds - 1, ... 1, one per second, then hides the count and calls
    /// onCountDownOver. With 3, the callback runs 3 s after the call.
    /// </summary>
    public void StartCountDownOfRound(int seconds, Action onCountDownOver)
    {
        StartCoroutine(CountDownCoroutine(seconds, onCountDownOver));
    }

    private IEnumerator CountDownCoroutine(int seconds, Action onCountDownOver)
    {
        SoundManager.Instance.Play321CountDownSound();
        textCountDown.gameObject.SetActive(true);

        for (int i = seconds; i > 0; i--)
        {
            textCountDown.text = i.ToString();
            yield return new WaitForSeconds(1);
        }

        textCountDown.gameObject.SetActive(false);

        if (onCountDownOver != null)
        {
            onCountDownOver();
        }
    }

    /// <summary>
    /// Adds a touch, in screen pixels, to the swipe line. A line that was turned off starts again
    /// from this point. FootballShooter calls it in the tutorial too, while this view is hidden.
    /// </summary>
    public void AddTouchPositionToLineRenderer(Vector2 position)
    {
        if (!lineRenderer.enabled)
        {
            lineRenderer.positionCount = 0;
            lineRenderer.enabled = true;
        }

        lineRenderer.positionCount++;
        lineRenderer.SetPosition(lineRenderer.positionCount - 1,
            Camera.main.ScreenPointToRay(position).GetPoint(lineDistanceFromCamera));
    }

    public void TurnOffLineRenderer()
    {
        lineRenderer.enabled = false;
    }
}
