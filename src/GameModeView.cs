using UnityEngine;

/// <summary>
/// The Skillz match's entry. GameController calls OnNewChallenge when a match begins, which may be
/// while home is showing, so home is hidden along with this view.
/// </summary>
public class GameModeView : MonoBehaviour
{
    public void OnNewChallenge()
    {
        print("OnNewChallenge");

        SoundManager.Instance.PlayButtonClickSound();
        GameManager.Instance.mode = GameMode.NEW_CHALLENGE;
        // SelectionView.OnBack shows goPrevious and home again.
        UIManager.Instance.selectionView.goPrevious = gameObject;

        UIManager.Instance.fadeView.ShowView(new GameObject[]{UIManager.Instance.selectionView.gameObject},
            new GameObject[]{gameObject, UIManager.Instance.homeView.gameObject}, null);
    }
}
