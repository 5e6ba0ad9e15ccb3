/*
 * Checks that GlobalGameData keeps skulls, specials, stats and per-slot progress in PlayerPrefs
 * and reads them back after an engine reset. It also checks the defaults of a fresh slot. Data()
 * builds and activates a new GlobalGameData, and calling it after Engine.Reset acts as a restart
 * with the same prefs file.
 */
using UnityEngine;
using Xunit;

public class SaveDataTests : SceneTest
{
    static GlobalGameData Data()
    {
        GameObject go = Make("GameData");
        GlobalGameData d = Add<GlobalGameData>(go);
        Activate(go);
        return d;
    }

    [Fact]
    public void SkullsChargesStatsAndSlotsAreReadBackAfterARestart()
    {
        GlobalGameData d = Data();
        d.Skulls = 120;
        d.SpecialCatnipFree = 2;
        d.Stat_FighterKilled = 33;
        d.CurrentSlot = 1;
        // Two wins on slot 1 raise its level to 2.
        d.WonLevel();
        d.WonLevel();
        d.GetCurrentSlot().MedalData[1, 2] = 1;
        // SpecialKamakazi is read back as Specials[1] of the current slot.
        d.SpecialKamakazi = 4;
        d.UnLockTower(2, 3);

        Engine.Reset();
        d = Data();
        SaveSlot s = d.Slots[1];
        Assert.Equal(new[] { 120, 2, 33, 2, 1, 4 }, new[] { d.Skulls, d.SpecialCatnipFree, d.Stat_FighterKilled, s.level, s.MedalData[1, 2], s.Specials[1] });
        Assert.True(s.TowerUnLocked[2, 3]);
        Assert.Equal(0, d.Slots[0].level);
    }

    [Fact]
    public void NewSlotLastLevelAndSpecialsOfTheCurrentSlot()
    {
        GlobalGameData d = Data();
        SaveSlot s = d.Slots[2];
        Assert.Equal(0, s.level);
        for (int t = 0; t < 4; t++)
            Assert.True(s.TowerUnLocked[t, 0] && !s.TowerUnLocked[t, 1]);
        d.CurrentSlot = 2;
        for (int i = 0; i < 20; i++)
            d.WonLevel();
        // Twenty wins stop the level at 14.
        Assert.Equal(14, d.GetSlotLevel());
        d.SpecialAirStrike = 3;
        Assert.Equal(3, s.Specials[0]);
        Assert.Equal(0, d.Slots[0].Specials[0]);
    }
}
