/*
 * Loads the player profile from PlayerPrefs as JSON under key "PD" during Awake and writes it back
 * on request. An empty or missing entry yields the default profile.
 */
using UnityEngine;

public class PlayerDataManager : MonoBehaviour
{
    public static PlayerDataManager Instance;

    public PlayerData playerData;

    private void Awake()
    {
        Instance = this;

        LoadPlayerData();
    }

    public void LoadPlayerData()
    {
        string PD = PlayerPrefs.GetString("PD", string.Empty);

        if (string.IsNullOrEmpty(PD))
        {
            this.playerData = PlayerData.GetDefaultData();
        }
        else
        {
            this.playerData = JsonUtility.FromJson<PlayerData>(PD);
        }
    }

    public void SavePlayerData()
    {
        PlayerPrefs.SetString("PD", JsonUtility.ToJson(this.playerData));
    }
}
