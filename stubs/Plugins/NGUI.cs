// Stand-in for the NGUI UI kit: only the members this game's scripts call. Not the real package.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;   // color.a is the widget's alpha
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;

    public void MakePixelPerfect()
    {
        // No rendering, so there is no sprite size to match.
    }
}

public class UIPanel : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // The UI kit sends "OnClick" to the clicked object.
    private void OnClick()
    {
        current = this;
        foreach (EventDelegate d in onClick)
        {
            d.Execute();
        }
        current = null;
    }
}

// A public method without arguments, called by name on a target.
[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        target.GetType().GetMethod(methodName, System.Type.EmptyTypes).Invoke(target, null);
    }
}

// Moves a value linearly from its start to its end over duration seconds, then disables itself.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    private float elapsed;

    protected void Restart(float duration)
    {
        this.duration = duration;
        elapsed = 0f;
        if (duration <= 0f)
        {
            Sample(1f);
            enabled = false;
        }
        else
        {
            Sample(0f);
            enabled = true;
        }
    }

    // Protected, not private, so the engine finds it on the derived tween types.
    protected void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration);
        Sample(t);
        if (t >= 1f)
        {
            enabled = false;
        }
    }

    protected abstract void Sample(float t);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlpha>();
        }
        tween.from = go.GetComponent<UIWidget>().color.a;
        tween.to = alpha;
        tween.Restart(duration);
        return tween;
    }

    protected override void Sample(float t)
    {
        UIWidget widget = GetComponent<UIWidget>();
        Color c = widget.color;
        c.a = Mathf.Lerp(from, to, t);
        widget.color = c;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenScale>();
        }
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.Restart(duration);
        return tween;
    }

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}
