/*
 * Applies a difficulty preset on every game start. A preset index of 1 to 5 set on this component
 * is used as is; any other value is replaced by a random difficulty from GameManager.
 */
using UnityEngine;

public class MatchManager : MonoBehaviour
{
    public static MatchManager Instance;

    [Header("Difficulty Settings")]
    public DifficultySettingList difficultySettings;
    public int currentDifficultyIndex;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        EventManager.onGameStart += EventManager_OnGameStart;
    }

    private void OnDisable()
    {
        EventManager.onGameStart -= EventManager_OnGameStart;
    }

    public void EventManager_OnGameStart()
    {
        if (currentDifficultyIndex >= 1 && currentDifficultyIndex <= 5)
        {
            SetThisDifficutyForMatch(currentDifficultyIndex);
        }
        else
        {
            SetThisDifficutyForMatch(GameManager.Instance.GetSkillzDifficulty());
        }
    }

    void SetThisDifficutyForMatch(int difficulty)
    {
        Debug.Log("Difficulty : " + difficulty);
        // Storing the drawn value means a draw within 1 to 5 is reused by every later match
        // instead of drawing again.
        currentDifficultyIndex = difficulty;
        difficultySettings.SetThisDifficultyOfMatch(currentDifficultyIndex);
    }
}
