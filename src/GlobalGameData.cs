using UnityEngine;

/// <summary>
/// One save slot: the level reached, the medals won per level, the unlocked tower levels and the
/// ability charges taken into the next level.
/// </summary>
[System.Serializable]
public class SaveSlot
{
    internal const int NumLevels = 15;
    internal const int NumMedals = 3;
    internal const int NumTowers = 4;         // SlowTower, AreaTower, RapidTower, RangeTower
    internal const int NumTowerLevels = 5;
    internal const int NumSpecials = 3;

    public int level;
    public int[,] MedalData;        // [level, medal 0..2], 1 when won
    public bool[,] TowerUnLocked;   // [tower 0..3, tower level 0..4]
    public int[] Specials;          // charges by ability index: 0 airstrike, 1 kamikaze, 2 catnip

    public SaveSlot()
    {
        level = 0;
        MedalData = new int[NumLevels, NumMedals];
        TowerUnLocked = new bool[NumTowers, NumTowerLevels];
        Specials = new int[NumSpecials];

        // A new slot can build level 0 of every tower.
        for (int t = 0; t < NumTowers; t++)
        {
            TowerUnLocked[t, 0] = true;
        }
    }

    /// <summary>
    /// Saves the whole game, not only this slot, so skulls and free charges changed together with
    /// the slot are kept as well.
    /// </summary>
    public void Save()
    {
        GlobalGameData.instance.Save();
    }
}




/// <summary>
/// Persistent singleton holding the player's skulls, coins, free charges, stats and save slots;
/// everything is read from PlayerPrefs in Awake and written back by Save.
/// </summary>
public class GlobalGameData : MonoBehaviour
{
    private const int NumSlots = 3;

    private static GlobalGameData s_Instance = null; // Our instance to allow this class to be a singleton

    public int Skulls;
    public int Coins;

    // Charges picked on the overview screen for the next level. Airstrike, kamikaze and catnip
    // live in the current slot's Specials, which AbilityData spends in game.
    public int SpecialAirStrike
    {
        get { return GetCurrentSlot().Specials[0]; }
        set { GetCurrentSlot().Specials[0] = value; }
    }
    public int SpecialKamakazi
    {
        get { return GetCurrentSlot().Specials[1]; }
        set { GetCurrentSlot().Specials[1] = value; }
    }
    public int SpecialCatnip
    {
        get { return GetCurrentSlot().Specials[2]; }
        set { GetCurrentSlot().Specials[2] = value; }
    }
    public int SpecialHeart;

    // Free charges won in the card bonus.
    public int SpecialAirStrikeFree;
    public int SpecialKamakaziFree;
    public int SpecialCatnipFree;
    public int SpecialHeartFree;

    // Running totals, turned into achievement progress by GameController.
    public int Stat_ZombiesKilled;
    public int Stat_FighterTrained;
    public int Stat_FighterKilled;
    public int Stat_SpawnEarly;
    public int Stat_WitchZombiesKilled;
    public int Stat_FlyingZombiesKilled;
    public int Stat_ShopPurchase;

    public SaveSlot[] Slots = null;
    public int CurrentSlot = 0;

    private void Awake()
    {
        DontDestroyOnLoad(this);

        Slots = new SaveSlot[NumSlots];
        for (int s = 0; s < NumSlots; s++)
        {
            Slots[s] = new SaveSlot();
        }

        Load();
    }

    public SaveSlot GetCurrentSlot()
    {
        return Slots[CurrentSlot];
    }

    public int GetSlotLevel()
    {
        return GetCurrentSlot().level;
    }

    /// <summary>
    /// The level name comes from the LevelName column of the LevelInfo sheet, row = level.
    /// </summary>
    public string GetLevelName(int level)
    {
        return GoogleDataController.GetValueString("LevelInfo", "LevelName", level, "Level " + (level + 1));
    }

    /// <summary>
    /// Moves the current slot on to the next level; the last level stays the last.
    /// </summary>
    public void WonLevel()
    {
        if (GetCurrentSlot().level < SaveSlot.NumLevels - 1)
            GetCurrentSlot().level++;
    }

    public void UnLockTower(int tower, int level)
    {
        GetCurrentSlot().TowerUnLocked[tower, level] = true;
        Save();
    }

    /// <summary>
    /// Writes the global values and all slots to PlayerPrefs.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("Skulls", Skulls);
        PlayerPrefs.SetInt("Coins", Coins);

        PlayerPrefs.SetInt("SpecialAirStrikeFree", SpecialAirStrikeFree);
        PlayerPrefs.SetInt("SpecialKamakaziFree", SpecialKamakaziFree);
        PlayerPrefs.SetInt("SpecialCatnipFree", SpecialCatnipFree);
        PlayerPrefs.SetInt("SpecialHeartFree", SpecialHeartFree);

        PlayerPrefs.SetInt("Stat_ZombiesKilled", Stat_ZombiesKilled);
        PlayerPrefs.SetInt("Stat_FighterTrained", Stat_FighterTrained);
        PlayerPrefs.SetInt("Stat_FighterKilled", Stat_FighterKilled);
        PlayerPrefs.SetInt("Stat_SpawnEarly", Stat_SpawnEarly);
        PlayerPrefs.SetInt("Stat_WitchZombiesKilled", Stat_WitchZombiesKilled);
        PlayerPrefs.SetInt("Stat_FlyingZombiesKilled", Stat_FlyingZombiesKilled);
        PlayerPrefs.SetInt("Stat_ShopPurchase", Stat_ShopPurchase);

        for (int s = 0; s < NumSlots; s++)
        {
            SaveSlotData(s);
        }
    }

    /// <summary>
    /// Reads back what Save wrote; keys never written keep a new game's values.
    /// </summary>
    private void Load()
    {
        Skulls = PlayerPrefs.GetInt("Skulls", 0);
        Coins = PlayerPrefs.GetInt("Coins", 0);

        SpecialAirStrikeFree = PlayerPrefs.GetInt("SpecialAirStrikeFree", 0);
        SpecialKamakaziFree = PlayerPrefs.GetInt("SpecialKamakaziFree", 0);
        SpecialCatnipFree = PlayerPrefs.GetInt("SpecialCatnipFree", 0);
        SpecialHeartFree = PlayerPrefs.GetInt("SpecialHeartFree", 0);

        Stat_ZombiesKilled = PlayerPrefs.GetInt("Stat_ZombiesKilled", 0);
        Stat_FighterTrained = PlayerPrefs.GetInt("Stat_FighterTrained", 0);
        Stat_FighterKilled = PlayerPrefs.GetInt("Stat_FighterKilled", 0);
        Stat_SpawnEarly = PlayerPrefs.GetInt("Stat_SpawnEarly", 0);
        Stat_WitchZombiesKilled = PlayerPrefs.GetInt("Stat_WitchZombiesKilled", 0);
        Stat_FlyingZombiesKilled = PlayerPrefs.GetInt("Stat_FlyingZombiesKilled", 0);
        Stat_ShopPurchase = PlayerPrefs.GetInt("Stat_ShopPurchase", 0);

        for (int s = 0; s < NumSlots; s++)
        {
            LoadSlotData(s);
        }
    }

    // The first slot's keys look like "Slot0_Level", "Slot0_Medal_3_0", "Slot0_Tower_2_4", "Slot0_Special_0".
    private void SaveSlotData(int s)
    {
        SaveSlot slot = Slots[s];
        string prefix = "Slot" + s + "_";

        PlayerPrefs.SetInt(prefix + "Level", slot.level);

        for (int l = 0; l < SaveSlot.NumLevels; l++)
        {
            for (int m = 0; m < SaveSlot.NumMedals; m++)
            {
                PlayerPrefs.SetInt(prefix + "Medal_" + l + "_" + m, slot.MedalData[l, m]);
            }
        }

        for (int t = 0; t < SaveSlot.NumTowers; t++)
        {
            for (int l = 0; l < SaveSlot.NumTowerLevels; l++)
            {
                PlayerPrefs.SetInt(prefix + "Tower_" + t + "_" + l, slot.TowerUnLocked[t, l] ? 1 : 0);
            }
        }

        for (int i = 0; i < SaveSlot.NumSpecials; i++)
        {
            PlayerPrefs.SetInt(prefix + "Special_" + i, slot.Specials[i]);
        }
    }

    private void LoadSlotData(int s)
    {
        SaveSlot slot = Slots[s];
        string prefix = "Slot" + s + "_";

        slot.level = PlayerPrefs.GetInt(prefix + "Level", slot.level);

        for (int l = 0; l < SaveSlot.NumLevels; l++)
        {
            for (int m = 0; m < SaveSlot.NumMedals; m++)
            {
                slot.MedalData[l, m] = PlayerPrefs.GetInt(prefix + "Medal_" + l + "_" + m, slot.MedalData[l, m]);
            }
        }

        for (int t = 0; t < SaveSlot.NumTowers; t++)
        {
            for (int l = 0; l < SaveSlot.NumTowerLevels; l++)
            {
                slot.TowerUnLocked[t, l] = PlayerPrefs.GetInt(prefix + "Tower_" + t + "_" + l, slot.TowerUnLocked[t, l] ? 1 : 0) == 1;
            }
        }

        for (int i = 0; i < SaveSlot.NumSpecials; i++)
        {
            slot.Specials[i] = PlayerPrefs.GetInt(prefix + "Special_" + i, slot.Specials[i]);
        }
    }



    //  A way to call the instance for the Singleton
    public static GlobalGameData instance
    {
        get
        {
            // If s_Instance is == null then find the GlobalGameData
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(GlobalGameData)) as GlobalGameData;
            }

            if (s_Instance == null)
            {
                Debug.Log("Could not locate a GlobalGameData object. GlobalGameData was Generated Automaticly.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        // Cleared on quit so the cached reference does not outlive the instance.
        s_Instance = null;
    }


}
