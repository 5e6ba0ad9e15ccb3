/*
 * Exercises small HUD pieces: a skulls label, message and sound buttons, a spawn button that
 * tracks a path on screen, UI rects that block the cursor, an effect object with rotation, sprite,
 * sort order and a disable log, and the Direction2D angle sectors. Cam() makes a tagged, active
 * camera of a given orthographic size.
 */
using System;
using UnityEngine;
using Xunit;

public class HudTests : SceneTest
{
    static Camera Cam(string tag, float size)
    {
        Camera c = Add<Camera>(Make(tag));
        c.tag = tag;
        c.orthographicSize = size;
        Activate(c.gameObject);
        return c;
    }

    /// <summary>
    /// Dirs applies one Direction2D factory to each angle and keeps only the direction number, so
    /// one assertion covers a whole row of angles.
    /// </summary>
    static int[] Dirs(Func<float, Direction2D> from, params float[] angles)
    {
        return Array.ConvertAll(angles, a => from(a).direction);
    }

    [Fact]
    public void SkullsLabelButtonMessagesAndSounds()
    {
        GameObject hud = Make("Hud");
        GlobalGameData data = Add<GlobalGameData>(hud);
        UILabel label = Add<UILabel>(hud, "Skulls");
        label.gameObject.AddComponent<UpdateSkullsLabel>();
        UISendMessage send = Add<UISendMessage>(hud, "Send");
        send.Message = "OnPlay1";
        MA_UIPlaySound bell = send.gameObject.AddComponent<MA_UIPlaySound>();
        bell.trigger = MA_UIPlaySound.Trigger.OnPlay1;
        bell.AudioGroup = "Bell";
        MA_UIPlaySound tap = Add<MA_UIPlaySound>(hud, "Tap");
        UIBroadcastMessage fire = Add<UIBroadcastMessage>(hud, "Fire");
        fire.Function = "AbilityFireWeapon";
        fire.Param = "Airstrike";
        string got = null;
        Messenger<string>.AddListener("AbilityFireWeapon", p => got = p);
        Activate(hud);
        // Skulls is set after activation, and the label is expected to show it one frame later.
        data.Skulls = 42;
        Engine.Frame();
        Assert.Equal("42", label.text);

        // Send's OnPlay1 makes the Bell sound play. Tap plays only once because its second click
        // comes after it is disabled. Fire broadcasts AbilityFireWeapon with Airstrike.
        Click(send.gameObject);
        Click(tap.gameObject);
        tap.enabled = false;
        Click(tap.gameObject);
        Click(fire.gameObject);
        Assert.Equal(1, Logged("MasterAudio: play Bell"));
        Assert.Equal(1, Logged("MasterAudio: play Tap"));
        Assert.Equal("Airstrike", got);
    }

    [Fact]
    public void SpawnButtonSitsAtItsSpotThenFollowsThePathOnScreen()
    {
        // The main camera has size 5 and the GUI camera size 1, so world points map onto GUI space
        // scaled by one fifth.
        Cam("MainCamera", 5);
        GameObject go = Make("SpawnButton");
        SpawnButtonTrack track = Add<SpawnButtonTrack>(go);
        track.nGUICam = Cam("GUICamera", 1);
        Activate(go);
        Engine.Frame();
        // With no path set, the button rests at (0.8, 0.9).
        Assert.Equal(new Vector3(0.8f, 0.9f, 0), go.transform.position);
        Transform path = Make("Path").transform;
        path.position = new Vector3(2, -1, 0);
        Messenger<Transform>.Broadcast("SetSpawnPath", path);
        Engine.Frame();
        // A path at (2, -1) gives (0.4, -0.2), which is each coordinate divided by 5. A path at
        // (100, 0) has its x held at 1.2.
        Assert.Equal(new Vector3(0.4f, -0.2f, 0), go.transform.position);
        path.position = new Vector3(100, 0, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(1.2f, 0, 0), go.transform.position);
    }

    [Fact]
    public void UIRectsRotationSpriteSortOrderAndDisableLog()
    {
        Rect r = new Rect(10, 10, 100, 50);
        TDTKUIRect.AddRect(r);
        // The rect spans x 10..110 and y 10..60. It is hit at cursor y 720 but not at y 20, so
        // IsCursorOnUI flips the cursor's y before comparing it with the rect.
        Assert.True(TDTKUIRect.IsCursorOnUI(new Vector3(20, 720, 0)));
        Assert.False(TDTKUIRect.IsCursorOnUI(new Vector3(20, 20, 0)));
        TDTKUIRect.RemoveRect(r);
        Assert.False(TDTKUIRect.IsCursorOnUI(new Vector3(20, 720, 0)));

        GameObject go = Make("Fx");
        Add<Rotate2>(go).rot = Vector3.up;
        tk2dSpriteAnimator anim = Add<tk2dSpriteAnimator>(go);
        anim.Library = new tk2dSpriteAnimation { clips = new[] { new tk2dSpriteAnimationClip { name = "a", frames = new[] { new tk2dSpriteAnimationFrame() } } } };
        Add<PlaySpriteOnEnable>(go);
        ParticleSystem ps = Add<ParticleSystem>(go);
        ParticleSystemSortOrder sort = Add<ParticleSystemSortOrder>(go);
        sort.order = 5;
        sort.LayerName = "FX";
        Add<CKTEST>(go);
        Activate(go);
        Assert.True(anim.Playing);
        Engine.Run(1);
        // Rotating about Vector3.up for 1 s leaves y at about 175 degrees, compared to one decimal
        // place.
        Assert.Equal(175, go.transform.eulerAngles.y, 1);
        Assert.Equal("FX", ps.renderer.sortingLayerName);
        Assert.Equal(5, ps.renderer.sortingOrder);
        Assert.Equal(0, Logged("TURNING OFF"));
        // TURNING OFF is logged only when the object is deactivated, not on start.
        go.SetActive(false);
        Assert.Equal(1, Logged("TURNING OFF"));
    }

    [Fact]
    public void Direction2DSectorsAndClampAngle()
    {
        // FromAngle gives 10 → 8, 44 → 1, 68 → 2 and 316 → 7.
        Assert.Equal(new[] { 8, 1, 2, 7 }, Dirs(Direction2D.FromAngle, 10, 44, 68, 316));
        // Diagonal sectors give only odd numbers. -1 and 360 land in the same sectors as 359 and
        // 0.
        Assert.Equal(new[] { 1, 1, 3, 5, 7, 7, 1 }, Dirs(Direction2D.FromAngleDiagonals, 0, 89.9f, 90, 180, 270, -1, 360));
        // Pole sectors give even numbers and change at 45, 135, 225 and 315 degrees. -46 lands
        // with 314, in sector 6.
        Assert.Equal(new[] { 0, 2, 4, 6, 0, 6 }, Dirs(Direction2D.FromAnglePoles, 44.9f, 45, 135, 225, 315, -46));
        // ClampAngle wraps into 0..360 with 360 excluded, so -1 becomes 359 and 360 becomes 0.
        Assert.Equal(new[] { 359f, 0f, 100f }, new[] { Direction2D.ClampAngle(-1), Direction2D.ClampAngle(360), Direction2D.ClampAngle(100) });
    }
}
