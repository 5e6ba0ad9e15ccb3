/*
 * Checks the arsenal side panel against the loaded sheets. Side builds an ArsenalSideInfo with
 * every label and root it fills in. Shown reduces the panel, buy and yes/no roots to a short
 * string such as "panel buy", so each step of the buy flow is checked with one comparison.
 */
using UnityEngine;
using Xunit;

public class ArsenalTests : SceneTest
{
    static ArsenalSideInfo Side()
    {
        LoadSheets();
        Globals();
        GameObject root = Make("Side");
        ArsenalSideInfo s = root.AddComponent<ArsenalSideInfo>();
        s.Icon = Add<UISprite>(root, "Icon");
        s.Title = Add<UILabel>(root, "Title");
        s.Info = Add<UILabel>(root, "Info");
        s.Info2 = Add<UILabel>(root, "Info2");
        s.Cost = Add<UILabel>(root, "Cost");
        s.BuyButtonRoot = Make("Buy", root);
        s.YesNoButtonRoot = Make("YesNo", root);
        s.PanelRoot = Make("Panel", root);
        s.AllStats = Make("AllStats", root);
        s.SlowStats = Make("SlowStats", root);
        s.RangeStats = new[] { Add<UILabel>(root, "Range") };
        s.DamageStats = new[] { Add<UILabel>(root, "Damage") };
        s.SpeedStats = new[] { Add<UILabel>(root, "Speed") };
        Activate(root);
        return s;
    }

    static string Shown(ArsenalSideInfo s)
    {
        return (s.PanelRoot.activeSelf ? "panel" : "-") + (s.BuyButtonRoot.activeSelf ? " buy" : "") + (s.YesNoButtonRoot.activeSelf ? " yesno" : "");
    }

    [Fact]
    public void PressedArsenalButtonShowsTheTowerLevelAndClickBuyYesUnlocksIt()
    {
        ArsenalSideInfo side = Side();
        GlobalGameData.instance.Skulls = 300;
        GameObject root = Make("Arsenal");
        UIButton press = Add<UIButton>(root, "Barracks2");
        ArsenalButton b = Add<ArsenalButton>(press.gameObject, "Image");
        b.towerlevel = 1;
        b.unlockedSprite = "open";
        b.lockedSprite = "shut";
        b.selectedSprite = "picked";
        Add<UISprite>(b.gameObject, "Sprite");
        // The press reaches the ArsenalButton only through this delegate to UpdateImage.
        press.onClick.Add(new EventDelegate(b, "UpdateImage"));
        Activate(root);
        Assert.Equal("shut", b.target.spriteName);
        Assert.Equal("-", Shown(side));

        Click(press.gameObject);
        Assert.Equal("picked", b.target.spriteName);
        Assert.Equal("panel buy", Shown(side));
        Assert.Equal(new[] { "Cat Barracks II", "More soldiers", "Soldiers hit harder", "100", "3", "3", "3" },
            new[] { side.Title.text, side.Info.text, side.Info2.text, side.Cost.text, side.RangeStats[0].text, side.DamageStats[0].text, side.SpeedStats[0].text });
        Assert.Equal("towermenu_slow", side.Icon.spriteName);
        Assert.True(side.SlowStats.activeSelf && !side.AllStats.activeSelf);

        // Buy asks for confirmation, and No goes back to the buy button. Yes spends the 100 cost
        // (300 skulls to 200) and saves Slot0_Tower_0_1 as 1, after which the button shows its
        // unlocked sprite.
        side.ClickBuy();
        Assert.Equal("panel yesno", Shown(side));
        side.ClickBuyNo();
        Assert.Equal("panel buy", Shown(side));
        side.ClickBuy();
        side.ClickBuyYes();
        Assert.Equal("panel", Shown(side));
        Assert.Equal(200, GlobalGameData.instance.Skulls);
        Assert.Equal(1, PlayerPrefs.GetInt("Slot0_Tower_0_1"));
        Click(press.gameObject);
        Assert.Equal("open", b.target.spriteName);
    }

    [Fact]
    public void LevelsAreOfferedAfterThePreviousOneAndOnlyForEnoughSkullsOutsideTheEditor()
    {
        ArsenalSideInfo side = Side();
        GlobalGameData d = GlobalGameData.instance;
        d.Skulls = 50;
        // SetTower(2, 2) shows nothing while SetTower(2, 1) offers a buy. With 50 skulls, ClickBuy
        // stays on the buy button instead of reaching yes/no.
        side.SetTower(2, 2);
        Assert.Equal("-", Shown(side));
        side.SetTower(2, 1);
        Assert.Equal("panel buy", Shown(side));
        Assert.True(side.AllStats.activeSelf && !side.SlowStats.activeSelf);
        side.ClickBuy();
        Assert.Equal("panel buy", Shown(side));

        // Setting TowerUnLocked[2, 2] by hand is what lets SetTower(2, 4) be offered.
        d.GetCurrentSlot().TowerUnLocked[2, 2] = true;
        side.SetTower(2, 4);
        Assert.Equal("panel buy", Shown(side));
        Assert.Equal("Flame Cat", side.Title.text);
        Assert.Equal("6", side.DamageStats[0].text);
        // In the editor, ClickBuy reaches yes/no despite too few skulls, and Yes unlocks the level
        // without spending any.
        Engine.IsEditor = true;
        side.ClickBuy();
        Assert.Equal("panel yesno", Shown(side));
        side.ClickBuyYes();
        Assert.Equal(50, d.Skulls);
        Assert.True(d.GetCurrentSlot().TowerUnLocked[2, 4]);

        // Relocking [2, 0] hides that entry again.
        d.GetCurrentSlot().TowerUnLocked[2, 0] = false;
        side.SetTower(2, 0);
        Assert.Equal("-", Shown(side));
    }
}
