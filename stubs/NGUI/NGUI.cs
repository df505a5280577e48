// Stand-in for the NGUI user-interface library: widgets, buttons, toggles, popup lists, grids,
// scroll views, tweens and the event delegates that a scene stores for them.
using System;
using System.Collections.Generic;
using UnityEngine;

// A stored call: a target component, a method name and its argument values. Instantiate copies it
// with the target (and any object argument) pointed at the copy.
[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public object[] parameters;

    EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            if (d.target) Engine.send(d.target, d.methodName, d.parameters);
        }
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    // Every glyph is fontSize / 2 wide and fontSize high, laid on one line from the label's position.
    public int fontSize = 20;

    // The [url=...] link whose text lies under the world point, or null.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        Vector3 p = transform.position;
        if (Math.Abs(worldPos.y - p.y) > fontSize / 2f || worldPos.x < p.x) return null;
        // NGUI finds the link from the printed glyph geometry; this stub assumes fixed-width
        // glyphs on one line. With fontSize 20 each glyph is 10 wide, so a point 35 right of the
        // label picks glyph 3, and [url=…] and [/url] tags count as no glyphs.
        int glyph = (int)((worldPos.x - p.x) / (fontSize / 2f));
        string url = null;
        int i = 0;
        while (i < text.Length)
        {
            if (string.CompareOrdinal(text, i, "[url=", 0, 5) == 0 && text.IndexOf(']', i) > 0)
            {
                int end = text.IndexOf(']', i);
                url = text.Substring(i + 5, end - i - 5);
                i = end + 1;
            }
            else if (string.CompareOrdinal(text, i, "[/url]", 0, 6) == 0)
            {
                url = null;
                i += 6;
            }
            else
            {
                if (glyph-- == 0) return url;
                i++;
            }
        }
        return null;
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white, hover = Color.white, pressed = Color.white;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    public bool isChecked = true;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    void OnClick()
    {
        if (!enabled) return;
        isChecked = !isChecked;
        EventDelegate.Execute(onChange);
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string m_value;

    public string value
    {
        get { return m_value; }
        set
        {
            if (m_value == value) return;
            m_value = value;
            EventDelegate.Execute(onChange);
        }
    }

    // Reports the starting value once.
    void Start()
    {
        EventDelegate.Execute(onChange);
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Lays the active children in order along x, or down y.
    public void Reposition()
    {
        int i = 0;
        for (int k = 0; k < transform.childCount; k++)
        {
            Transform child = transform.GetChild(k);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(i * cellWidth, 0, 0) : new Vector3(0, -i * cellHeight, 0);
            i++;
        }
    }
}

// Remembers where it started when it is first moved or reset, which may come before it wakes.
public class UIScrollView : MonoBehaviour
{
    Vector3 m_start;
    bool m_started;

    void record()
    {
        if (!m_started) m_start = transform.localPosition;
        m_started = true;
    }

    public void MoveRelative(Vector3 relative)
    {
        record();
        transform.localPosition = transform.localPosition + relative;
    }

    public void ResetPosition()
    {
        record();
        transform.localPosition = m_start;
    }
}

/// <summary>
/// In NGUI a UIFont is a MonoBehaviour on its own object; here it derives straight from
/// UnityEngine.Object, so it can be made with new.
/// </summary>
public class UIFont : UnityEngine.Object
{
    public Font dynamicFont;
}

public static class UICamera
{
    public static RaycastHit lastHit;
}

public static class NGUITools
{
    /// <summary>
    /// Only reparents the copy; NGUI's AddChild also resets its local position, rotation and scale
    /// and gives it the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        return go;
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        UnityEngine.Object.Destroy(obj);
    }
}

// A tween plays while it is enabled, in unscaled time, and disables itself at its end.
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseInOut
    }

    public Method method;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float m_factor;

    public void ResetToBeginning()
    {
        m_factor = 0;
        sample(0);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        m_factor = duration > 0 ? Math.Min(1f, m_factor + Time.unscaledDeltaTime / duration) : 1f;
        sample(m_factor);
        if (m_factor >= 1f)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    void sample(float factor)
    {
        apply(method == Method.EaseInOut ? factor * factor * (3 - 2 * factor) : factor);
    }

    protected abstract void apply(float factor);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.m_factor = 0;
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float m_value = 1f;

    // Drives the alpha of the widget beside it.
    public float value
    {
        get { return m_value; }
        set
        {
            m_value = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) widget.alpha = value;
        }
    }

    protected override void apply(float factor)
    {
        value = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void apply(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    /// <summary>
    /// NGUI, given a duration of zero or less, samples the end value at once and disables the
    /// tween; here the tween stays enabled and only reaches its end on its next Update.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void apply(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}
