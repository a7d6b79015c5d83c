// Stand-in for the iTween plug-in: scale tweens (ScaleTo, PunchScale) played by a component in the frame loop.
using System;
using System.Collections;
using UnityEngine;

/// <summary>A running scale tween on its target; a new tween on the same object replaces the running one.</summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;
    bool punch;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Shakes the scale by amount, decaying back to where it was.</summary>
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, amount, time, true);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, scale, time, false);
    }

    /// <summary>Reads "scale" and "time" (default 1 second).</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        ScaleTo(target, (Vector3)args["scale"], args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f);
    }

    static void Launch(GameObject target, Vector3 value, float time, bool punch)
    {
        foreach (var running in target.GetComponents<iTween>()) Destroy(running);
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = value;
        tween.duration = time;
        tween.punch = punch;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
        if (punch)
            transform.localScale = from + to * (k >= 1f ? 0f : (float)(Math.Pow(2, -10 * k) * Math.Sin(k * 2 * Math.PI / 0.3)));
        else
            transform.localScale = Vector3.LerpUnclamped(from, to, k >= 1f ? 1f : (float)(1 - Math.Pow(2, -10 * k)));
        if (k >= 1f) Destroy(this);
    }
}
