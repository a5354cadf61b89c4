// Stand-in for the iTween tween library: each tween is an iTween component added to the tweened
// object, stepped in Update on scaled time; it removes itself when done.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeOutExpo, easeInExpo, easeOutBounce, spring }

    enum Kind { Value, Move, Scale, ScaleFrom, Rotate }

    static readonly List<iTween> running = new List<iTween>();

    Kind kind;
    Hashtable args;
    EaseType ease;
    float time, delay, elapsed;
    bool begun, paused, local;
    Vector3 from, to;

    // Keys are read case-insensitively ("easeType" == "easetype").
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // An odd count silently drops the last argument, where iTween's own Hash logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
            h[args[i]] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleFrom); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

    // Holds every tween running now; Resume releases them.
    public static void Pause()
    {
        running.RemoveAll(t => t == null);
        foreach (iTween t in running)
            t.paused = true;
    }

    public static void Resume()
    {
        running.RemoveAll(t => t == null);
        foreach (iTween t in running)
            t.paused = false;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        // Only time, delay, islocal, easetype and the x, y and z keys are read; keys iTween
        // honours such as position, ignoretimescale and oncompleteparams are ignored here, so
        // tweens always step on scaled time.
        t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        t.local = args.Contains("islocal") && (bool)args["islocal"];
        object e = args["easetype"];
        t.ease = e == null ? EaseType.easeOutExpo
            : (e is EaseType) ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
        running.Add(t);
    }

    void Update()
    {
        if (paused)
            return;
        float dt = Time.deltaTime;
        if (!begun)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                    return;
                dt = -delay;
            }
            begun = true;
            Capture();
        }
        elapsed += dt;
        bool done = time <= 0 || elapsed >= time;
        Apply(done ? to : from + (to - from) * Ease(ease, elapsed / time));
        if (!done)
            return;
        running.Remove(this);
        if (args.Contains("oncomplete"))
        {
            GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
            target.SendMessage((string)args["oncomplete"]);
        }
        Destroy(this);
    }

    // Start values are taken once the delay has passed; only the axes given change.
    void Capture()
    {
        if (kind == Kind.Value)
        {
            from = new Vector3(Convert.ToSingle(args["from"]), 0, 0);
            to = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
            return;
        }
        Vector3 cur = Read();
        Vector3 given = new Vector3(Axis("x", cur.x), Axis("y", cur.y), Axis("z", cur.z));
        from = kind == Kind.ScaleFrom ? given : cur;
        to = kind == Kind.ScaleFrom ? cur : given;
    }

    float Axis(string key, float otherwise)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    Vector3 Read()
    {
        if (kind == Kind.Move)
            return local ? transform.localPosition : transform.position;
        if (kind == Kind.Rotate)
            return local ? transform.localEulerAngles : transform.eulerAngles;
        return transform.localScale;
    }

    void Apply(Vector3 v)
    {
        if (kind == Kind.Value)
        {
            GameObject target = args["onupdatetarget"] as GameObject ?? gameObject;
            target.SendMessage((string)args["onupdate"], v.x);
        }
        else if (kind == Kind.Move && local)
            transform.localPosition = v;
        else if (kind == Kind.Move)
            transform.position = v;
        else if (kind == Kind.Rotate && local)
            transform.localEulerAngles = v;
        else if (kind == Kind.Rotate)
            transform.eulerAngles = v;
        else
            transform.localScale = v;
    }

    // Maps progress t (0..1) to the eased fraction of the way.
    static float Ease(EaseType e, float t)
    {
        switch (e)
        {
            case EaseType.easeOutQuad:
                return 1 - (1 - t) * (1 - t);
            case EaseType.easeOutExpo:
                return 1 - (float)Math.Pow(2, -10 * t);
            case EaseType.easeInExpo:
                return (float)Math.Pow(2, 10 * (t - 1));
            case EaseType.easeOutBounce:
                // Falls to 1 and bounces three times, each bounce lower.
                if (t < 1 / 2.75f)
                    return 7.5625f * t * t;
                float c = 0.984375f;
                if (t < 2 / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    c = 0.75f;
                }
                else if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    c = 0.9375f;
                }
                else
                    t -= 2.625f / 2.75f;
                return 7.5625f * t * t + c;
            case EaseType.spring:
                // Damped swing about 1: overshoots (about 1.2 at t = 0.4), then settles on 1.
                return 1 - (float)(Math.Cos(2.5 * Math.PI * t) * Math.Pow(1 - t, 3));
            default:
                return t;
        }
    }
}
