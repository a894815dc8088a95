// Stands in for iTween, the tweening library the scripts call (TickerGui, TacticalTickerGui,
// MoveSample, RotateSample): a small working replacement written from those callers, not the
// library. Each call adds an iTween component to its target, which advances every frame of the
// engine stand-in's loop. Motion is linear whatever the ease type.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutExpo, easeInOutBack }

    enum Kind { Value, Move, Rotate }

    Kind kind;
    float from;
    float to;
    Vector3 amount;
    string onUpdate;
    double elapsed;
    float applied;

    float time = 1f;
    float delay;
    bool pingPong;

    // Pairs of key and value; keys compare without regard to case.
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs pairs of key and value.");
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // Sends onupdate the value going from "from" to "to" to the target each frame.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = Launch(target, args, Kind.Value);
        tween.from = ToFloat(Get(args, "from"), 0f);
        tween.to = ToFloat(Get(args, "to"), 0f);
        tween.onUpdate = Get(args, "onupdate") as string;
    }

    // Adds x, y, z (or "amount") to the target's position over the time.
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move).amount = Amount(args);
    }

    // Adds x, y, z (or "amount") whole turns to the target's eulerAngles over the time.
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate).amount = Amount(args) * 360f;
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.time = ToFloat(Get(args, "time"), 1f);
        tween.delay = ToFloat(Get(args, "delay"), 0f);
        var loop = Get(args, "looptype");
        tween.pingPong = loop != null && string.Equals(loop.ToString(), "pingPong", StringComparison.OrdinalIgnoreCase);
        // The ease type is checked (an EaseType or its name) but motion stays linear.
        var ease = Get(args, "easetype");
        if (ease != null && !(ease is EaseType)) Enum.Parse(typeof(EaseType), ease.ToString(), true);
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        // Within a millionth of a second counts as reached: frame times do not add up exactly.
        double t = elapsed - delay + 1e-6;
        if (t < 0) return;
        float progress;
        bool done;
        if (time <= 0f)
        {
            progress = 1f;
            done = true;
        }
        else if (pingPong)
        {
            // Even legs go forth, odd legs come back.
            double legs = t / time;
            double leg = Math.Floor(legs);
            float part = (float)Math.Min(legs - leg, 1.0);
            progress = leg % 2 == 0 ? part : 1f - part;
            done = false;
        }
        else
        {
            done = t >= time;
            progress = done ? 1f : (float)(t / time);
        }
        Apply(progress);
        if (done) Destroy(this);
    }

    void Apply(float progress)
    {
        switch (kind)
        {
            case Kind.Value:
                if (onUpdate != null) gameObject.SendMessage(onUpdate, from + (to - from) * progress);
                break;
            case Kind.Move:
                transform.position = transform.position + amount * (progress - applied);
                break;
            case Kind.Rotate:
                transform.eulerAngles = transform.eulerAngles + amount * (progress - applied);
                break;
        }
        applied = progress;
    }

    static object Get(Hashtable args, string key)
    {
        foreach (DictionaryEntry entry in args)
        {
            if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase)) return entry.Value;
        }
        return null;
    }

    static float ToFloat(object value, float fallback)
    {
        return value == null ? fallback : Convert.ToSingle(value);
    }

    static Vector3 Amount(Hashtable args)
    {
        var amount = Get(args, "amount");
        var result = amount is Vector3 ? (Vector3)amount : Vector3.zero;
        result.x += ToFloat(Get(args, "x"), 0f);
        result.y += ToFloat(Get(args, "y"), 0f);
        result.z += ToFloat(Get(args, "z"), 0f);
        return result;
    }
}
