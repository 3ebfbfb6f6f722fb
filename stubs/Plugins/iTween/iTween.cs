// Stand-in for the iTween plug-in (no registry serves it): the tweens the game calls, run frame by
// frame on the engine stand-in. A tween is a component on its target; it reads its arguments from
// a Hashtable (keys in any case), waits "delay", then moves "time" seconds (or "speed" units per
// second) along its ease, sends "onupdate"/"oncomplete" by SendMessage and destroys itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    private Dictionary<string, object> m_args;
    private string m_type;
    private string m_method;
    private float m_time;
    private float m_delay;
    private float m_elapsed;
    private bool m_started;
    private bool m_reverse;
    private bool m_isLocal;
    private bool m_ignoreTimeScale;
    private EaseType m_easeType;
    private LoopType m_loopType;
    private Vector3[] m_points;
    private object m_from;
    private object m_to;

    /// <summary>Pauses the tween until it is started again.</summary>
    public bool isPaused;

    /// <summary>The tween has started (its delay is over) and is not finished.</summary>
    public bool isRunning { get { return m_started && m_args != null; } }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // An odd count of arguments silently drops the last one here, where iTween logs an error
        // instead.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { launch(target, args, "move", "to"); }
    public static void ScaleTo(GameObject target, Hashtable args) { launch(target, args, "scale", "to"); }
    public static void ScaleBy(GameObject target, Hashtable args) { launch(target, args, "scale", "by"); }
    public static void RotateTo(GameObject target, Hashtable args) { launch(target, args, "rotate", "to"); }
    public static void RotateAdd(GameObject target, Hashtable args) { launch(target, args, "rotate", "add"); }
    public static void ValueTo(GameObject target, Hashtable args) { launch(target, args, "value", "to"); }
    public static void ColorTo(GameObject target, Hashtable args) { launch(target, args, "color", "to"); }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        ColorTo(target, Hash("color", color, "time", time));
    }

    /// <summary>
    /// The camera fade object: a plain object holding the fade texture (nothing is drawn here).
    /// </summary>
    public static GameObject CameraFadeAdd(Texture2D texture)
    {
        return new GameObject("iTween Camera Fade");
    }

    /// <summary>Stops and removes every tween on the target.</summary>
    public static void Stop(GameObject target)
    {
        Stop(target, null);
    }

    /// <summary>Stops and removes the tweens of one type ("move", "scale", "rotate", "value", "color").</summary>
    public static void Stop(GameObject target, string type)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (type == null || string.Equals(tween.m_type, type, StringComparison.OrdinalIgnoreCase))
            {
                tween.m_args = null;
                Destroy(tween);
            }
        }
    }

    /// <summary>Pauses every tween on the target.</summary>
    public static void Pause(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.isPaused = true;
        }
    }

    private static void launch(GameObject target, Hashtable args, string type, string method)
    {
        if (target == null)
        {
            return;
        }
        // A new tween of a type replaces the running one, so two never fight over one value.
        if (type != "value")
        {
            Stop(target, type);
        }
        var dict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in args)
        {
            dict[entry.Key.ToString()] = entry.Value;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_args = dict;
        tween.m_type = type;
        tween.m_method = method;
        tween.m_time = tween.getFloat("time", 1f);
        tween.m_delay = tween.getFloat("delay", 0f);
        tween.m_isLocal = tween.getBool("islocal", false);
        tween.m_ignoreTimeScale = tween.getBool("ignoretimescale", false);
        tween.m_easeType = tween.getEnum("easetype", EaseType.easeOutExpo);
        tween.m_loopType = tween.getEnum("looptype", LoopType.none);
    }

    void Update()
    {
        if (m_args == null || isPaused)
        {
            return;
        }
        m_elapsed += m_ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_elapsed < m_delay)
        {
            return;
        }
        if (!m_started)
        {
            m_started = true;
            setUpTargets();
            send("onstart", "onstarttarget", "onstartparams", null);
        }

        float t = m_time <= 0f ? 1f : Mathf.Clamp01((m_elapsed - m_delay) / m_time);
        apply(ease(m_easeType, m_reverse ? 1f - t : t));

        if (t < 1f)
        {
            return;
        }
        if (m_loopType == LoopType.none)
        {
            Dictionary<string, object> args = m_args;
            m_args = null;
            Destroy(this);
            sendTo(args, "oncomplete", "oncompletetarget", "oncompleteparams");
            return;
        }
        m_elapsed = m_delay;
        if (m_loopType == LoopType.pingPong)
        {
            m_reverse = !m_reverse;
        }
    }

    /// <summary>
    /// Reads where the tween starts and ends, once its delay is over.
    /// </summary>
    private void setUpTargets()
    {
        Transform tr = transform;
        switch (m_type)
        {
            case "move":
                Vector3 pos = m_isLocal ? tr.localPosition : tr.position;
                if (m_args.ContainsKey("path"))
                {
                    var path = new List<Vector3>((Vector3[])m_args["path"]);
                    if (getBool("movetopath", true))
                    {
                        path.Insert(0, pos);
                    }
                    m_points = path.ToArray();
                }
                else
                {
                    Vector3 to = pos;
                    object position = get("position");
                    if (position is Transform)
                    {
                        to = m_isLocal ? ((Transform)position).localPosition : ((Transform)position).position;
                    }
                    else if (position is Vector3)
                    {
                        to = (Vector3)position;
                    }
                    to.x = getFloat("x", to.x);
                    to.y = getFloat("y", to.y);
                    to.z = getFloat("z", to.z);
                    m_points = new Vector3[] { pos, to };
                }
                if (m_args.ContainsKey("speed"))
                {
                    float length = 0f;
                    for (int i = 1; i < m_points.Length; i++)
                    {
                        length += Vector3.Distance(m_points[i - 1], m_points[i]);
                    }
                    m_time = length / getFloat("speed", 1f);
                }
                break;
            case "scale":
                m_from = tr.localScale;
                // Only Vector3 values under "scale" and "amount" are read, so a Transform or the
                // "x", "y", "z" keys, which iTween accepts, leave the scale as it is.
                m_to = m_method == "by" ? Vector3.Scale(tr.localScale, getVector("amount", Vector3.one)) : getVector("scale", tr.localScale);
                break;
            case "rotate":
                Vector3 euler = m_isLocal ? tr.localEulerAngles : tr.eulerAngles;
                m_from = euler;
                m_to = m_method == "add" ? euler + getVector("amount", Vector3.zero) : getVector("rotation", euler);
                break;
            case "value":
                m_from = get("from");
                m_to = get("to");
                break;
            case "color":
                // Only this object's own Renderer is tinted, and the "r", "g", "b", "a" keys are
                // ignored; iTween's ColorTo also reads those keys and tints children by default.
                Renderer renderer = GetComponent<Renderer>();
                m_from = renderer != null ? renderer.material.color : Color.white;
                m_to = get("color") ?? m_from;
                break;
        }
    }

    private void apply(float e)
    {
        Transform tr = transform;
        switch (m_type)
        {
            case "move":
                Vector3 pos = pointOnPath(e);
                if (m_isLocal)
                {
                    tr.localPosition = pos;
                }
                else
                {
                    tr.position = pos;
                }
                break;
            case "scale":
                tr.localScale = Vector3.LerpUnclamped((Vector3)m_from, (Vector3)m_to, e);
                break;
            case "rotate":
                // Euler angles are lerped as plain numbers, so a turn from y 350 to y 10 passes
                // through 180 at its midpoint. iTween's RotateTo takes the short 20-degree turn
                // through 0.
                Vector3 euler = Vector3.LerpUnclamped((Vector3)m_from, (Vector3)m_to, e);
                if (m_isLocal)
                {
                    tr.localEulerAngles = euler;
                }
                else
                {
                    tr.eulerAngles = euler;
                }
                break;
            case "value":
                object value = lerpValue(m_from, m_to, e);
                if (value != null)
                {
                    // Only a "value" tween sends "onupdate" here, and "onupdateparams" is never
                    // read; iTween sends "onupdate" on every frame for every tween type.
                    sendTo(m_args, "onupdate", "onupdatetarget", null, value);
                }
                break;
            case "color":
                Renderer renderer = GetComponent<Renderer>();
                if (renderer != null)
                {
                    renderer.material.color = Color.LerpUnclamped((Color)m_from, (Color)m_to, e);
                }
                break;
        }
    }

    private Vector3 pointOnPath(float e)
    {
        if (m_points.Length == 1)
        {
            return m_points[0];
        }
        // Points are joined by straight lines, each segment getting an equal share of e whatever
        // its length, where iTween runs a curved spline through the path. With three points, e =
        // 0.75 gives f = 1.5 and i = 1, so the result lies halfway between points 1 and 2.
        float f = Mathf.Clamp(e, 0f, 1f) * (m_points.Length - 1);
        int i = Mathf.Min((int)f, m_points.Length - 2);
        return Vector3.LerpUnclamped(m_points[i], m_points[i + 1], f - i);
    }

    private static object lerpValue(object from, object to, float e)
    {
        if (from is Color)
        {
            return Color.LerpUnclamped((Color)from, (Color)to, e);
        }
        if (from is Vector3)
        {
            return Vector3.LerpUnclamped((Vector3)from, (Vector3)to, e);
        }
        if (from is Vector2)
        {
            return Vector2.LerpUnclamped((Vector2)from, (Vector2)to, e);
        }
        if (from == null || to == null)
        {
            return null;
        }
        // A Rect, which iTween's ValueTo accepts, reaches Convert.ToSingle here and throws
        // InvalidCastException.
        float a = Convert.ToSingle(from);
        return a + (Convert.ToSingle(to) - a) * e;
    }

    private void send(string name, string target, string param, object value)
    {
        sendTo(m_args, name, target, param, value);
    }

    private void sendTo(Dictionary<string, object> args, string name, string target, string param, object value = null)
    {
        object method;
        if (args == null || !args.TryGetValue(name, out method) || method == null)
        {
            return;
        }
        object receiver;
        GameObject obj = args.TryGetValue(target, out receiver) && receiver is GameObject ? (GameObject)receiver : gameObject;
        object parameter;
        if (param != null && args.TryGetValue(param, out parameter))
        {
            value = parameter;
        }
        if (obj != null)
        {
            obj.SendMessage(method.ToString(), value, SendMessageOptions.DontRequireReceiver);
        }
    }

    private object get(string key)
    {
        object value;
        return m_args.TryGetValue(key, out value) ? value : null;
    }

    private float getFloat(string key, float def)
    {
        object value = get(key);
        return value == null ? def : Convert.ToSingle(value);
    }

    private bool getBool(string key, bool def)
    {
        object value = get(key);
        return value == null ? def : Convert.ToBoolean(value);
    }

    private Vector3 getVector(string key, Vector3 def)
    {
        object value = get(key);
        return value is Vector3 ? (Vector3)value : def;
    }

    private T getEnum<T>(string key, T def) where T : struct
    {
        object value = get(key);
        if (value is T)
        {
            return (T)value;
        }
        T parsed;
        // Names such as "easeOutBounce" or "spring" are valid in iTween but missing from EaseType
        // here, so they fail to parse and fall back to the default, easeOutExpo.
        return value != null && Enum.TryParse(value.ToString(), true, out parsed) ? parsed : def;
    }

    /// <summary>
    /// Maps linear progress 0..1 to eased progress 0..1.
    /// </summary>
    public static float ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return power(t, 2, 0);
            case EaseType.easeOutQuad: return power(t, 2, 1);
            case EaseType.easeInOutQuad: return power(t, 2, 2);
            case EaseType.easeInCubic: return power(t, 3, 0);
            case EaseType.easeOutCubic: return power(t, 3, 1);
            case EaseType.easeInOutCubic: return power(t, 3, 2);
            case EaseType.easeInQuart: return power(t, 4, 0);
            case EaseType.easeOutQuart: return power(t, 4, 1);
            case EaseType.easeInOutQuart: return power(t, 4, 2);
            case EaseType.easeInQuint: return power(t, 5, 0);
            case EaseType.easeOutQuint: return power(t, 5, 1);
            case EaseType.easeInOutQuint: return power(t, 5, 2);
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
            case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                return t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            default:
                return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
        }
    }

    /// <summary>Power ease: mode 0 in, 1 out, 2 in-out.</summary>
    private static float power(float t, int n, int mode)
    {
        switch (mode)
        {
            case 0: return Mathf.Pow(t, n);
            case 1: return 1f - Mathf.Pow(1f - t, n);
            default: return t < 0.5f ? Mathf.Pow(2f * t, n) / 2f : 1f - Mathf.Pow(2f - 2f * t, n) / 2f;
        }
    }
}
