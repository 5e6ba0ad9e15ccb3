/*
 * Runs each tower type on a rigged cat sprite and checks what it shows and plays. The cat stays
 * hidden until the tower is built, then faces the turret's heading and plays a shoot clip before
 * returning to idle. Further tests cover the nuclear tower's delayed laser strike and the flame
 * tower's burn loop with sound and light. The rest cover depth sorting and the two-click build
 * button. Rig is the shared setup: it builds one platform under a BuildManager before the tower,
 * then attaches the type under test next to a UnitTower.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TowerTests : SceneTest
{
    /// <summary>
    /// Returns dynamic so each tower type's own fields can be set without a cast; only
    /// RapidFlameTower also gets a particle system, light and sound name.
    /// </summary>
    static dynamic Rig(Type type, out GameObject go)
    {
        GameObject build = Make("Build");
        go = Make("Tower");
        Transform pad = Add<PlatformTD>(build, "Platform").transform;
        build.AddComponent<BuildManager>().platforms = new[] { pad };
        Activate(build);
        go.AddComponent<UnitTower>();
        dynamic t = go.AddComponent(type);
        tk2dSprite cat = Add<tk2dSprite>(go, "Cat");
        tk2dSpriteAnimator anim = cat.gameObject.AddComponent<tk2dSpriteAnimator>();
        List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
        DirectionData[] idle = new DirectionData[8], shoot = new DirectionData[8];
        // Makes eight idle and eight shoot clips, one per direction. Each has 4 frames at 10 fps,
        // so a shoot clip lasts 0.4 s. Only shoot frame 2 fires an event, and only idle loops.
        // Idle directions 4 to 7 flip the sprite on x.
        for (int i = 0; i < 8; i++)
        {
            idle[i] = new DirectionData { anim = "idle" + i, flipx = i > 3 };
            shoot[i] = new DirectionData { anim = "shoot" + i };
            foreach (string n in new[] { "idle", "shoot" })
            {
                tk2dSpriteAnimationFrame[] f = new tk2dSpriteAnimationFrame[4];
                for (int k = 0; k < 4; k++)
                    f[k] = new tk2dSpriteAnimationFrame { triggerEvent = n == "shoot" && k == 2 };
                clips.Add(new tk2dSpriteAnimationClip { name = n + i, frames = f, fps = 10, loop = n == "idle" });
            }
        }
        anim.Library = new tk2dSpriteAnimation { clips = clips.ToArray() };
        t.IdleData = idle;
        t.ShootData = shoot;
        t.catSprite = cat;
        t.catAnimatedSprite = anim;
        t.Turret = Make("Turret", go).transform;
        if (type == typeof(RapidFlameTower))
        {
            t.flameEffect = Add<ParticleSystem>(go, "Flame");
            t.FlameTrans = t.flameEffect.transform;
            t.FlameLight = t.flameEffect.gameObject.AddComponent<Light>();
            t.FlameLight.intensity = 0;
            t.FlameSound = "Flamer";
        }
        return t;
    }

    [Theory]
    [InlineData(typeof(AreaTower))]
    [InlineData(typeof(AreaTowerBazooka))]
    [InlineData(typeof(RangeTower))]
    [InlineData(typeof(RapidTower))]
    [InlineData(typeof(RapidFlameTower))]
    public void CatShowsOnceBuiltFacesTheTurretAndShootsOnceThenIdles(Type type)
    {
        GameObject go;
        dynamic t = Rig(type, out go);
        ParticleSystem casing = Add<ParticleSystem>(go, "Casing");
        if (type == typeof(RapidTower))
            t.casingeffect = casing;
        tk2dSpriteAnimator anim = t.catAnimatedSprite;
        Transform turret = t.Turret;
        turret.rotation = Quaternion.Euler(0, 60, 0);
        Activate(go);
        Engine.Run(1f);
        // Before built is set, the cat stays hidden even after a second of updates, though its
        // idle clip is already chosen from the 60-degree turret.
        Assert.False(anim.gameObject.activeSelf);
        Assert.Equal("idle1", anim.CurrentClip.name);
        go.GetComponent<UnitTower>().built = true;
        Engine.Run(0.6f);
        Assert.True(anim.gameObject.activeSelf);
        turret.rotation = Quaternion.Euler(0, 240, 0);
        Engine.Frame();
        // A 240-degree turret is expected to pick direction 5; idle5 has flipx set because 5 > 3.
        Assert.Equal("idle5", anim.CurrentClip.name);
        Assert.True(anim.GetComponent<tk2dSprite>().FlipX);
        t.Shoot();
        Assert.Equal("shoot5", anim.CurrentClip.name);
        Assert.Equal(type == typeof(RapidTower), casing.isPlaying);
        Engine.Run(0.5f);
        // The 0.4 s shoot clip has ended within 0.5 s, so the animator has gone back to the idle
        // clip of the same direction.
        Assert.Equal("idle5", anim.CurrentClip.name);
    }

    [Fact]
    public void NuclearShootFrameStartsTheLaserThatStrikesTheCreepWithMostLifeHalfASecondLater()
    {
        Engine.AddLayer("Mask", 9);
        GameObject go;
        dynamic t = Rig(typeof(RangeTowerNuclear), out go);
        tk2dSpriteAnimator laser = Add<tk2dSpriteAnimator>(go, "Laser"), sat = Add<tk2dSpriteAnimator>(go, "Sat");
        laser.Library = sat.Library = ((tk2dSpriteAnimator)t.catAnimatedSprite).Library;
        t.laserAnim = laser;
        t.LaserAnimSat = sat;
        // Bit 9 matches the layer added above, so off, the one creep made with 0 instead of 9 in
        // its second argument, is skipped though it has the most life.
        t.Mask = (LayerMask)(1 << 9);
        UnitTower unit = go.GetComponent<UnitTower>();
        unit.baseStat.damage = 3;
        unit.built = true;
        UnitCreep strong = Creep(8, 9, 2), weak = Creep(5, 9, 1), off = Creep(20, 0, 3);
        Activate(go);
        Engine.Run(1f);
        Assert.True(((tk2dSprite)t.catSprite).gameObject.activeSelf);
        t.Shoot();
        Engine.Run(0.5f);
        Assert.True(laser.Playing);
        // The shoot event fires at frame 2, about 0.2 s in, and the strike lands half a second
        // after that. So strong still has 8 at 0.5 s and is hit by 0.8 s.
        Assert.Equal(8f, strong.life);
        Engine.Run(0.3f);
        // Worked number: strong drops from 8 to 5 by the tower's damage of 3, weak and off are
        // untouched, and the satellite sits on the struck creep.
        Assert.Equal(new[] { 5f, 5f, 20f }, new[] { weak.life, strong.life, off.life });
        Assert.Equal(strong.transform.position, sat.transform.position);
    }

    [Fact]
    public void FlameTowerBurnsItsTargetEachSecondWithSoundAndLightAndStopsWhenTheTargetIsGone()
    {
        LoadSheets();
        GameObject go;
        dynamic t = Rig(typeof(RapidFlameTower), out go);
        ParticleSystem flame = t.flameEffect;
        Light light = t.FlameLight;
        UnitTower unit = go.GetComponent<UnitTower>();
        unit.built = true;
        Activate(go);
        Engine.Run(0.6f);
        unit.target = Creep(10, 0, 1);
        Engine.Run(1.5f);
        Assert.True(flame.isPlaying && flame.loop);
        Assert.Equal(1, Logged("play FlameStart"));
        Assert.Equal(1, Logged("play Flamer"));
        Assert.True(light.intensity > 2);
        // From 10 to 8 within 1.5 s means two burn ticks: one when the target is picked up and one
        // a second later.
        Assert.Equal(8f, unit.target.life);
        Assert.True(unit.target.BurnTime > 2);
        unit.target = null;
        Engine.Run(0.5f);
        Assert.False(flame.isPlaying);
        // Losing the target stops the flame, fades the sound and dims the light. Destroying the
        // tower while it burns a new target fades the sound a second time.
        Assert.Equal(1, Logged("fade out Flamer"));
        Assert.True(light.intensity < 1);
        unit.target = Creep(10, 0, 1);
        Engine.Run(0.2f);
        UnityEngine.Object.Destroy(go);
        Engine.Frame();
        Assert.Equal(2, Logged("fade out Flamer"));
    }

    [Fact]
    public void TowerUpdateYSortsByDepthTowerOnEnableTurnsItsListOff()
    {
        GameObject go = Make("Tower"), off = Make("Range", go);
        Make("Ring", off);
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        go.AddComponent<TowerUpdateY>();
        go.AddComponent<TowerOnEnable>().OffList = new[] { off };
        go.transform.position = new Vector3(0, 0, 2);
        Activate(go);
        Engine.Frame();
        // The two depths give 210 at z = 2 and 290 at z = -2, so the sort order rises as z falls.
        // TowerOnEnable is expected to turn off the child of each listed object.
        Assert.Equal(210, sprite.SortingOrder);
        Assert.False(off.transform.GetChild(0).gameObject.activeSelf);
        go.transform.position = new Vector3(0, 0, -2);
        Engine.Run(0.5f);
        Assert.Equal(290, sprite.SortingOrder);
    }

    /// <summary>
    /// Receiver for the button's callback names; each one logs the button's name so the test can
    /// count calls.
    /// </summary>
    class Menu : MonoBehaviour
    {
        void Pick(GameObject b) { Debug.Log("Pick " + b.name); }
        void Build(GameObject b) { Debug.Log("Build " + b.name); }
    }

    [Fact]
    public void BuildTowerButtonPopsInThenFirstClickPicksAndResetsSiblingsSecondClickBuilds()
    {
        GameObject menu = Make("Menu");
        BuildTowerButton[] b = { Add<BuildTowerButton>(menu, "B0"), Add<BuildTowerButton>(menu, "B1") };
        foreach (BuildTowerButton x in b)
        {
            x.Target = menu;
            x.FalseFunction = "Pick";
            x.TrueFunction = "Build";
            x.Tick = Add<UISprite>(x.gameObject, "Tick");
            x.tweenscale = x.gameObject.AddComponent<TweenScale>();
        }
        menu.AddComponent<Menu>();
        Activate(menu);
        // Each button starts at zero scale with its tick hidden and has scaled up to one within
        // 0.2 s.
        Assert.Equal(Vector3.zero, b[0].transform.localScale);
        Assert.False(b[0].Tick.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal(Vector3.one, b[0].transform.localScale);
        b[1].On = true;
        // The first click on an off button calls FalseFunction, turns it on and turns its sibling
        // off; a click on the now-on button calls TrueFunction.
        Click(b[0].gameObject);
        Assert.Equal(1, Logged("Pick B0"));
        Assert.True(b[0].On);
        Assert.False(b[1].On);
        Click(b[0].gameObject);
        Assert.Equal(1, Logged("Build B0"));
    }
}
