/*
 * Serializable player profile; the default starts at level 1, and Save stores the manager's
 * current profile, not necessarily this object.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public string id;
    public string playerName;
    public int playerLevel;

    internal static PlayerData GetDefaultData()
    {
        return new PlayerData()
        {
            playerLevel = 1
        };
    }

    public void Save()
    {
        PlayerDataManager.Instance.SavePlayerData();
    }
}
