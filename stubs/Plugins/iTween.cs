// Stand-in for iTween, the tweening library: each call adds an iTween component to the target
// GameObject, which animates it frame by frame on the simulated clock after its "delay", over its
// "time", with the named easing, looping, and callbacks sent by name. Hash keys are matched
// without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { MoveTo, MoveBy, RotateTo, RotateAdd, ScaleBy, ShakePosition, ShakeRotation, ColorTo, ValueTo, AudioTo }

    // The easings the scripts name, plus iTween's default (easeOutExpo); t runs 0..1.
    static readonly Dictionary<string, Func<float, float>> Eases = new Dictionary<string, Func<float, float>>(StringComparer.OrdinalIgnoreCase)
    {
        { "linear", t => t },
        { "easeOutSine", t => (float)Math.Sin(t * Math.PI / 2.0) },
        { "easeOutExpo", t => t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t) },
        { "easeOutBounce", EaseOutBounce },
    };

    Kind kind;
    Hashtable args;
    Func<float, float> ease;
    float time, delay, elapsed, lastClock, applied, value;
    bool isLocal, ignoreTimeScale, running, done;
    string loopType;
    Vector3 from, to;
    Quaternion startRotation;
    Color fromColor, toColor;
    AudioSource source;
    float fromVolume, toVolume, fromPitch, toPitch;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Hash("rotation", rotation, "time", time), Kind.RotateTo); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleBy); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ColorTo); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }
    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, Kind.AudioTo); }

    /// Stops (and removes) every tween on the object, leaving it where it is.
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null) return;
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween.time = tween.Number("time", 1f);
        tween.delay = tween.Number("delay", 0f);
        tween.isLocal = tween.args["islocal"] is bool local && local;
        tween.ignoreTimeScale = tween.args["ignoretimescale"] is bool ignore && ignore;
        tween.loopType = Convert.ToString(tween.args["looptype"] ?? "none", CultureInfo.InvariantCulture).ToLowerInvariant();
        string easeName = Convert.ToString(tween.args["easetype"] ?? "easeOutExpo", CultureInfo.InvariantCulture);
        if (!Eases.TryGetValue(easeName, out tween.ease))
        {
            Debug.LogWarning("iTween: no easing named " + easeName + ", easeOutExpo used");
            tween.ease = Eases["easeOutExpo"];
        }
        tween.lastClock = Time.unscaledTime;
    }

    void OnEnable() { lastClock = Time.unscaledTime; }

    void Update()
    {
        if (done) return;
        if (ignoreTimeScale) { elapsed += Time.unscaledTime - lastClock; lastClock = Time.unscaledTime; }
        else elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!running) Begin();
        if (done) return;

        float cycles = time > 0f ? (elapsed - delay) / time : 1f;
        bool finished = cycles >= 1f && (loopType == "none" || time <= 0f);
        float f = finished ? 1f : loopType == "pingpong" ? Mathf.PingPong(cycles, 1f) : loopType == "loop" ? Mathf.Repeat(cycles, 1f) : cycles;
        if (!Apply(f)) { Dispose(); return; }
        Callback("onupdate", kind == Kind.ValueTo ? (object)value : null);
        if (!finished || done) return;
        Dispose();
        Callback("oncomplete", null);
    }

    /// Reads the start values as they are when the delay ends, and stops the running tweens of
    /// the same sort on this object, which the new one replaces.
    void Begin()
    {
        running = true;
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.running && !other.done && Group(other.kind) == Group(kind)) other.Dispose();

        Transform t = transform;
        switch (kind)
        {
            case Kind.MoveTo:
                from = isLocal ? t.localPosition : t.position;
                to = Target("position", from);
                break;
            case Kind.RotateTo:
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                Vector3 end = Target("rotation", from);
                // Each angle turns the shorter way round.
                to = from + new Vector3(ShortestTurn(from.x, end.x), ShortestTurn(from.y, end.y), ShortestTurn(from.z, end.z));
                break;
            case Kind.MoveBy:
            case Kind.RotateAdd:
                to = Amount(0f);
                break;
            case Kind.ScaleBy:
                from = t.localScale;
                to = Vector3.Scale(from, Amount(1f));
                break;
            case Kind.ShakePosition:
                from = isLocal ? t.localPosition : t.position;
                to = Amount(0f);
                break;
            case Kind.ShakeRotation:
                startRotation = t.localRotation;
                to = Amount(0f);
                break;
            case Kind.ColorTo:
                Renderer r = renderer;
                fromColor = r != null ? r.material.color : guiTexture != null ? guiTexture.color : light != null ? light.color : Color.white;
                toColor = args["color"] is Color c ? c : fromColor;
                break;
            case Kind.ValueTo:
                from.x = Number("from", 0f);
                to.x = Number("to", 0f);
                break;
            case Kind.AudioTo:
                source = args["audiosource"] as AudioSource ?? audio;
                if (source == null) break;
                fromVolume = source.volume;
                fromPitch = source.pitch;
                toVolume = Number("volume", fromVolume);
                toPitch = Number("pitch", fromPitch);
                break;
        }
        Callback("onstart", null);
    }

    /// Sets the tweened values at phase f (0..1); false when what it tweens is gone.
    bool Apply(float f)
    {
        float e = ease(f);
        Transform t = transform;
        switch (kind)
        {
            case Kind.MoveTo:
                if (isLocal) t.localPosition = from + (to - from) * e;
                else t.position = from + (to - from) * e;
                break;
            case Kind.RotateTo:
                if (isLocal) t.localEulerAngles = from + (to - from) * e;
                else t.eulerAngles = from + (to - from) * e;
                break;
            case Kind.MoveBy:
                // Moved by the step since the last frame, so other movement adds to it.
                t.Translate(to * (e - applied), Space.Self);
                applied = e;
                break;
            case Kind.RotateAdd:
                t.Rotate(to * (e - applied), Space.Self);
                applied = e;
                break;
            case Kind.ScaleBy:
                t.localScale = from + (to - from) * e;
                break;
            case Kind.ShakePosition:
                // A random offset within the amount, shrinking to none at the end.
                Vector3 offset = Shake(1f - f);
                if (isLocal) t.localPosition = from + offset;
                else t.position = from + offset;
                break;
            case Kind.ShakeRotation:
                t.localRotation = startRotation * Quaternion.Euler(Shake(1f - f));
                break;
            case Kind.ColorTo:
                Color c = Color.Lerp(fromColor, toColor, e);
                if (renderer != null) renderer.material.color = c;
                if (guiTexture != null) guiTexture.color = c;
                if (light != null) light.color = c;
                break;
            case Kind.ValueTo:
                value = from.x + (to.x - from.x) * e;
                break;
            case Kind.AudioTo:
                if (source == null) return false;
                source.volume = fromVolume + (toVolume - fromVolume) * e;
                source.pitch = fromPitch + (toPitch - fromPitch) * e;
                break;
        }
        return true;
    }

    void Dispose()
    {
        done = true;
        Destroy(this);
    }

    /// Sends the named callback ("onupdate", "oncomplete"...) to its "...target", by default this
    /// object, with the value given or else its "...params"; a target destroyed meanwhile is skipped.
    void Callback(string name, object argument)
    {
        string method = args[name] as string;
        if (method == null) return;
        GameObject target = args[name + "target"] as GameObject ?? gameObject;
        if (target == null) return;
        target.SendMessage(method, argument ?? args[name + "params"], SendMessageOptions.DontRequireReceiver);
    }

    float Number(string key, float fallback)
    {
        object v = args[key];
        return v == null ? fallback : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }

    /// The end point of a MoveTo or RotateTo: the Transform's or Vector3's value under key, with any
    /// "x", "y", "z" given replacing that axis; axes not given keep their start value.
    Vector3 Target(string key, Vector3 start)
    {
        Vector3 v = start;
        object given = args[key];
        Transform point = given as Transform;
        if (point != null)
        {
            if (key == "position") v = isLocal ? point.localPosition : point.position;
            else v = isLocal ? point.localEulerAngles : point.eulerAngles;
        }
        else if (given is Vector3) v = (Vector3)given;
        return Axes(v);
    }

    /// The "amount" Vector3 (or fill on every axis), with any "x", "y", "z" given replacing that axis.
    Vector3 Amount(float fill)
    {
        return Axes(args["amount"] is Vector3 amount ? amount : new Vector3(fill, fill, fill));
    }

    Vector3 Axes(Vector3 v)
    {
        return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z));
    }

    Vector3 Shake(float scale)
    {
        return new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f), to.z * UnityEngine.Random.Range(-1f, 1f)) * scale;
    }

    static float ShortestTurn(float from, float to)
    {
        float turn = Mathf.Repeat(to - from, 360f);
        return turn > 180f ? turn - 360f : turn;
    }

    static string Group(Kind kind)
    {
        if (kind == Kind.MoveTo || kind == Kind.MoveBy) return "move";
        if (kind == Kind.RotateTo || kind == Kind.RotateAdd) return "rotate";
        return kind.ToString();
    }

    static float EaseOutBounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
