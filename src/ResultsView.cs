using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End of a Skillz match. It opens over the gameplay once the final score is in
/// GameManager.gameInfo, and its button reports that score and returns home.
/// </summary>
public class ResultsView : MonoBehaviour
{
    public Text textScoreInfo;
    public Text textScore;

    void OnEnable()
    {
        ScoreInfo scoreInfo = ScoreManager.Instance.currentScoreInfo;

        textScoreInfo.text = Utility.GetDis(
            "Perfect", scoreInfo.numberOfPerfectHits.ToString(),
            "Middle", scoreInfo.numberOfMiddlePartHits.ToString(),
            "Outer", scoreInfo.numberOfOuterPartHits.ToString(),
            "Corner", scoreInfo.numberOfCornerHits.ToString(),
            "Moving", scoreInfo.movingTargetHits.ToString(),
            "Ring Hits", scoreInfo.numberOfMuliplierHits.ToString(),
            "Best Streak", scoreInfo.maxPerfectStreak.ToString(),
            "Base Pts", scoreInfo.totalBasePoints.ToString(),
            "Fire Pts", scoreInfo.totalStreakScorePoints.ToString(),
            "Ring Pts", scoreInfo.totalMultiplierPoints.ToString());
        textScore.text = GameManager.Instance.gameInfo.score.ToString();
    }

    /// <summary>
    /// The view hides at once, so a second press cannot report the score twice. The match ends as
    /// the fade's callback.
    /// </summary>
    public void OnSubmitScore()
    {
        SoundManager.Instance.PlayButtonClickSound();
        gameObject.SetActive(false);

        GameManager.Instance.SubmitScoreToSkillz(GameManager.Instance.gameInfo.score);

        UIManager.Instance.fadeView.ShowView(new GameObject[] { UIManager.Instance.homeView.gameObject, UIManager.Instance.topBarView.gameObject },
            new GameObject[] { UIManager.Instance.gamePlayView.gameObject }, EventManager.RaiseOnGameEnd);
    }
}
