/*
 * Mode buttons on the single-player menu. Each plays a click sound, stores the chosen GameMode on
 * GameManager and records this view as selectionView.goPrevious. Every mode except goalkeeper then
 * fades to the selection view and hides this one; OnGoalKeeper sets the mode and goPrevious
 * without starting a fade. OnBack fades to the game mode view, with no click sound.
 */
using UnityEngine;

public class SinglePlayerModeView : MonoBehaviour
{
    public void OnChallenge()
    {
        print("OnChallenge");

        SoundManager.Instance.PlayButtonClickSound();
        GameManager.Instance.mode = GameMode.CHALLENGE;
        // Must be set before the selection view opens, because SelectionView.OnBack at its entry
        // screen returns to goPrevious.
        UIManager.Instance.selectionView.goPrevious = gameObject;

        // Shows the selection view and hides this menu, with no callback after the fade.
        UIManager.Instance.fadeView.ShowView(new GameObject[]{UIManager.Instance.selectionView.gameObject}, new GameObject[]{gameObject}, null);
    }

    public void OnArcade()
    {
        print("OnArcade");

        SoundManager.Instance.PlayButtonClickSound();
        GameManager.Instance.mode = GameMode.ARCADE;
        UIManager.Instance.selectionView.goPrevious = gameObject;

        UIManager.Instance.fadeView.ShowView(new GameObject[]{UIManager.Instance.selectionView.gameObject}, new GameObject[]{gameObject}, null);
    }

    public void OnTimeAttack()
    {
        print("OnTimeAttack");

        SoundManager.Instance.PlayButtonClickSound();
        GameManager.Instance.mode = GameMode.TIME_ATTACK;
        UIManager.Instance.selectionView.goPrevious = gameObject;

        UIManager.Instance.fadeView.ShowView(new GameObject[]{UIManager.Instance.selectionView.gameObject}, new GameObject[]{gameObject}, null);
    }

    public void OnGoalKeeper()
    {
        print("OnGoalKeeper");

        SoundManager.Instance.PlayButtonClickSound();
        GameManager.Instance.mode = GameMode.GOALKEEPER;
        UIManager.Instance.selectionView.goPrevious = gameObject;
    }

    public void OnNotMiss()
    {
        print("OnNotMiss");

        SoundManager.Instance.PlayButtonClickSound();
        GameManager.Instance.mode = GameMode.NOT_MISS;
        UIManager.Instance.selectionView.goPrevious = gameObject;

        UIManager.Instance.fadeView.ShowView(new GameObject[]{UIManager.Instance.selectionView.gameObject}, new GameObject[]{gameObject}, null);
    }

    public void OnPractice()
    {
        print("OnPractice");

        SoundManager.Instance.PlayButtonClickSound();
        GameManager.Instance.mode = GameMode.PRACTICE;
        UIManager.Instance.selectionView.goPrevious = gameObject;

        UIManager.Instance.fadeView.ShowView(new GameObject[]{UIManager.Instance.selectionView.gameObject}, new GameObject[]{gameObject}, null);
    }

    public void OnBack()
    {
        print("OnBack");

        // Uses the ShowView form that takes single GameObjects rather than arrays.
        UIManager.Instance.fadeView.ShowView(UIManager.Instance.gameModeView.gameObject, gameObject, null);
    }
}
