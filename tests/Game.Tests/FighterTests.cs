/*
 * Builds a slow tower on a build platform with the sheet data and globals loaded, then steps the
 * engine clock to check its fighters. The checks cover how many it trains and where they stand,
 * that they kill a creep, that they die to a toxic cloud on their layer, and that they walk back
 * when the tower is sold or vanish when it is destroyed. Tower() is called inside each test
 * because the scene is rebuilt for every test.
 */
using System;
using TowerDefense;
using UnityEngine;
using Xunit;

public class FighterTests : SceneTest
{
    static SlowTower Tower()
    {
        LoadSheets();
        Globals();
        // The fighter prefab goes on layer 10 with a collider, so the Toxic mask 1 << 10 in the
        // first test can reach it.
        GameObject build = Make("Build"), pad = Make("Platform", build), go = Make("SlowTower"), prefab = Engine.Prefab("Fighter");
        pad.AddComponent<PlatformTD>();
        // The fighter point sits at (0, 0, -4), and the ring of fighters asserted below is centred
        // there.
        pad.AddComponent<FighterPoint>().worldposition = new Vector3(0, 0, -4);
        build.AddComponent<BuildManager>().platforms = new[] { pad.transform };
        prefab.layer = 10;
        prefab.AddComponent<SphereCollider>();
        UnitTower unit = go.AddComponent<UnitTower>();
        unit.GoogleSheetName = "SlowTower";
        unit.built = true;
        SlowTower slow = go.AddComponent<SlowTower>();
        slow.fighterunitprefab = prefab.AddComponent<UnitFighter>();
        Activate(build, go);
        return slow;
    }

    [Fact]
    public void SlowTowerTrainsItsSheetsFightersInARingTheyFightAndDieAndWalkBackWhenSold()
    {
        // ZombiesKilled is static state, so it is zeroed here before the kill count below is
        // compared.
        GameController.ZombiesKilled[0] = 0;
        SlowTower slow = Tower();
        // After 1.2 s only one fighter is alive, and the next 6 s bring the number trained to
        // five.
        Engine.Run(1.2f);
        Assert.Single(slow.Fighters, f => f);
        Engine.Run(6f);
        UnitFighter[] all = slow.Fighters;
        Assert.Equal(5, GlobalGameData.instance.Stat_FighterTrained);
        for (int i = 0; i < 5; i++)
        {
            // Slot i sits at i*72 degrees on a ring of radius 1.25. For i = 1, x = 1.25*sin72 ≈
            // 1.19 and z = -4 - 1.25*cos72 ≈ -4.39.
            float a = i * 72 * Mathf.Deg2Rad;
            Assert.Equal(new Vector3(1.25f * Mathf.Sin(a), 0, -4 - 1.25f * Mathf.Cos(a)), all[i].transform.position);
        }

        GameObject zombie = Make("Zombie");
        zombie.transform.position = new Vector3(0, 0, -8);
        zombie.AddComponent<SphereCollider>();
        zombie.AddComponent<UnitCreep>().life = 2;
        Activate(zombie);
        Engine.Run(6f);
        Assert.False(zombie);
        Assert.Equal(1, GameController.ZombiesKilled[0]);
        Assert.Equal(1, GlobalGameData.instance.Stat_ZombiesKilled);

        // With HP lowered to 0.5, fighter 0 dies to the cloud within 0.5 s while fighter 1 is
        // still alive.
        all[0].HP = 0.5f;
        GameObject cloud = Make("Toxic");
        cloud.transform.position = all[0].transform.position;
        cloud.AddComponent<Toxic>().Mask = 1 << 10;
        Activate(cloud);
        Engine.Run(0.5f);
        Assert.False(all[0]);
        Assert.True(all[1]);
        Assert.Equal(1, GlobalGameData.instance.Stat_FighterKilled);

        // After selling, the four survivors are still present after 1 s as they walk back, and all
        // are gone 3 s later.
        slow.SendMessage("OnSell");
        Engine.Run(1f);
        Assert.Equal(4, Array.FindAll(all, f => f).Length);
        Engine.Run(3f);
        Assert.DoesNotContain(all, f => f);
    }

    [Fact]
    public void DestroyingTheSlowTowerRemovesItsFightersAtOnce()
    {
        SlowTower slow = Tower();
        Engine.Run(4f);
        UnitFighter[] all = slow.Fighters;
        // Destroy takes effect at the end of a frame, so two frames pass before the fighters are
        // expected to be gone.
        UnityEngine.Object.Destroy(slow.gameObject);
        Engine.Frame();
        Engine.Frame();
        Assert.DoesNotContain(all, f => f);
    }
}
