/*
 * Plays the card-picking screen with fixed random seeds. Deal sets the player's skulls, builds
 * three cards, and fills CardGame's root, face and back fields by name through reflection. It then
 * runs two seconds before returning. Rewards reads the free specials and the skulls, and After
 * predicts them for a picked face, so each pick is checked as before-and-after counts.
 */
using System;
using UnityEngine;
using Xunit;

public class CardGameTests : SceneTest
{
    static readonly string[] Faces = { "card_airstrike", "card_catnip", "card_hearts", "card_kamikaze", "card_skulls", "card_skulls gold", "card_old hag" };

    static CardGame Deal(int skulls)
    {
        Globals();
        GlobalGameData.instance.Skulls = skulls;
        GameObject root = Make("Cards");
        CardGame c = root.AddComponent<CardGame>();
        c.Deck = Make("Deck", root);
        for (int i = 1; i <= 3; i++)
        {
            GameObject card = Make("Card" + i, root);
            card.AddComponent<BoxCollider>();
            typeof(CardGame).GetField("Card" + i + "Root").SetValue(c, card);
            foreach (string part in new[] { "Face", "Back" })
            {
                UISprite s = Add<UISprite>(card, part);
                s.gameObject.AddComponent<Animation>();
                typeof(CardGame).GetField("Card" + i + part).SetValue(c, s);
            }
        }
        c.ReDealButton = Make("ReDeal", root);
        c.RedealSprite = Add<UISprite>(c.ReDealButton, "Sprite");
        c.ContinueSprite = Add<UISprite>(root, "Continue");
        Activate(root);
        Engine.Run(2f);
        return c;
    }

    static int[] Rewards()
    {
        GlobalGameData d = GlobalGameData.instance;
        return new[] { d.SpecialAirStrikeFree, d.SpecialCatnipFree, d.SpecialHeartFree, d.SpecialKamakaziFree, d.Skulls };
    }

    /// <summary>
    /// Faces 0 to 3 add one to the matching free counter, plain skulls add 10, gold skulls add 50,
    /// and the old hag adds nothing. For example, card_skulls gold (index 5) turns 100 skulls into
    /// 150.
    /// </summary>
    static int[] After(string face, int[] before)
    {
        int[] r = (int[])before.Clone();
        int f = Array.IndexOf(Faces, face);
        if (f < 4)
            r[f]++;
        else if (f < 6)
            r[4] += f == 4 ? 10 : 50;
        return r;
    }

    [Fact]
    public void PickedCardGivesItsRewardAfterTheFlipAndReDealCostsFiftySkulls()
    {
        UnityEngine.Random.seed = 3;
        CardGame c = Deal(100);
        Assert.True(c.Card2Root.collider.enabled);
        Assert.Equal("card_skulls gold", c.Card2Face.spriteName);
        // A re-deal before any card is picked costs nothing.
        c.ReDeal();
        Assert.Equal(100, GlobalGameData.instance.Skulls);

        c.ClickCard2();
        Assert.False(c.Card1Root.collider.enabled);
        // The reward arrives between 1.0 and 1.2 seconds after the pick.
        Engine.Run(1f);
        Assert.Equal(100, GlobalGameData.instance.Skulls);
        Engine.Run(0.2f);
        Assert.Equal(150, GlobalGameData.instance.Skulls);

        c.ReDeal();
        Assert.Equal(100, GlobalGameData.instance.Skulls);
        Assert.Equal("card_hearts", c.Card1Face.spriteName);
        c.ClickCard1();
        Engine.Run(1.2f);
        // Reset and Globals() reload the saved state, which holds the heart from the second pick
        // and the 100 skulls left after the 50-skull re-deal.
        Engine.Reset();
        Globals();
        Assert.Equal(new[] { 0, 0, 1, 0, 100 }, Rewards());
    }

    [Fact]
    public void EveryFaceGivesItsOwnRewardAndFewSkullsHideTheReDealButton()
    {
        UnityEngine.Random.seed = 1;
        CardGame c = Deal(10000);
        Assert.True(c.ReDealButton.activeSelf);
        UISprite[] faces = { c.Card1Face, c.Card2Face, c.Card3Face };
        var seen = new System.Collections.Generic.HashSet<string>();
        // Cycles the picked position through cards 1 to 3, re-dealing each time, until all seven
        // faces have been seen, with at most 60 picks.
        for (int n = 0; seen.Count < 7 && n < 60; n++)
        {
            if (n > 0)
                c.ReDeal();
            int[] before = Rewards();
            c.SendMessage("ClickCard" + (n % 3 + 1));
            Engine.Run(1.2f, 0.1f);
            Assert.Equal(After(faces[n % 3].spriteName, before), Rewards());
            seen.Add(faces[n % 3].spriteName);
        }
        Assert.Equal(7, seen.Count);

        Engine.Reset();
        // With 49 skulls, one short of the 50 a re-deal costs, the button is hidden and ReDeal
        // charges nothing.
        c = Deal(49);
        Assert.False(c.ReDealButton.activeSelf);
        c.ClickCard1();
        Engine.Run(1.2f);
        GlobalGameData.instance.Skulls = 49;
        c.ReDeal();
        Assert.Equal(49, GlobalGameData.instance.Skulls);
    }
}
