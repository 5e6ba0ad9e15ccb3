/*
 * Checks zombie behaviour: sprite facing, the boost shield and attack frame events, the area boost
 * and heal timers, depth sorting and body fade-out. A walking zombie plays the clip for its
 * heading on both body and shadow. A boost shows the shield for its duration. Frame events on the
 * attack clips log the attack. Nearby zombies on the masked layer are boosted and healed on
 * timers, and the boost count is capped.
 */
using System;
using UnityEngine;
using Xunit;

public class ZombieTests : SceneTest
{
    /// <summary>
    /// Gives the object a six-clip library of two frames each; the second frame carries the clip
    /// name as event info, which is what the attack logs react to.
    /// </summary>
    static tk2dSpriteAnimator Animated(GameObject go)
    {
        go.AddComponent<tk2dSprite>();
        tk2dSpriteAnimator a = go.AddComponent<tk2dSpriteAnimator>();
        // Only the even walk clips exist, so the expected picks must be walk0, 2, 4 or 6.
        a.Library = new tk2dSpriteAnimation { clips = Array.ConvertAll(new[] { "walk0", "walk2", "walk4", "walk6", "MeleeAttack", "ThrowAttack" },
            n => new tk2dSpriteAnimationClip { name = n, frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame { eventInfo = n } } }) };
        return a;
    }

    [Fact]
    public void ZombieSpriteFacesItsWalkShowsTheShieldWhileBoostedAndAttacksOnFrameEvents()
    {
        UnitCreep creep = Creep(10, 0, 0, "Zombie", false);
        tk2dSpriteAnimator body = Animated(creep.gameObject), shadow = Animated(Make("Shadow", creep.gameObject));
        ZombieSpriteControl z = creep.gameObject.AddComponent<ZombieSpriteControl>();
        z.unitCreep = creep;
        z.Shield = Add<tk2dSprite>(creep.gameObject, "Shield");
        z.ShadowanimatedSprite = shadow;
        z.Shadowsprite = shadow.GetComponent<tk2dSprite>();
        z.WalkData = new DirectionData[8];
        for (int i = 0; i < 8; i++)
            z.WalkData[i] = new DirectionData { anim = "walk" + i, flipx = i == 4 };
        Activate(creep.gameObject);
        Engine.Frame();
        Assert.False(z.Shield.gameObject.activeSelf);
        creep.transform.rotation = Quaternion.Euler(0, 60, 0);
        z.Normal_Update();
        // A 60-degree heading is expected to play walk2 on the body.
        Assert.Equal("walk2", body.CurrentClip.name);
        creep.transform.rotation = Quaternion.Euler(0, 150, 0);
        z.Normal_Update();
        // At 150 degrees the shadow follows the body to walk4, and both flip because only
        // direction 4 has flipx.
        Assert.Equal("walk4", shadow.CurrentClip.name);
        Assert.True(body.GetComponent<tk2dSprite>().FlipX && z.Shadowsprite.FlipX);

        creep.SendMessage("AOEBoost", 2f);
        Engine.Frame();
        Assert.True(z.Shield.gameObject.activeSelf);
        Engine.Run(2f);
        // The shield shows for the 2 seconds passed to AOEBoost and is hidden once they run out.
        Assert.False(z.Shield.gameObject.activeSelf);

        body.Play("MeleeAttack");
        Engine.Run(0.1f);
        body.Play("ThrowAttack");
        Engine.Run(0.1f);
        Assert.Equal(1, Logged("Zombie made a melee attack"));
        Assert.Equal(1, Logged("Zombie made a throw attack"));
    }

    [Fact]
    public void BoostAndHealReachUpToTheirMaxOfOtherZombiesInRangeOnTheirTimers()
    {
        UnitCreep boss = Creep(5, 9, 0, "Boss", false), far = Creep(5, 9, 5, "Z", false), other = Creep(5, 0, 1, "Z", false);
        UnitCreep[] near = { Creep(5, 9, 1, "Z", false), Creep(5, 9, -1, "Z", false), Creep(5, 9, 2, "Z", false) };
        BoostZombiesInRange boost = boss.gameObject.AddComponent<BoostZombiesInRange>();
        // Only creeps made with 9 as their second argument match this mask, so other stays outside
        // both effects, as do far and the boss itself.
        boost.Mask = 1 << 9;
        boost.MaxZombiesToBoost = 2;
        HealZombiesInRange heal = boss.gameObject.AddComponent<HealZombiesInRange>();
        heal.Mask = 1 << 9;
        heal.Delay = 0.3f;
        heal.HealPercent = 10;
        foreach (UnitCreep c in new[] { boss, far, other, near[0], near[1], near[2] })
            Activate(c.gameObject);
        Engine.Run(1.45f);
        // No heal has landed by 1.45 s, but one has by 1.55 s; later heals come every 0.3 s, so
        // near[2] reaches 7 by 1.85 s.
        Assert.Equal(5f, near[0].life);
        Engine.Run(0.1f);
        Assert.Equal(new[] { 5f, 5f, 5f, 6f, 6f, 6f }, Array.ConvertAll(new[] { boss, far, other, near[0], near[1], near[2] }, c => c.life));
        Engine.Run(0.3f);
        Assert.Equal(7f, near[2].life);
        Assert.Equal(0, Array.FindAll(near, c => c.BoostTime > 0).Length);
        Engine.Run(0.2f);
        // The first boost lands between 1.85 s and 2.05 s and reaches only two of the three nearby
        // creeps, because MaxZombiesToBoost is 2.
        Assert.Equal(2, Array.FindAll(near, c => c.BoostTime > 0).Length);
        Assert.Equal(0f, boss.BoostTime + far.BoostTime + other.BoostTime);

        int boosts = Logged("AOE Boost "), heals = Logged("AOE Heal ");
        boost.enabled = heal.enabled = false;
        // Turning both off and on again restarts their timers. The next 2.05 s then bring one more
        // boost and two more heals.
        boost.enabled = heal.enabled = true;
        Engine.Run(2.05f);
        Assert.Equal(new[] { boosts + 1, heals + 2 }, new[] { Logged("AOE Boost "), Logged("AOE Heal ") });
    }

    [Fact]
    public void ZombieUpdateYSortsByDepthEachFrameAndDestroyBodyFadesOverTheLastHalfSecond()
    {
        GameObject go = Make("Body");
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        go.AddComponent<ZombieUpdateY>();
        go.AddComponent<DestroyBody>().Sprite = sprite;
        go.GetComponent<DestroyBody>().DestroyTime = 1;
        go.transform.position = new Vector3(0, 0, 2);
        Activate(go);
        Engine.Frame();
        // The sort order is 210 at z = 2 and 290 at z = -2, the same as the tower.
        Assert.Equal(210, sprite.SortingOrder);
        go.transform.position = new Vector3(0, 0, -2);
        Engine.Run(0.45f);
        Assert.Equal(290, sprite.SortingOrder);
        Assert.Equal(1f, sprite.color.a);
        Engine.Run(0.3f);
        // With DestroyTime 1, alpha is still 1 at 0.45 s and near half at 0.75 s, partway through
        // the last half second.
        Assert.InRange(sprite.color.a, 0.4f, 0.6f);
    }
}
