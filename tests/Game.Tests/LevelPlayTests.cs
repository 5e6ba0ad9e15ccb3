/*
 * Checks that a GameController, on activation, instantiates the Interface prefab and resets the
 * static kill counts and catnip time. It then starts the gameplay playlist and updates achievement
 * progress from the global stats every 5 s. Level() builds and activates the controller object,
 * and a second call checks that the creation log still reads once.
 */
using UnityEngine;
using Xunit;

public class LevelPlayTests : SceneTest
{
    static GameObject Level()
    {
        GameObject go = Make("Level");
        Add<GameController>(go);
        Activate(go);
        return go;
    }

    [Fact]
    public void GameControllerSetsUpTheLevelAndChecksAchievementsEvery5s()
    {
        GameObject prefab = Engine.Prefab("Interface");
        prefab.tag = "Interface";
        Engine.AddResource("Prefabs/Interface", prefab);
        GameObject globals = Globals();
        GlobalGameData d = globals.GetComponent<GlobalGameData>();
        var a = globals.GetComponent<AchievementController>().AchievementList;
        d.Stat_ZombiesKilled = 7;
        GameController.ZombiesKilled[4] = 3;
        GameController.CatNipTime = 9;
        LevelData data = Add<LevelData>(Level());
        Assert.Equal("Interface(Clone)", GameObject.FindWithTag("Interface").name);
        // Setup zeroes all nine kill counters and the catnip time, and LevelData becomes the
        // instance.
        Assert.Equal(new int[9], GameController.ZombiesKilled);
        Assert.Equal(0f, GameController.CatNipTime);
        Assert.Same(data, LevelData.instance);

        GameController.CatNipTime = 7;
        Engine.Run(0.08f);
        Assert.Equal(0, Logged("playlist Gameplay_BG"));
        // The playlist starts between 0.08 s and 4.98 s, and progress stays at 0 until the 5 s
        // check.
        Engine.Run(4.9f);
        Assert.Equal(1, Logged("MasterAudio: playlist Gameplay_BG"));
        Assert.Equal(0f, a[0]._percentComplete);
        Engine.Run(0.05f);
        // 7 zombies killed give 70, 7 and 0.7 percent on the first three achievements.
        Assert.Equal(new[] { 70f, 7f, 0.7f }, new[] { a[0]._percentComplete, a[1]._percentComplete, a[2]._percentComplete });
        // Catnip time has counted down from 7 by about 5 s of play.
        Assert.InRange(GameController.CatNipTime, 1.9f, 2f);
        d.Stat_ZombiesKilled = 12;
        d.Stat_WitchZombiesKilled = 1;
        Engine.Run(5);
        Assert.Equal(12f, a[1]._percentComplete);
        Assert.True(a[12]._completed);

        Level();
        Assert.Equal(1, Logged("Create Object Interface INIT!"));
    }
}
