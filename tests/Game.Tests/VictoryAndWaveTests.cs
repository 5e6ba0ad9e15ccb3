/*
 * Checks the two victory screens and the Wave bookkeeping. The medal screen awards skulls and
 * medals from lives kept and saves the won level. Skulls are divided by lives lost above one. The
 * survival screen adds its own skulls. Wave sums spawn time and unit counts, including creeps
 * spawned when others are destroyed.
 */
using System;
using UnityEngine;
using Xunit;

public class VictoryAndWaveTests : SceneTest, IDisposable
{
    /// <summary>
    /// The screens read static game state, so every test ends by putting lives, kill counts,
    /// resources and wave id back to their starting values before the base cleanup.
    /// </summary>
    public new void Dispose()
    {
        GameControl.playerLife = GameControl.playerLifeStart = 10;
        GameController.ZombiesKilled = new int[9];
        ResourceManager.resources = new int[1];
        SpawnManager.currentWaveID = 0;
        base.Dispose();
    }

    /// <summary>
    /// Sets the starting and ending lives and nine kill counts, then shows the medal screen for the
    /// level and updates it once.
    /// </summary>
    static VictoryMedals Medals(int start, int end, int level)
    {
        Globals();
        GameControl.playerLifeStart = start;
        GameControl.playerLife = end;
        GameController.ZombiesKilled = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        GameObject v = Make("Victory");
        Add<LevelData>(v).levelNum = level;
        VictoryMedals m = v.AddComponent<VictoryMedals>();
        m.medals = new[] { Add<UISprite>(v, "Gold"), Add<UISprite>(v, "Silver"), Add<UISprite>(v, "Bronze") };
        m.Skulls = Add<UILabel>(v, "Skulls");
        Activate(v);
        Engine.Frame();
        return m;
    }

    [Fact]
    public void VictoryScreensAwardMedalsAndSkullsAndSaveTheLevelWon()
    {
        LoadSheets();
        ResourceManager.resources = new[] { 77 };
        VictoryMedals m = Medals(5, 5, 0);
        Assert.Equal(new[] { "medal", "medal", "medal" }, Array.ConvertAll(m.medals, s => s.spriteName));
        Assert.Equal(77, GlobalGameData.instance.Coins);
        // Winning level 0 is expected to save 233 skulls, advance Slot0_Level to 1 and mark all
        // three of that level's medals.
        Assert.Equal(new[] { 233, 1, 1, 1, 1 }, Array.ConvertAll(new[] { "Skulls", "Slot0_Level", "Slot0_Medal_0_0", "Slot0_Medal_0_1", "Slot0_Medal_0_2" }, k => PlayerPrefs.GetInt(k)));
        Assert.Equal(100f, PlayerPrefs.GetFloat("com.zombiecat.achieve5"));
        Engine.Run(24f, 0.1f);
        Assert.Equal("+233", m.Skulls.text);
        Assert.Equal(1, Logged("play Skull_Count_Reveal"));

        SpawnManager.currentWaveID = 12;
        GlobalGameData.instance.GetCurrentSlot().level = 7;
        GameObject s = Make("Survival");
        VictorySurvival v = s.AddComponent<VictorySurvival>();
        v.Skulls = Add<UILabel>(s, "Skulls");
        v.Wave = Add<UILabel>(s, "Wave");
        v.Title = Add<UILabel>(s, "Title");
        v.Level = Add<UILabel>(s, "Level");
        Activate(s);
        Engine.Run(14f, 0.1f);
        Assert.Equal(new[] { "12", "Train Station", "Level 3", "+133" }, new[] { v.Wave.text, v.Title.text, v.Level.text, v.Skulls.text });
        // Worked number: the survival screen's 133 adds to the 233 already saved, giving 366.
        Assert.Equal(366, PlayerPrefs.GetInt("Skulls"));
    }

    [Fact]
    public void VictorySkullsAreDividedByLivesLostAboveOneAndMedalsNeedMoreThanHalfOrAllLives()
    {
        // Each case is start lives, end lives, medals, skulls. Losing one life keeps 233. Losing 2
        // gives 233/2 = 116 and losing 3 gives 233/3 = 77. Two medals need more than half the
        // lives kept, so 2 of 4 earns one.
        foreach (int[] c in new[] { new[] { 5, 4, 2, 233 }, new[] { 5, 3, 2, 116 }, new[] { 5, 2, 1, 77 }, new[] { 4, 2, 1, 116 } })
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            VictoryMedals m = Medals(c[0], c[1], 3);
            Assert.Equal(c[2], Array.FindAll(m.medals, s => s.spriteName == "medal").Length);
            Assert.Equal(c[3], GlobalGameData.instance.Skulls);
            Assert.Equal(c[2] > 1 ? 1 : 0, GlobalGameData.instance.GetCurrentSlot().MedalData[0, 1]);
        }
        Assert.False(PlayerPrefs.HasKey("com.zombiecat.achieve5"));
    }

    [Fact]
    public void WavesTakeTheLongestSubWaveAndCountTheirUnitsWithWhatDestroyedUnitsSpawn()
    {
        GameObject imp = Engine.Prefab("Imp"), mid = Engine.Prefab("Spawner"), top = Engine.Prefab("Mother");
        imp.AddComponent<UnitCreep>();
        UnitCreep m = mid.AddComponent<UnitCreep>(), t = top.AddComponent<UnitCreep>();
        m.spawnUponDestroyed = imp;
        m.spawnNumber = 2;
        t.spawnUponDestroyed = mid;
        t.spawnNumber = 4;
        Wave w = new Wave { subWaves = new[] { new SubWave { unit = top, count = 5, interval = 2, delay = 3 }, new SubWave { unit = imp, count = 2, delay = 9 } } };
        // Worked number: the first sub-wave takes 3 + 5 × 2 = 13 s and the second 9 s; the longer
        // one wins.
        Assert.Equal(13f, w.CalculateSpawnDuration());
        // Each Mother yields 4 Spawners, and each Spawner yields 2 Imps, so one Mother counts as 1
        // + 4 + 8 = 13. Five Mothers make 65, plus the 2 Imps gives 67.
        Assert.Equal(67, w.InitUnitCountStats());
        Assert.Equal(65, w.subWaves[0].totalUnitCount);
        w.clearedUnitCount = 67;
        Assert.Equal(0, w.GetRemainingUnit());

        SubWave sw = w.subWaves[0];
        sw.overrideValue = new[] { 5, 7 };
        sw.MatchValue(4);
        // MatchValue pads overrideValue with -1 when it grows and cuts it when it shrinks.
        Assert.Equal(new[] { 5, 7, -1, -1 }, sw.overrideValue);
        sw.MatchValue(1);
        Assert.Equal(new[] { 5 }, sw.overrideValue);
    }
}
