// Stand-in for the iTween plug-in's iTweenEvent (no registry serves it): a tween set up on a
// component (type, delay and the argument values) and started by Play.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    public enum TweenType
    {
        MoveTo,
        ScaleTo,
        ScaleBy,
        RotateTo,
        RotateAdd,
        ValueTo,
        ColorTo,
    }

    public TweenType type = TweenType.MoveTo;

    /// <summary>Seconds before the tween starts.</summary>
    public float delay;

    private Dictionary<string, object> m_values = new Dictionary<string, object> { { "time", 1f } };

    /// <summary>The tween's arguments; "path" holds an iTweenPath name; "time" is always set (its field in the editor's
    /// tween, 1 s as iTween's default until a file sets it).</summary>
    public Dictionary<string, object> Values
    {
        get { return m_values; }
        set { m_values = value; }
    }

    public void Play()
    {
        Hashtable args = new Hashtable();
        foreach (KeyValuePair<string, object> pair in m_values)
        {
            args[pair.Key] = pair.Key == "path" && pair.Value is string ? iTweenPath.GetPath((string)pair.Value) : pair.Value;
        }
        if (!args.ContainsKey("delay"))
        {
            args["delay"] = delay;
        }
        switch (type)
        {
            case TweenType.MoveTo: iTween.MoveTo(gameObject, args); break;
            case TweenType.ScaleTo: iTween.ScaleTo(gameObject, args); break;
            case TweenType.ScaleBy: iTween.ScaleBy(gameObject, args); break;
            case TweenType.RotateTo: iTween.RotateTo(gameObject, args); break;
            case TweenType.RotateAdd: iTween.RotateAdd(gameObject, args); break;
            case TweenType.ValueTo: iTween.ValueTo(gameObject, args); break;
            case TweenType.ColorTo: iTween.ColorTo(gameObject, args); break;
        }
    }

    public void Stop()
    {
        iTween.Stop(gameObject);
    }
}
