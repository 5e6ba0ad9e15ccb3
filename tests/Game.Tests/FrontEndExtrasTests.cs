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
        System.Func<float[]> z = () => System.Array.ConvertAll(c.Panels, p => p.transform.localPosition.z);
        float[] before = z();
        Assert.True(c.Panels[0].animation.isPlaying);
        Assert.False(c.Panels[2].animation.isPlaying);

        c.SelectP3();
        c.SelectP3();
        Assert.True(c.Panels[2].animation.isPlaying);
        Assert.Equal(new[] { before[0] + 5, before[1] + 5, before[2] }, z());
    }

    [Fact]
    public void FlappyPlayerWaitsPromptsFliesOnTapsAndCrashesKeepingTheHighScore()
    {
        PlayerPrefs.SetInt("FZMHighScore", 3);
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
        GameObject wall = Make("Wall");
        wall.AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(5, 0, 0);
        Activate(root, wall);

        Engine.Run(24.8f);
        Assert.Equal("", p.HiScoreMesh.text);
        Assert.False(p.Sprite.activeSelf);
        Engine.Run(0.4f);
        Assert.StartsWith("Tap Screen To Play", p.ScoreMesh.text);
        Assert.Equal("HighScore:3", p.HiScoreMesh.text);
        Engine.MouseButtons[0] = true;
        Engine.Frame();
        Engine.MouseButtons[0] = false;
        Engine.Run(0.05f);
        Assert.True(p.Sprite.activeSelf);
        Assert.Equal("Score:0", p.ScoreMesh.text);
        Assert.True(p.rigidbody.velocity.y < 0);

        Engine.MouseButtons[0] = true;
        Engine.Frame();
        Engine.MouseButtons[0] = false;
        Engine.Run(0.2f);
        Assert.True(p.rigidbody.velocity.y > 0);
        Assert.True(p.Anim.IsPlaying("Flying"));

        FlappyPlayer.Score = 10;
        wall.transform.position = p.transform.position;
        Engine.Run(0.05f);
        Assert.Single(Object.FindObjectsOfType(typeof(ParticleSystem)));
        Assert.Equal(10, PlayerPrefs.GetInt("FZMHighScore"));
        Assert.Equal(0, FlappyPlayer.Score);
        Assert.False(p.Sprite.activeSelf);
    }
}
