/*
 * Keeps player settings, currency, selections and best scores in PlayerPrefs, and also stores the
 * purchase state of each ball, character skin and cloth. Each property reads or writes PlayerPrefs
 * on every access, so nothing is cached, and a missing key yields the default written in its
 * getter. The Get methods return the saved item when its key holds data, otherwise the
 * inspector-filled default at the same array index. The Save methods write an item under a key
 * made of a type prefix and its id, which the matching Get method later reads.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one instance exists, the last to wake wins.
    /// </summary>
    public static DataManager Instance;

    public string PlayerName { get => PlayerPrefs.GetString("PlayerName","Player"); set => PlayerPrefs.SetString("PlayerName",value); }
    public int Coin { get => PlayerPrefs.GetInt("Coin", 1000000); set => PlayerPrefs.SetInt("Coin", value); }
    public int SelectedBallID { get => PlayerPrefs.GetInt("SelectedBallID",0); set => PlayerPrefs.SetInt("SelectedBallID",value); }
    public int SelectedCharacterSkinID { get => PlayerPrefs.GetInt("SelectedCharacterSkinID",0); set => PlayerPrefs.SetInt("SelectedCharacterSkinID",value); }
    public int SelectedCharacterClothID { get => PlayerPrefs.GetInt("SelectedCharacterClothID",0); set => PlayerPrefs.SetInt("SelectedCharacterClothID",value); }
    public float Music { get => PlayerPrefs.GetFloat("Music",1); set => PlayerPrefs.SetFloat("Music",value); }
    public float Sound { get => PlayerPrefs.GetFloat("Sound",1); set => PlayerPrefs.SetFloat("Sound",value); }
    public BallInfo[] defaultBallInfo;
    public CharacterSkinInfo[] defaultCharacterSkinInfo;
    public CharacterClothInfo[] defaultCharacterClothInfo;
    
    public int BestChallengeScore { get => PlayerPrefs.GetInt("BestChallengeScore",0); set => PlayerPrefs.SetInt("BestChallengeScore",value); }
    public int BestArcadeScore { get => PlayerPrefs.GetInt("BestArcadeScore",0); set => PlayerPrefs.SetInt("BestArcadeScore",value); }
    public int BestTimeAttackScore { get => PlayerPrefs.GetInt("BestTimeAttackScore",0); set => PlayerPrefs.SetInt("BestTimeAttackScore",value); }
    public int BestNotMissScore { get => PlayerPrefs.GetInt("BestNotMissScore", 0); set => PlayerPrefs.SetInt("BestNotMissScore", value); }


    /// <summary>
    /// Editor context-menu helper that numbers each default ball by its array index, which
    /// GetBallInfo depends on because it falls back to defaultBallInfo[id]. Skin and cloth defaults
    /// are not renumbered here.
    /// </summary>
    [ContextMenu("Set")]
    public void SetId()
    {
        for (int i = 0; i < defaultBallInfo.Length; i++)
        {
            defaultBallInfo[i].id = i;
        }
    }
    private void Awake()
    {
        Instance = this;
    }

    public void SaveBallInfo(BallInfo ballInfo)
    {
        // The key joins the prefix and the id, so id 3 is stored under "BallInfo3"; saving the
        // same id again overwrites it.
        PlayerPrefs.SetString("BallInfo"+ballInfo.id,Utility.SerializeObject(ballInfo));
    }

    public BallInfo GetBallInfo(int id)
    {
        string data = PlayerPrefs.GetString("BallInfo"+id,string.Empty);
        if (string.IsNullOrEmpty(data))
        {
            // Returns the array element itself, which is a reference, so a caller's changes also
            // alter this default in memory. An id outside the array throws here when nothing is
            // saved for it.
            return defaultBallInfo[id];
        }
        else
        {
            return Utility.DeserializeObject<BallInfo>(data);
        }
    }

    public CharacterSkinInfo GetCharacterSkinInfo(int id)
    {
        // Same pattern as GetBallInfo, keyed as "CharacterSkinInfo" plus the id.
        string data = PlayerPrefs.GetString("CharacterSkinInfo" + id, string.Empty);
        if (string.IsNullOrEmpty(data))
        {
            return defaultCharacterSkinInfo[id];
        }
        else
        {
            return Utility.DeserializeObject<CharacterSkinInfo>(data);
        }
    }
    public void SaveCharacterSkinInfo(CharacterSkinInfo characterSkinInfo)
    {
        PlayerPrefs.SetString("CharacterSkinInfo" + characterSkinInfo.id, Utility.SerializeObject(characterSkinInfo));
    }

    public void SaveCharacterClothInfo(CharacterClothInfo characterClothInfo)
    {
        PlayerPrefs.SetString("CharacterClothInfo" + characterClothInfo.id, Utility.SerializeObject(characterClothInfo));
    }

    public CharacterClothInfo GetCharacterClothInfo(int id)
    {
        string data = PlayerPrefs.GetString("CharacterClothInfo" + id, string.Empty);
        if (string.IsNullOrEmpty(data))
        {
            return defaultCharacterClothInfo[id];
        }
        else
        {
            return Utility.DeserializeObject<CharacterClothInfo>(data);
        }
    }
}

/// <summary>
/// Plain serializable record whose id is both the storage key suffix and the index into the default
/// array; isBought and buyValue are what gets saved per item.
/// </summary>
[System.Serializable]
public class BallInfo
{
    public int id;
    public bool isBought;
    public int buyValue;
}

[System.Serializable]
public class CharacterSkinInfo
{
    public int id;
    public bool isBought;
    public int buyValue;
}

[System.Serializable]
public class CharacterClothInfo
{
    public int id;
    public bool isBought;
    public int buyValue;
}
