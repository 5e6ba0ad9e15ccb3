/*
 * Checks three front-end extras: share buttons that log their Facebook and Twitter attempts, a
 * comic that plays one panel's animation and pushes the other panels back in z, and a flappy
 * mini-game driven by engine time and simulated taps. Each test sets fields under an inactive root
 * and activates that root last. Results are read from engine logs, text meshes, PlayerPrefs and
 * object state.
 */
using UnityEngine;
using Xunit;

public class FrontEndExtrasTests : SceneTest
{
    [Fact]
    public void ShareButtonsPostThroughFacebookAndTwitter()
    {
        GameObject root = Make("Share");
        GameObject fb = Add<ButtonPostFaceBook>(root, "Facebook").gameObject, tw = Add<ButtonPostTwitter>(root, "Twitter").gameObject;
        Activate(root);
        // With no sign-in, the Facebook button logs one error. Twitter instead logs its login
        // dialog and a status that was not posted.
        Click(fb);
        Assert.Equal(1, Logged("Error: Facebook: not signed in"));
        Click(tw);
        Assert.Equal(1, Logged("TwitterAndroid: login dialog shown"));
        Assert.Equal(1, Logged("status not posted: Awesome game!"));
    }

    [Fact]
    public void ComicPlaysTheChosenPanelAndPushesTheOthersBack()
    {
        GameObject root = Make("Comic");
        Comic c = root.AddComponent<Comic>();
        c.Panels = new tk2dSprite[3];
        for (int i = 0; i < 3; i++)
            (c.Panels[i] = Add<tk2dSprite>(root, "P" + i)).gameObject.AddComponent<Animation>();
        Activate(root);
        // z reads each panel's local z so that moves can be compared with the starting values.
        System.Func<float[]> z = () => System.Array.ConvertAll(c.Panels, p => p.transform.localPosition.z);
        float[] before = z();
        Assert.True(c.Panels[0].animation.isPlaying);
        Assert.False(c.Panels[2].animation.isPlaying);

        // SelectP3 is called twice, yet panels 0 and 1 end only 5 back and panel 2 takes panel 0's
        // old z, so repeating the choice does not push the panels further.
        c.SelectP3();
        c.SelectP3();
        Assert.True(c.Panels[2].animation.isPlaying);
        Assert.Equal(new[] { before[0] + 5, before[1] + 5, before[0] }, z());
    }

    [Fact]
    public void FlappyPlayerWaitsPromptsFliesOnTapsAndCrashesKeepingTheHighScore()
    {
        // The stored high score of 1 is expected to appear as HighScore:1, and it is replaced by 2
        // after the crash.
        PlayerPrefs.SetInt("FZMHighScore", 1);
        GameObject root = Make("Flappy");
        FlappyPlayer p = Add<FlappyPlayer>(root, "Cat");
        p.gameObject.AddComponent<Rigidbody>();
        p.gameObject.AddComponent<SphereCollider>().radius = 0.1f;
        p.ScoreMesh = Add<tk2dTextMesh>(root, "Score");
        p.HiScoreMesh = Add<tk2dTextMesh>(root, "HiScore");
        p.Sprite = Make("Sprite", p.gameObject);
        p.Explosion = Engine.Prefab("Explosion");
        p.Explosion.AddComponent<ParticleSystem>();
        p.Anim = Add<tk2dSpriteAnimator>(root, "Anim");
        var frames = new[] { new tk2dSpriteAnimationFrame() };
        p.Anim.Library = new tk2dSpriteAnimation { clips = new[] { new tk2dSpriteAnimationClip { name = "Flying", frames = frames }, new tk2dSpriteAnimationClip { name = "Glide", frames = frames } } };
        FlappyObstacle high = Add<FlappyObstacle>(root, "High"), wall = Add<FlappyObstacle>(root, "Wall");
        // High sits at y 5 and Wall at y 0 with a box 4 tall. Both get speed 2 and RightLimit 4.
        high.transform.position = new Vector3(1, 5, 0);
        wall.transform.position = new Vector3(9, 0, 0);
        high.gameObject.AddComponent<BoxCollider>();
        wall.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
        foreach (FlappyObstacle o in new[] { high, wall })
        {
            o.Speed = 2;
            o.RightLimit = 4;
        }
        Activate(root);

        // For the first 24.8 s the high-score mesh is empty and the sprite is hidden. Within the
        // next 0.4 s the tap prompt and the high score appear.
        Engine.Run(24.8f);
        Assert.Equal("", p.HiScoreMesh.text);
        Assert.False(p.Sprite.activeSelf);
        Engine.Run(0.4f);
        Assert.StartsWith("Tap Screen To Play", p.ScoreMesh.text);
        Assert.Equal("HighScore:1", p.HiScoreMesh.text);
        // A tap is one frame with the left button down. The first tap starts play, after which the
        // player falls.
        Engine.MouseButtons[0] = true;
        Engine.Frame();
        Engine.MouseButtons[0] = false;
        Engine.Run(0.05f);
        Assert.True(p.Sprite.activeSelf);
        Assert.Equal("Score:0", p.ScoreMesh.text);
        Assert.True(p.rigidbody.velocity.y < 0);

        // A second tap gives upward speed and plays the Flying clip.
        Engine.MouseButtons[0] = true;
        Engine.Frame();
        Engine.MouseButtons[0] = false;
        Engine.Run(0.2f);
        Assert.True(p.rigidbody.velocity.y > 0);
        Assert.True(p.Anim.IsPlaying("Flying"));

        Engine.Run(0.5f);
        Assert.Equal("Score:1", p.ScoreMesh.text);
        // The score reaches 2. The crash 0.6 s later spawns one Explosion particle system, saves 2
        // as the high score, zeroes the static Score and puts both obstacles back where they
        // started.
        Engine.Run(3.2f);
        Assert.Equal("Score:2", p.ScoreMesh.text);
        Assert.Empty(Object.FindObjectsOfType(typeof(ParticleSystem)));
        Engine.Run(0.6f);
        Assert.Single(Object.FindObjectsOfType(typeof(ParticleSystem)));
        Assert.Equal(2, PlayerPrefs.GetInt("FZMHighScore"));
        Assert.Equal(0, FlappyPlayer.Score);
        Assert.Equal(new Vector3(1, 5, 0), high.transform.position);
        Assert.Equal(new Vector3(9, 0, 0), wall.transform.position);
        // No SendMessage in this run may be left without a receiver.
        Assert.Equal(0, Logged("has no receiver"));
        Assert.False(p.Sprite.activeSelf);
    }
}
