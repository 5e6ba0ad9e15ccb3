// Stand-in for the iTween tweening package: only the members this game's scripts call. Not the real package.
using System.Collections;
using UnityEngine;

// One tween on its target: moves or scales it over "time" seconds, then removes itself.
public class iTween : MonoBehaviour
{
    private bool scaling;
    private bool isLocal;
    private bool easeInOutQuad;
    private float time;
    private float elapsed;
    private Vector3 from;
    private Vector3 to;

    // Key, value, key, value...
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // "position" (Vector3), "islocal" (bool, default false), "time" (float, default 1), "easeType" (string)
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, (Vector3)args["position"]);
    }

    // "scale" (Vector3, always the local scale), "time" (float, default 1), "easeType" (string)
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true, (Vector3)args["scale"]);
    }

    private static void Launch(GameObject target, Hashtable args, bool scaling, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.scaling = scaling;
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.easeInOutQuad = args.ContainsKey("easeType") && (string)args["easeType"] == "easeInOutQuad";
        tween.from = tween.Current();
        tween.to = to;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (easeInOutQuad)
        {
            t = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        }
        Set(Vector3.Lerp(from, to, t));
        if (elapsed >= time)
        {
            Destroy(this);
        }
    }

    private Vector3 Current()
    {
        if (scaling)
        {
            return transform.localScale;
        }
        return isLocal ? transform.localPosition : transform.position;
    }

    private void Set(Vector3 value)
    {
        if (scaling)
        {
            transform.localScale = value;
        }
        else if (isLocal)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }
}
