// Stands in for GoKit, the tweening library RotateBackground calls: a small working replacement
// written from that caller, not the library. Go.to starts a tween that a driver behaviour (made on
// first use) advances every frame of the engine stand-in's loop; it turns localEulerAngles
// linearly and calls its onComplete when its duration has passed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
    static GameObject driver;
    static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

    static Go()
    {
        Host.Cleared += () =>
        {
            driver = null;
            tweens.Clear();
        };
    }

    public static GoTween to(Transform target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        if (driver == null)
        {
            driver = new GameObject("GoKit driver");
            driver.AddComponent<GoKitDriver>();
        }
        tweens.Add(tween);
        return tween;
    }

    internal static void remove(AbstractGoTween tween)
    {
        tweens.Remove(tween);
    }

    internal static void update(float deltaTime)
    {
        foreach (var tween in tweens.ToArray())
        {
            if (tweens.Contains(tween)) tween.tick(deltaTime);
        }
    }
}

// The driver behaviour: advances the running tweens each frame.
internal class GoKitDriver : MonoBehaviour
{
    void Update()
    {
        Go.update(Time.deltaTime);
    }
}

public class GoTweenConfig
{
    internal bool hasRotation;
    internal Vector3 rotationEnd;
    internal bool rotationRelative;
    internal Action<AbstractGoTween> completeHandler;

    // Turns localEulerAngles to end, or by end when isRelative.
    public GoTweenConfig localRotation(Vector3 end, bool isRelative = false)
    {
        hasRotation = true;
        rotationEnd = end;
        rotationRelative = isRelative;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> handler)
    {
        completeHandler = handler;
        return this;
    }
}

public abstract class AbstractGoTween
{
    internal float duration;
    internal double elapsed;
    internal Action<AbstractGoTween> completeHandler;

    // Stops the tween where it is; onComplete is not called.
    public void destroy()
    {
        Go.remove(this);
    }

    internal void tick(float deltaTime)
    {
        elapsed += deltaTime;
        // Within a millionth of a second counts as reached: frame times do not add up exactly.
        bool done = elapsed + 1e-6 >= duration;
        apply(done ? 1f : (float)(elapsed / duration));
        if (!done) return;
        Go.remove(this);
        if (completeHandler != null) completeHandler(this);
    }

    internal abstract void apply(float progress);
}

public class GoTween : AbstractGoTween
{
    Transform target;
    bool hasRotation;
    Vector3 rotationStart;
    Vector3 rotationEnd;

    internal GoTween(Transform target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        completeHandler = config.completeHandler;
        hasRotation = config.hasRotation;
        rotationStart = target.localEulerAngles;
        rotationEnd = config.rotationRelative ? rotationStart + config.rotationEnd : config.rotationEnd;
    }

    internal override void apply(float progress)
    {
        if (hasRotation) target.localEulerAngles = rotationStart + (rotationEnd - rotationStart) * progress;
    }
}
