/*
 * Checks that InputController turns touches, and in editor mode the mouse, into TouchTap,
 * TouchHeld, TouchRelease and pinch messages. Listen() subscribes to every message, records one
 * line per message and then starts the controller. Touches() and Mouse() each set one frame of
 * input and step it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InputTests : SceneTest
{
    static List<string> Listen()
    {
        List<string> log = new List<string>();
        foreach (string n in new[] { "TouchTap", "TouchHeld", "TouchRelease" })
            Messenger<TouchInformation>.AddListener(n, t => log.Add(n + t.TouchNumber + " " + t.Position.x + "," + t.Position.y));
        foreach (string n in new[] { "PinchFirstDistance", "PinchFirstAngle", "PinchDistance", "PinchAngle", "PinchLastDistance", "PinchLastAngle" })
            Messenger<float>.AddListener(n, v => log.Add(n + " " + v.ToString("0.#")));
        GameObject go = Make("Input");
        Add<InputController>(go);
        Activate(go);
        return log;
    }

    static void Touches(params Touch[] touches)
    {
        Engine.Touches = new List<Touch>(touches);
        Engine.Frame();
    }

    static void Mouse(float x, float y, bool down, bool shift = false)
    {
        Engine.IsEditor = true;
        Engine.MousePosition = new Vector3(x, y, 0);
        Engine.MouseButtons[0] = down;
        Engine.Keys.Clear();
        if (shift)
            Engine.Keys.Add(KeyCode.LeftShift);
        Engine.Frame();
    }

    [Fact]
    public void TouchesAndTheEditorMouseBecomeTapHeldReleaseAndPinchMessages()
    {
        List<string> log = Listen();
        Touches(new Touch(1, new Vector2(10.7f, 20), TouchPhase.Began));
        // A repeated Began sends no second tap, and touch number 2 produces no messages.
        Touches(new Touch(1, new Vector2(10.7f, 20), TouchPhase.Began));
        Touches(new Touch(1, new Vector2(30, 40), TouchPhase.Moved), new Touch(2, new Vector2(5, 5), TouchPhase.Moved));
        Touches(new Touch(1, new Vector2(30, 40), TouchPhase.Ended));
        Assert.Equal(new[] { "TouchTap1 10,20", "TouchHeld1 30,40", "TouchRelease1 30,40" }, log);

        log.Clear();
        Mouse(700, 400, true);
        Mouse(700, 400, true);
        // Mouse y 2000 is held at 768 in the Held message.
        Mouse(710, 2000, true);
        Mouse(710, 400, false);
        Mouse(700, 400, true);
        // Holding shift turns the drag into a pinch: the tap is released, then the pinch first,
        // change and last messages follow.
        Mouse(700, 400, true, true);
        Mouse(700, 700, true, true);
        Mouse(700, 700, false);
        Assert.Equal(new[] { "TouchTap0 700,400", "TouchHeld0 710,768", "TouchRelease0 710,400", "TouchTap0 700,400", "TouchRelease0 700,400",
            "PinchFirstDistance 0", "PinchFirstAngle 180", "PinchDistance 124.3", "PinchAngle 45",
            "PinchLastDistance 0", "PinchLastAngle 0" }, log);
    }

    [Fact]
    public void PinchAngleChangeWrapsTheShortWay()
    {
        List<string> log = Listen();
        Mouse(700, 400, true, true);
        // Measured from (400, 400), both points are 300 away, at 170 and 190 degrees. The logged
        // change is 20, not 340.
        Mouse(400 - 295.44f, 400 + 52.09f, true, true);
        Mouse(400 - 295.44f, 400 - 52.09f, true, true);
        Assert.Equal("PinchAngle 20", log[5]);
    }
}
