/*
 * Checks projectiles and area effects. Each bullet type flies from the origin to a target 4 away
 * with its sprite raised in z, then explodes at the target and is destroyed. Area damage and toxic
 * clouds hurt only creeps on their mask layer and in range, after a delay.
 */
using System;
using UnityEngine;
using Xunit;

public class ShotTests : SceneTest
{
    [Theory]
    [InlineData(typeof(BazookaBullet))]
    [InlineData(typeof(GeneralBullet))]
    [InlineData(typeof(ToxicBullet))]
    public void BulletFliesAnArcAndExplodesAtTheTarget(Type type)
    {
        GameObject go = Make("Bullet"), boom = Engine.Prefab("Boom");
        boom.tag = "Boom";
        Transform sprite = Make("Sprite", go).transform;
        // dynamic lets one test set the same fields and call StartBullet on all three bullet
        // types.
        dynamic b = go.AddComponent(type);
        b.sprite = sprite;
        b.Explosion = boom;
        Activate(go);
        b.StartBullet(Vector3.zero, new Vector3(4, 0, 0));
        Engine.Run(0.5f);
        // At 0.5 s the bullet is near x 2, about halfway to the target, and its sprite is raised
        // to z 1.5..1.7.
        Assert.InRange(go.transform.position.x, 1.8f, 2.2f);
        Assert.InRange(sprite.localPosition.z, 1.5f, 1.7f);
        Engine.Run(0.6f);
        Assert.False(go);
        Assert.True(Vector3.Distance(GameObject.FindWithTag("Boom").transform.position, new Vector3(4, 0, 0)) < 0.1f);
    }

    [Fact]
    public void AreaDamageAndToxicHitWhatIsInRangeOnTheirMaskAfterTheirDelays()
    {
        LoadSheets();
        Globals();
        GameController.ZombiesKilled[0] = 0;
        // Three creeps are on layer 9, at x 1.6, -1 and 3. One on layer 0 at x 1 is skipped by the
        // 1 << 9 mask.
        UnitCreep dies = Creep(2, 9, 1.6f), hurt = Creep(5, 9, -1), far = Creep(5, 9, 3), other = Creep(5, 0, 1);
        GameObject blast = Make("Blast"), cloud = Make("Toxic");
        AreaDamageZombies area = blast.AddComponent<AreaDamageZombies>();
        area.Mask = 1 << 9;
        // Damage lands between 0.1 s and 0.3 s. Two points kill the creep at 1.6 and leave the one
        // at -1 on 3, while the one at x 3 is out of range.
        area.GoogleRowNum = 2;
        Activate(blast);
        Engine.Run(0.1f);
        Assert.Equal(2f, dies.life);
        Engine.Run(0.2f);
        Assert.False(dies);
        Assert.Equal(1, GameController.ZombiesKilled[0]);
        Assert.Equal(new[] { 3f, 5f, 5f }, new[] { hurt.life, far.life, other.life });

        cloud.transform.position = new Vector3(4.5f, 0, 0);
        cloud.AddComponent<Toxic>().Mask = 1 << 9;
        Activate(cloud);
        Engine.Run(0.3f);
        Assert.Equal(5f, far.life);
        Engine.Run(0.2f);
        // The cloud at x 4.5 takes 0.75 from the creep at x 3 between 0.3 s and 0.5 s, leaves the
        // creep at -1 alone, and is gone by 1 s.
        Assert.Equal(new[] { 3f, 4.25f }, new[] { hurt.life, far.life });
        Assert.True(cloud);
        Engine.Run(0.5f);
        Assert.False(cloud);
    }
}
