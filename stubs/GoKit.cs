// Stand-in for the GoKit tween library (outside code that cannot be had here): a small working
// replacement. Tweens animate public properties or fields of their target by name, or a Transform's
// localScale, with the engine's frames; flows run tweens on one timeline, chains one after another.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, QuadOut, BackOut, ElasticOut, CubicInOut }

public class GoTweenConfig
{
    internal List<KeyValuePair<string, object>> properties = new List<KeyValuePair<string, object>>();
    internal GoEaseType easeType;

    /// <summary>
    /// Unlike GoKit's floatProp, colorProp and scale, these take no isRelative argument, so every
    /// end value is absolute.
    /// </summary>
    public GoTweenConfig floatProp(string name, float end) { properties.Add(new KeyValuePair<string, object>(name, end)); return this; }
    public GoTweenConfig colorProp(string name, Color end) { properties.Add(new KeyValuePair<string, object>(name, end)); return this; }
    public GoTweenConfig scale(Vector3 end) { properties.Add(new KeyValuePair<string, object>("localScale", end)); return this; }
    public GoTweenConfig setEaseType(GoEaseType ease) { easeType = ease; return this; }
}

public abstract class AbstractGoTween
{
    public int id;
    Action<AbstractGoTween> onComplete;
    protected float elapsed;

    public void setOnCompleteHandler(Action<AbstractGoTween> handler) { onComplete = handler; }
    public void play() { GoTweenDriver.Add(this); }
    public void destroy() { GoTweenDriver.Remove(this); }

    /// <summary>Advances by dt; once past the end it stops and calls the complete handler.</summary>
    internal void Advance(float dt)
    {
        elapsed += dt;
        Apply(elapsed);
        if (elapsed < Duration)
            return;
        GoTweenDriver.Remove(this);
        if (onComplete != null)
            onComplete(this);
    }

    internal abstract float Duration { get; }
    internal abstract void Apply(float time);
}

public class GoTween : AbstractGoTween
{
    readonly object target;
    readonly float duration;
    readonly GoTweenConfig config;
    MemberInfo[] members;
    object[] start;

    public GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
    }

    internal override float Duration { get { return duration; } }

    MemberInfo Member(string name)
    {
        Type t = target.GetType();
        return (MemberInfo)t.GetProperty(name) ?? t.GetField(name);
    }

    object Get(MemberInfo m) { return m is PropertyInfo ? ((PropertyInfo)m).GetValue(target) : ((FieldInfo)m).GetValue(target); }

    void Set(MemberInfo m, object v)
    {
        if (m is PropertyInfo) ((PropertyInfo)m).SetValue(target, v);
        else ((FieldInfo)m).SetValue(target, v);
    }

    /// <summary>Start values are read when the tween first runs (again after a restart).</summary>
    internal void Reset() { start = null; }

    internal override void Apply(float time)
    {
        if (target is UnityEngine.Object && !(UnityEngine.Object)target)
            return;
        if (members == null)
            members = config.properties.Select(p => Member(p.Key)).ToArray();
        if (start == null)
            start = members.Select(Get).ToArray();
        float t = Ease(config.easeType, duration <= 0 ? 1f : Mathf.Clamp01(time / duration));
        for (int i = 0; i < start.Length; i++)
        {
            object end = config.properties[i].Value, v;
            if (end is float) v = (float)start[i] + ((float)end - (float)start[i]) * t;
            else if (end is Color) v = Color.LerpUnclamped((Color)start[i], (Color)end, t);
            else v = Vector3.LerpUnclamped((Vector3)start[i], (Vector3)end, t);
            Set(members[i], v);
        }
    }

    static float Ease(GoEaseType ease, float t)
    {
        switch (ease)
        {
            case GoEaseType.QuadOut: return t * (2f - t);
            case GoEaseType.CubicInOut: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
            case GoEaseType.BackOut: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
            case GoEaseType.ElasticOut: return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075f) * 2 * Math.PI / 0.3f) + 1);
            default: return t;
        }
    }
}

/// <summary>Tweens on one timeline, each from its insert time; done after the last one ends.</summary>
public class GoTweenFlow : AbstractGoTween
{
    readonly List<KeyValuePair<float, GoTween>> items = new List<KeyValuePair<float, GoTween>>();

    public void insert(float startTime, GoTween tween) { items.Add(new KeyValuePair<float, GoTween>(startTime, tween)); }

    internal override float Duration { get { return items.Count == 0 ? 0f : items.Max(i => i.Key + i.Value.Duration); } }

    internal override void Apply(float time)
    {
        foreach (var i in items)
            if (time >= i.Key)
                i.Value.Apply(time - i.Key);
    }
}

/// <summary>Tweens run one after another.</summary>
public class GoTweenChain : AbstractGoTween
{
    readonly List<GoTween> items = new List<GoTween>();

    public void append(GoTween tween) { items.Add(tween); }

    /// <summary>
    /// skipDelay is ignored here. These tweens have no delay, so a restart always starts again from
    /// time 0 with start values read afresh.
    /// </summary>
    public void restart(bool skipDelay)
    {
        elapsed = 0f;
        foreach (GoTween t in items) t.Reset();
        play();
    }

    internal override float Duration { get { return items.Sum(i => i.Duration); } }

    internal override void Apply(float time)
    {
        float begin = 0f;
        foreach (GoTween t in items)
        {
            if (time >= begin)
                t.Apply(time - begin);
            begin += t.Duration;
        }
    }
}

/// <summary>The behaviour that advances playing tweens each frame, made on first use.</summary>
public class GoTweenDriver : MonoBehaviour
{
    static GoTweenDriver driver;
    static readonly List<AbstractGoTween> playing = new List<AbstractGoTween>();

    internal static void Add(AbstractGoTween tween)
    {
        if (driver == null)
            driver = new GameObject("GoTweenDriver").AddComponent<GoTweenDriver>();
        if (!playing.Contains(tween))
            playing.Add(tween);
    }

    internal static void Remove(AbstractGoTween tween) { playing.Remove(tween); }

    void Update()
    {
        foreach (AbstractGoTween t in playing.ToArray())
            if (playing.Contains(t))
                t.Advance(Time.deltaTime);
    }

    void OnDestroy() { playing.Clear(); }
}
