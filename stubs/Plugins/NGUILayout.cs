// Stand-in of NGUI 3.x scrolling and layout (global namespace) as the project calls them: UIScrollView
// (panel, ResetPosition, MoveRelative, onDragFinished), UIDragScrollView (passes the drags of an item to
// its scroll view), UITable (repositionNow lays the active children out in a grid), UICenterOnChild
// (Recenter springs the scroll view so the nearest child sits at the clip centre), SpringPanel (eases an
// object to a local position), UIAnchor and UIStretch (settings only: there is no screen to fit).
// A scroll view scrolls by moving its own transform; its clip area stays where the view started.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragFinished;

    private bool _hasOrigin;
    private Vector3 _origin;
    private bool _pressed;
    private bool _dragged;

    public UIPanel panel
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            if (p == null)
            {
                p = gameObject.AddComponent<UIPanel>();
            }
            return p;
        }
    }

    void Awake()
    {
        Origin();
    }

    // Back to the start: the content's first rows at the top of the clip area.
    public void ResetPosition()
    {
        transform.localPosition = Origin();
    }

    public void MoveRelative(Vector3 relative)
    {
        Origin();
        transform.localPosition = transform.localPosition + relative;
    }

    internal void Press(bool pressed)
    {
        _pressed = pressed;
        if (!pressed)
        {
            FinishDrag();
        }
    }

    internal void Drag(Vector2 delta)
    {
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
        _dragged = true;
    }

    // A drag without a press around it ends with its frame.
    void LateUpdate()
    {
        if (!_pressed)
        {
            FinishDrag();
        }
    }

    private void FinishDrag()
    {
        if (_dragged)
        {
            _dragged = false;
            if (onDragFinished != null)
            {
                onDragFinished();
            }
        }
    }

    private Vector3 Origin()
    {
        if (!_hasOrigin)
        {
            _hasOrigin = true;
            _origin = transform.localPosition;
        }
        return _origin;
    }

    // Centre of the clip area, in the space of the scroll view's parent.
    internal Vector3 ClipCenter()
    {
        Vector4 region = panel.baseClipRegion;
        return Origin() + new Vector3(region.x, region.y, 0f);
    }

    // Where t sits in the space of the scroll view's parent (t under the scroll view).
    internal Vector3 PositionOf(Transform t)
    {
        Vector3 pos = Vector3.zero;
        for (; t != null && t != transform; t = t.parent)
        {
            pos = pos + t.localPosition;
        }
        return pos + transform.localPosition;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void OnPress(bool pressed)
    {
        if (FindScrollView() != null)
        {
            scrollView.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (FindScrollView() != null)
        {
            scrollView.Drag(delta);
        }
    }

    private UIScrollView FindScrollView()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
        return scrollView;
    }
}

// Cells go left to right, `columns` to a row (0: one row), rows downwards; each cell is as large as the
// largest widget in it plus padding on every side. Inactive children are left out.
public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding;
    public bool keepWithinPanel;
    public bool repositionNow;

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    private void Reposition()
    {
        List<Transform> cells = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeInHierarchy)
            {
                cells.Add(child);
            }
        }
        if (cells.Count == 0)
        {
            return;
        }
        int cols = columns > 0 ? columns : cells.Count;
        int rows = (cells.Count + cols - 1) / cols;
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        Vector2[] sizes = new Vector2[cells.Count];
        for (int i = 0; i < cells.Count; i++)
        {
            sizes[i] = SizeOf(cells[i]);
            colWidth[i % cols] = System.Math.Max(colWidth[i % cols], sizes[i].x);
            rowHeight[i / cols] = System.Math.Max(rowHeight[i / cols], sizes[i].y);
        }
        for (int i = 0; i < cells.Count; i++)
        {
            float x = 0f;
            for (int c = 0; c < i % cols; c++)
            {
                x += colWidth[c] + padding.x * 2f;
            }
            float y = 0f;
            for (int r = 0; r < i / cols; r++)
            {
                y += rowHeight[r] + padding.y * 2f;
            }
            Vector3 pos = cells[i].localPosition;
            pos.x = x + padding.x + sizes[i].x / 2f;
            pos.y = -(y + padding.y + sizes[i].y / 2f);
            cells[i].localPosition = pos;
        }
    }

    private static Vector2 SizeOf(Transform cell)
    {
        Vector2 size = Vector2.zero;
        foreach (UIWidget widget in cell.GetComponentsInChildren<UIWidget>())
        {
            size.x = System.Math.Max(size.x, widget.width);
            size.y = System.Math.Max(size.y, widget.height);
        }
        return size;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    public void Recenter()
    {
        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(transform);
        if (scrollView == null)
        {
            return;
        }
        // From now on each drag of the view ends centred on a child too.
        scrollView.onDragFinished = Recenter;
        Vector3 center = scrollView.ClipCenter();
        bool found = false;
        Vector3 best = Vector3.zero;
        float bestDistance = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeInHierarchy)
            {
                continue;
            }
            Vector3 pos = scrollView.PositionOf(child);
            float dx = pos.x - center.x;
            float dy = pos.y - center.y;
            float distance = dx * dx + dy * dy;
            if (!found || distance < bestDistance)
            {
                found = true;
                best = pos;
                bestDistance = distance;
            }
        }
        if (found)
        {
            Vector3 target = scrollView.transform.localPosition + new Vector3(center.x - best.x, center.y - best.y, 0f);
            SpringPanel.Begin(scrollView.gameObject, target, springStrength);
        }
    }
}

// Each frame closes 1 - e^(-strength * deltaTime) of the remaining gap; snaps when it is tiny.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    private float _threshold;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp._threshold = SqrDistance(go.transform.localPosition, pos) * 0.00001f;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        Vector3 after = before + (target - before) * t;
        if (SqrDistance(after, target) <= _threshold)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
    }

    private static float SqrDistance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return d.x * d.x + d.y * d.y + d.z * d.z;
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        TopLeft,
        TopRight,
    }

    public Side side;
}

public class UIStretch : MonoBehaviour
{
    public Vector2 borderPadding;
}
