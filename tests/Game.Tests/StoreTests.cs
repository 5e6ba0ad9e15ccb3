/*
 * Checks the store entries against the test billing stub. Each entry fills in its own text on
 * start. A pending purchase locks the UI until the answer arrives. Failed and paid purchases
 * change skulls as expected, and the totals are still there after a global reset.
 */
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest
{
    /// <summary>
    /// Wires one entry to the root's panel and uses the root's first child as its back button, so
    /// the Back object must exist before any entry is made.
    /// </summary>
    static StoreData Entry(GameObject root, string name, string id)
    {
        StoreData s = Add<StoreData>(root, name);
        s.id = id;
        s.icon = Add<UISprite>(s.gameObject, "Icon");
        s.title = Add<UILabel>(s.gameObject, "Title");
        s.desc = Add<UILabel>(s.gameObject, "Desc");
        s.cost = Add<UILabel>(s.gameObject, "Cost");
        s.button = Make("Buy", s.gameObject);
        s.DragPanel = root.GetComponent<UIPanel>();
        s.BackButton = root.transform.GetChild(0).gameObject;
        return s;
    }

    [Fact]
    public void StoreEntryShowsItsItemAndBuysThroughBilling()
    {
        Globals();
        GameObject root = Make("Store");
        root.AddComponent<UIPanel>();
        Make("Back", root);
        // Only the first entry's id is expected to gain the "android." prefix on start; the
        // doubler keeps the id it was given.
        StoreData s = Entry(root, "Skulls2", "com.zombiecats.skulls2"), doubler = Entry(root, "TEST Doubler", "com.zombiecats.skulls8");
        Activate(root);
        Engine.Frame();
        Assert.Equal("android.com.zombiecats.skulls2", s.id);
        Assert.Equal("com.zombiecats.skulls8", doubler.id);
        Assert.Equal(new[] { "Pocket of Skulls", "250 skulls", "$1.99", "store_skulls2" }, new[] { s.title.text, s.desc.text, s.cost.text, s.icon.spriteName });
        Assert.Equal("Skull Doubler", doubler.title.text);
        GlobalGameData d = GlobalGameData.instance;
        d.Skulls = 10;

        s.BuyButton();
        // While the billing answer is pending, drag and back are off; the failed answer a frame
        // later restores both and leaves the 10 skulls untouched.
        Assert.False(s.DragPanel.enabled || s.BackButton.activeSelf);
        Engine.Frame();
        Assert.Equal(1, Logged("Buy Fail"));
        Assert.True(s.DragPanel.enabled && s.BackButton.activeSelf);
        Assert.Equal(10, d.Skulls);

        BillingService.AnswerPaid = true;
        s.BuyButton();
        Engine.Frame();
        doubler.BuyButton();
        Engine.Frame();
        BillingService.AnswerPaid = false;
        // Worked number: the starting 10 plus the pack's 250 gives 260, and the doubler bought
        // second doubles that to 520.
        Assert.Equal(520, d.Skulls);
        Assert.Equal(2, d.Stat_ShopPurchase);
        Assert.True(AchievementController.instance.AchievementList[3]._completed);
        Assert.Equal(100f, PlayerPrefs.GetFloat("com.zombiecat.achieve4"));

        s.RestorePurchases();
        Assert.Equal(1, Logged("query purchases"));

        // After a reset the globals are rebuilt, so both totals must be read back from saved data.
        Engine.Reset();
        Globals();
        Assert.Equal(520, GlobalGameData.instance.Skulls);
        Assert.Equal(2, GlobalGameData.instance.Stat_ShopPurchase);
    }
}
