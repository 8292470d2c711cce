// Stand-in for the iTween tween library: a small working replacement with only the members that the
// game calls. As in iTween, a tween is a component on its target. It takes the value from where it
// stands to the target over "time" seconds after "delay"; every ease type runs linear, pingPong goes
// back and forth until replaced, and a new tween of the same kind on the same object replaces the old.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Vector4 = System.Numerics.Vector4;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeInOutQuad, easeInExpo, easeOutBounce, spring }

    public enum LoopType { pingPong }

    static GameObject cameraFade;

    string kind;
    Action<Vector4> apply;
    Vector4 from;
    Vector4 to;
    float time;
    float delay;
    float elapsed;
    bool pingPong;
    bool punch;
    bool running;

    /// <summary>Key/value pairs; numbers may be int, float or double.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Move(target, "MoveTo", args, target.transform.position, (Vector3)args["position"]);
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        MoveFrom(target, Hash("position", position, "time", time));
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Move(target, "MoveFrom", args, (Vector3)args["position"], target.transform.position);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Move(target, "MoveBy", args, target.transform.position, target.transform.position + Axes(args, new Vector3(0, 0, 0)));
    }

    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        Move(target, "PunchPosition", Hash("time", time), target.transform.position, amount, true);
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Transform transform = target.transform;
        Tween(target, "scale", "PunchScale", Hash("time", time), V(transform.localScale), V(amount), v => transform.localScale = V(v), true);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Transform transform = target.transform;
        Tween(target, "rotation", "RotateTo", args, V(transform.eulerAngles), V(Axes(args, transform.eulerAngles)), v => transform.eulerAngles = V(v));
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        FadeTo(target, Hash("alpha", alpha, "time", time));
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        // Only the target's own renderer fades here; iTween by default fades its children's
        // renderers too.
        Vector4 now = C(target.renderer.material.color);
        Paint(target, "FadeTo", args, now, new Vector4(now.X, now.Y, now.Z, Number(args, "alpha", Number(args, "amount", now.W))));
    }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        Paint(target, "ColorTo", Hash("time", time), C(target.renderer.material.color), C(color));
    }

    public static void AudioTo(GameObject target, float volume, float pitch, float time)
    {
        AudioSource source = target.GetComponent<AudioSource>();
        Tween(target, "audio", "AudioTo", Hash("time", time), new Vector4(source.volume, source.pitch, 0, 0),
            new Vector4(volume, pitch, 0, 0), v => { source.volume = v.X; source.pitch = v.Y; });
    }

    /// <summary>A full-screen overlay showing texture, transparent until a camera fade runs.</summary>
    public static void CameraFadeAdd(Texture2D texture, int depth)
    {
        // depth is ignored here; in iTween it sets the overlay's drawing depth.
        cameraFade = new GameObject("iTween Camera Fade");
        Renderer overlay = cameraFade.AddComponent<Renderer>();
        overlay.material.mainTexture = texture;
        overlay.material.color = new Color(1, 1, 1, 0);
    }

    /// <summary>Sets the overlay's alpha to amount and takes it back to where it stood.</summary>
    public static void CameraFadeFrom(float amount, float time)
    {
        Vector4 now = C(cameraFade.renderer.material.color);
        Paint(cameraFade, "CameraFadeFrom", Hash("time", time), new Vector4(now.X, now.Y, now.Z, amount), now);
    }

    static void Move(GameObject target, string method, Hashtable args, Vector3 from, Vector3 to, bool punch = false)
    {
        Transform transform = target.transform;
        Tween(target, "position", method, args, V(from), V(to), v => transform.position = V(v), punch);
    }

    static void Paint(GameObject target, string method, Hashtable args, Vector4 from, Vector4 to)
    {
        Material material = target.renderer.material;
        Tween(target, "color", method, args, from, to, v => material.color = new Color(v.X, v.Y, v.Z, v.W));
    }

    static void Tween(GameObject target, string kind, string method, Hashtable args, Vector4 from, Vector4 to,
        Action<Vector4> apply, bool punch = false)
    {
        iTween tween = target.components.OfType<iTween>().FirstOrDefault(t => t.kind == kind)
            ?? target.AddComponent<iTween>();
        tween.kind = kind;
        tween.apply = apply;
        tween.from = from;
        tween.to = to;
        tween.punch = punch;
        tween.time = Number(args, "time", 1);
        tween.delay = Number(args, "delay", 0);
        // Only the enum value is recognised; iTween also accepts the loop type given as a string.
        tween.pingPong = LoopType.pingPong.Equals(args["looptype"]);
        tween.elapsed = 0;
        tween.running = true;
        Engine.Print(target.name + ": " + method);
        apply(from);
        tween.Advance();
    }

    void Update()
    {
        if (!running)
            return;
        elapsed += Time.deltaTime;
        Advance();
    }

    void Advance()
    {
        float t = elapsed - delay;
        if (t < 0)
            return;
        float progress = time > 0 ? t / time : 1;
        if (pingPong)
            progress = 1 - Math.Abs(progress % 2 - 1);
        else if (progress >= 1)
        {
            progress = 1;
            // The finished tween stays on its object, idle, and is reused by the next tween of its
            // kind; iTween removes its component when a tween ends.
            running = false;
        }
        // A punch shakes about where the value stood, dying away to it at the end.
        apply(punch ? from + to * (float)(Math.Sin(progress * Math.PI * 4) * (1 - progress)) : Vector4.Lerp(from, to, progress));
    }

    static float Number(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    static Vector3 Axes(Hashtable args, Vector3 v)
    {
        return new Vector3(Number(args, "x", v.x), Number(args, "y", v.y), Number(args, "z", v.z));
    }

    static Vector4 V(Vector3 v)
    {
        return new Vector4(v.x, v.y, v.z, 0);
    }

    static Vector3 V(Vector4 v)
    {
        return new Vector3(v.X, v.Y, v.Z);
    }

    static Vector4 C(Color c)
    {
        return new Vector4(c.r, c.g, c.b, c.a);
    }
}
