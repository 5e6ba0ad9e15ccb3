/*
 * Checks AchievementController progress and the scrolling list. Controller() makes and activates a
 * fresh controller and runs one frame, so calling it again after Engine.Reset shows what was read
 * back from saved preferences. Touch replaces the touch list with one finger at a given height for
 * a single frame. Drag presses, moves, lifts and lets three seconds pass, then reads the list's
 * height.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AchievementTests : SceneTest
{
    static AchievementController Controller()
    {
        GameObject go = Make("Achievements");
        AchievementController c = Add<AchievementController>(go);
        Activate(go);
        Engine.Frame();
        return c;
    }

    static void Touch(float y, TouchPhase phase)
    {
        Engine.Touches = new List<Touch> { new Touch(0, new Vector2(0, y), phase) };
        Engine.Frame();
    }

    static float Drag(Transform list, float from, float to)
    {
        Touch(from, TouchPhase.Began);
        Touch(to, TouchPhase.Moved);
        Engine.Touches.Clear();
        Engine.Run(3);
        return list.position.y;
    }

    [Fact]
    public void ProgressOnlyRisesIsShownAndIsReadBackAfterARestart()
    {
        AchievementController c = Controller();
        GameObject go = Make("View");
        AchievementView view = Add<AchievementView>(go);
        view.Name = Add<UILabel>(go, "Name");
        view.Desc = Add<UILabel>(go, "Desc");
        view.Icon = Add<UISprite>(go, "Icon");
        view.Icon.spriteName = "locked";
        Activate(go);
        c.GainAchievement("com.zombiecat.achieve1", 40);
        // A lower value does not lower progress, so the description still shows 40%, and an
        // unknown key changes nothing.
        c.GainAchievement("com.zombiecat.achieve1", 30);
        c.GainAchievement("unknown", 50);
        Engine.Frame();
        Assert.Equal("Rookie", view.Name.text);
        Assert.Equal("Kill 10 Zombies\n[999999] (40%)", view.Desc.text);
        Assert.Equal("locked", view.Icon.spriteName);

        c.GainAchievement("com.zombiecat.achieve1", 100);
        c.GainAchievement("com.zombiecat.achieve2", 55);
        Engine.Frame();
        Assert.Equal("Kill 10 Zombies", view.Desc.text);
        Assert.Equal("01_kill 10 zombies", view.Icon.spriteName);

        Engine.Reset();
        c = Controller();
        Assert.True(c.AchievementList[0]._completed);
        Assert.Equal(55f, c.AchievementList[1]._percentComplete);
        Assert.False(c.AchievementList[1]._completed);
    }

    [Fact]
    public void ScrollDragsTheListBetweenItsLimits()
    {
        GameObject root = Make("Root");
        root.transform.localScale = new Vector3(1, 0.5f, 1);
        GameObject list = Make("List", root);
        Add<AchievementScroll>(list).root = root.transform;
        Add<InputController>(root);
        Activate(root);
        // The 200-pixel drag is expected to move the list 100, half the drag, matching the root's
        // 0.5 y scale. The next drag stops at 405, and the drag back down stops at 0.
        Assert.Equal(100, Drag(list.transform, 100, 300), 2);
        Assert.Equal(405, Drag(list.transform, 300, 2000), 2);
        Assert.Equal(0, Drag(list.transform, 2000, 0), 2);
    }
}
