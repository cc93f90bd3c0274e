/*
 * Shows the coin count and player name from DataManager on enable or on request. If
 * DataManager.Instance is still null, a coroutine checks once per frame and updates the text once
 * it exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopBarView : MonoBehaviour
{
    public Text textCoin;
    public Text textPlayerScore;
    public Image textPlayerPic;

    void OnEnable()
    {
        UpdateView();
    }

    public void UpdateView()
    {
        if (DataManager.Instance != null)
        {
            textCoin.text = DataManager.Instance.Coin.ToString();
            // The player name goes into textPlayerScore.
            textPlayerScore.text = DataManager.Instance.PlayerName;
        }
        else
        {
            StartCoroutine(WaitAndUpdate());
        }
    }

    private IEnumerator WaitAndUpdate()
    {
        while (DataManager.Instance == null)
        {
            yield return null;
        }

        UpdateView();
    }

    public void OnLogIn()
    {
        print("OnLogIn");
    }
}
