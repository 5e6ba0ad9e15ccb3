/*
 * Checks the shop buttons for the air strike, catnip and heart specials. A click buys a charge,
 * using free charges first and skulls otherwise, and BackClicked refunds charges the way they were
 * paid. Special<T>() builds a button with its sound, icon, labels and skull marker, using dynamic
 * so that one helper fills the same fields on each button type.
 */
using UnityEngine;
using Xunit;

public class SpecialsTests : SceneTest
{
    static dynamic Special<T>(GameObject root) where T : MonoBehaviour
    {
        dynamic b = Add<T>(root, typeof(T).Name);
        GameObject go = b.gameObject;
        Add<MA_UIPlaySound>(go).trigger = MA_UIPlaySound.Trigger.OnPlay1;
        b.icon = Add<UISprite>(go, "Icon");
        b.CostLabel = Add<UILabel>(go, "Cost");
        b.NumLabel = Add<UILabel>(go, "Num");
        b.Blurb = Add<UILabel>(go, "Blurb");
        b.Skull = Make("Skull", go);
        b.on = "on";
        b.off = "off";
        return b;
    }

    [Fact]
    public void SpecialButtonsSelectPayingFreeChargesOrSkullsAndBackRefunds()
    {
        LoadSheets();
        Globals();
        GameObject root = Make("Overview");
        dynamic air = Special<AirStrikeBuyButton>(root), nip = Special<CatNipBuyButton>(root), heart = Special<HeartBuyButton>(root);
        Activate(root);
        Engine.Frame();
        GlobalGameData d = GlobalGameData.instance;
        d.Skulls = 120;
        d.SpecialCatnipFree = 1;

        Click(air.gameObject);
        Click(nip.gameObject);
        Click(heart.gameObject);
        // After one click each, the counts are air strike 3, catnip 2 with its free charge used,
        // and heart 1, with skulls down from 120 to 20.
        Assert.Equal(new[] { 3, 2, 1, 0, 20 }, new[] { d.SpecialAirStrike, d.SpecialCatnip, d.SpecialHeart, d.SpecialCatnipFree, d.Skulls });
        Assert.Equal(3, Logged("MasterAudio: play Tap"));
        Assert.StartsWith("Airstrike:", (string)air.Blurb.text);
        Assert.StartsWith("Catnip:", (string)nip.Blurb.text);
        Assert.StartsWith("Heart:", (string)heart.Blurb.text);

        // A second air-strike click and BackClicked on the other two return every charge, all 100
        // skulls and the free catnip charge.
        Click(air.gameObject);
        heart.gameObject.SendMessage("BackClicked");
        nip.gameObject.SendMessage("BackClicked");
        Assert.Equal(new[] { 0, 0, 0, 1, 120 }, new[] { d.SpecialAirStrike, d.SpecialCatnip, d.SpecialHeart, d.SpecialCatnipFree, d.Skulls });
    }

    [Fact]
    public void FreeChargesGoFirstAndComeBackAsTheyWerePaid()
    {
        LoadSheets();
        Globals();
        GameObject root = Make("Overview");
        HeartBuyButton b = Special<HeartBuyButton>(root);
        Activate(root);
        GlobalGameData d = GlobalGameData.instance;
        d.Skulls = 60;
        d.SpecialHeartFree = 2;
        Engine.Frame();
        // With free charges the cost label reads 2 Free and the skull is hidden.
        Assert.Equal("2 Free", b.CostLabel.text);
        Assert.False(b.Skull.activeSelf);

        Click(b.gameObject);
        Engine.Frame();
        Assert.Equal(new[] { 1, 1, 60 }, new[] { d.SpecialHeart, d.SpecialHeartFree, d.Skulls });
        Assert.Equal("Ready!", b.CostLabel.text);
        Assert.Equal("on", b.icon.spriteName);
        // Clicking the selected heart again gives the free charge back.
        Click(b.gameObject);
        Assert.Equal(new[] { 0, 2, 60 }, new[] { d.SpecialHeart, d.SpecialHeartFree, d.Skulls });

        d.SpecialHeartFree = 0;
        // Without free charges a heart costs 50 skulls. The second click refunds them, the label
        // shows 50 followed by two spaces, and the skull reappears.
        Click(b.gameObject);
        Assert.Equal(10, d.Skulls);
        Click(b.gameObject);
        Engine.Frame();
        Assert.Equal(new[] { 0, 0, 60 }, new[] { d.SpecialHeart, d.SpecialHeartFree, d.Skulls });
        Assert.Equal("50  ", b.CostLabel.text);
        Assert.True(b.Skull.activeSelf);
        Assert.Equal("off", b.icon.spriteName);

        // With 40 skulls, below the cost of 50, the skulls and heart count stay unchanged through
        // the click and Back.
        d.Skulls = 40;
        Click(b.gameObject);
        b.SendMessage("BackClicked");
        Assert.Equal(new[] { 0, 0, 40 }, new[] { d.SpecialHeart, d.SpecialHeartFree, d.Skulls });
        // Five clicks log four Tap sounds.
        Assert.Equal(4, Logged("MasterAudio: play Tap"));
    }
}
