/*
 * Forwards Skillz match callbacks to the UI: a starting match hides loading and opens a new
 * challenge; exiting Skillz restores the home view and top bar.
 */
using UnityEngine;
using SkillzSDK;

public class GameController : SkillzMatchDelegate
{

    public void OnMatchWillBegin(Match matchInfo)
    {
        UIManager.Instance.loadingView.HideView();
        UIManager.Instance.gameModeView.OnNewChallenge();
    }

    public void OnSkillzWillExit()
    {
        UIManager.Instance.homeView.gameObject.SetActive(true);
        UIManager.Instance.loadingView.HideView();
        UIManager.Instance.topBarView.gameObject.SetActive(true);
    }
}
