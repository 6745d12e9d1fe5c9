// Stand-in of NGUI 3.x tweeners (global namespace) as the project calls them: TweenAlpha, TweenColor,
// TweenPosition and TweenScale, each through its static Begin(go, duration, to). Begin puts the tweener
// on go (reusing the one there), from the current value; Update moves the value linearly over the
// duration and ends on the final value. A duration of 0 sets the value at once.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float _elapsed;

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp._elapsed = 0f;
        comp.enabled = true;
        return comp;
    }

    // Called by Begin once from and to are set.
    protected void Play()
    {
        if (duration <= 0f)
        {
            Sample(1f);
            enabled = false;
        }
    }

    protected void Update()
    {
        _elapsed += Time.deltaTime;
        float factor = _elapsed >= duration ? 1f : _elapsed / duration;
        Sample(factor);
        if (factor >= 1f)
        {
            enabled = false;
        }
    }

    protected abstract void Sample(float factor);

    protected static float Lerp(float from, float to, float factor)
    {
        return from + (to - from) * factor;
    }
}

// On the UIWidget of the object, or else the first one below it.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIWidget _widget;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp._widget = go.GetComponentInChildren<UIWidget>();
        comp.from = comp._widget != null ? comp._widget.color.a : comp.to;
        comp.to = alpha;
        comp.Play();
        return comp;
    }

    protected override void Sample(float factor)
    {
        if (_widget != null)
        {
            Color c = _widget.color;
            _widget.color = new Color(c.r, c.g, c.b, Lerp(from, to, factor));
        }
    }
}

// On the UIWidget of the object, or else the first one below it; on an object without widgets, on the
// material of its renderer.
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private UIWidget _widget;
    private Material _material;

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp._widget = go.GetComponentInChildren<UIWidget>();
        Renderer ren = go.renderer;
        comp._material = comp._widget == null && ren != null ? ren.material : null;
        comp.from = comp._widget != null ? comp._widget.color : comp._material != null ? comp._material.color : comp.to;
        comp.to = color;
        comp.Play();
        return comp;
    }

    protected override void Sample(float factor)
    {
        Color c = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
        if (_widget != null)
        {
            _widget.color = c;
        }
        else if (_material != null)
        {
            _material.color = c;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.Play();
        return comp;
    }

    protected override void Sample(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.Play();
        return comp;
    }

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}
