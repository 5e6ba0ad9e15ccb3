/*
 * Drives the ability buttons through a small scene: a camera 10 units above the origin looking
 * straight down, a ground box on layer 8, an InputController, AbilityData, and the airstrike and
 * catnip buttons. The starting charges are written into GlobalGameData. Fire sets the broadcast
 * button's Param and clicks it. Tap gives one frame with a touch that has just begun and then one
 * frame with no touch.
 */
using UnityEngine;
using Xunit;

public class AbilityTests : SceneTest
{
    AbilityData data;
    AirstrikeButton air;
    UIBroadcastMessage fire;

    void Scene(int airstrikes, int kamikazes, int catnips)
    {
        Engine.AddLayer("Ground", 8);
        GameObject cam = Make("Camera"), ground = Make("Ground"), ui = Make("UI");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 10, 0);
        // Euler(90, 0, 0) turns forward to -y, up to +z and right to +x, so the stub Camera maps
        // screen x to world x and screen y to world z.
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        ground.layer = 8;
        ground.transform.position = new Vector3(2, -1, 2);
        // The box is centred at (2, -1, 2) with size 4, so it covers x and z from 0 to 4.
        ground.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
        ui.AddComponent<InputController>();
        Globals();
        GlobalGameData.instance.SpecialAirStrike = airstrikes;
        GlobalGameData.instance.SpecialKamakazi = kamikazes;
        GlobalGameData.instance.SpecialCatnip = catnips;
        data = ui.AddComponent<AbilityData>();
        GameObject strike = Engine.Prefab("AirStrike"), bomb = Engine.Prefab("SmartBomb");
        Airstrike a = strike.AddComponent<Airstrike>();
        a.ExplosionEffect = strike.AddComponent<ParticleSystem>();
        a.ExplosionAnimation = strike.AddComponent<Animation>();
        bomb.tag = "Bomb";
        Engine.AddResource("Prefabs/FX/AirStrike", strike);
        Engine.AddResource("Prefabs/FX/SmartBomb", bomb);
        air = Add<AirstrikeButton>(ui, "AirstrikeButton");
        air.abilityname = "AirStrike";
        air.fade = air.BulbAnim = Add<UISprite>(air.gameObject);
        air.Radar = Add<UISprite>(air.gameObject, "Radar");
        air.Radar.enabled = false;
        air.Bulbs = new[] { Make("B0", ui), Make("B1", ui), Make("B2", ui) };
        CatnipButton cat = Add<CatnipButton>(ui, "CatnipButton");
        cat.abilityname = "Catnip";
        cat.fade = cat.BulbAnim = Add<UISprite>(cat.gameObject);
        cat.Bulbs = new GameObject[0];
        fire = Add<UIBroadcastMessage>(ui, "Fire");
        fire.Function = "AbilityFireWeapon";
        Activate(cam, ground, ui);
        Engine.Frame();
    }

    void Fire(string ability)
    {
        fire.Param = ability;
        Click(fire.gameObject);
    }

    static void Tap(float x, float y)
    {
        Engine.Touches.Add(new Touch(0, new Vector2(x, y), TouchPhase.Began));
        Engine.Frame();
        Engine.Touches.Clear();
        Engine.Frame();
    }

    [Fact]
    public void AirstrikeArmsAndDropsOnAGroundTapWhileCatnipAndKamikazeFireAtOnce()
    {
        Scene(3, 1, 2);
        Fire("AirStrike");
        Assert.True(AbilityData.Busy);
        Assert.True(air.Radar.enabled);
        Assert.Equal(1f, air.Radar.GetComponent<TweenAlpha>().to);

        Tap(768, 576);
        Airstrike strike = (Airstrike)Object.FindObjectOfType(typeof(Airstrike));
        // The asserted point fixes the screen at 1024 by 768. Through the stub Camera, viewport
        // (0.75, 0.75) gives x = 0.5·5·4/3 = 10/3 and z = 0.5·5 = 2.5, which lies inside the
        // ground square.
        Assert.Equal(new Vector3(10f / 3, 0, 2.5f), strike.transform.position);
        Assert.False(AbilityData.Busy);
        Assert.Equal(2, GlobalGameData.instance.SpecialAirStrike);
        // Three bulbs stand for three charges; after one strike the highest bulb goes dark and the
        // others stay lit.
        Assert.False(air.Bulbs[2].activeSelf);
        Assert.True(air.Bulbs[1].activeSelf);
        Assert.True(data.Weapons[0].currentdelay > 19);
        // The missile sound has played by 2.1 seconds after the drop; the hit sound plays only
        // between 2.1 and 3.1 seconds.
        Engine.Run(2.1f);
        Assert.Equal(1, Logged("play Missile_Attack"));
        Assert.Equal(0, Logged("play AirstrikeHit"));
        Engine.Run(1f);
        Assert.Equal(1, Logged("play AirstrikeHit"));
        Assert.True(strike.ExplosionEffect.isPlaying);
        Assert.Equal(100f, PlayerPrefs.GetFloat("com.zombiecat.achieve6"));

        // CatNipTime is zeroed so the asserted 7 comes from this shot alone.
        GameController.CatNipTime = 0;
        int accepted = 0;
        Messenger<string>.AddListener("AbilityFireWeaponAccepted", n => accepted++);
        Fire("Catnip");
        Assert.Equal(1, accepted);
        Assert.Equal(1, Logged("play CatNip"));
        Assert.Equal(7f, GameController.CatNipTime);
        Fire("Kamikaze");
        Engine.Frame();
        Assert.NotNull(GameObject.FindWithTag("Bomb"));
        Assert.Equal(0, GlobalGameData.instance.SpecialKamakazi);
    }

    [Fact]
    public void AbilitiesDoNotFireWhileCoolingDownWithoutChargesOrWhileAnotherIsArmed()
    {
        Scene(3, 0, 2);
        Assert.Equal(new[] { 80f, -100f, 200f }, data.Weapons.ConvertAll(w => w.xCoord));
        // With no kamikaze charges the shot is refused, and its cooldown stays at 0.
        Fire("Kamikaze");
        Assert.Equal(0f, data.Weapons[1].currentdelay);
        Fire("AirStrike");
        // Catnip is refused while the airstrike is armed, so no CatNip sound is logged.
        Fire("Catnip");
        Assert.Equal(0, Logged("play CatNip"));
        // On the 1024 by 768 screen this tap maps to x = -10/3 and z = -2.5, outside the ground
        // square. The strike stays armed and no charge is spent.
        Tap(256, 192);
        Assert.True(AbilityData.Busy);
        Assert.Null(Object.FindObjectOfType(typeof(Airstrike)));
        Assert.Equal(3, GlobalGameData.instance.SpecialAirStrike);
        Tap(768, 576);
        // Right after a drop the airstrike is cooling down, so firing again does not arm it.
        Fire("AirStrike");
        Assert.False(AbilityData.Busy);
    }
}
