// Stand-in of NGUI 3.x NGUITools (global namespace) as the project calls it: AddChild, Destroy,
// BringForward/PushBack (raise or lower the panel depths under an object), SetLayer, SetChildLayer.
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab under parent, keeping the prefab's local position, rotation and scale; it takes
    // the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            Vector3 pos = t.localPosition;
            Quaternion rot = t.localRotation;
            Vector3 scale = t.localScale;
            t.parent = parent.transform;
            t.localPosition = pos;
            t.localRotation = rot;
            t.localScale = scale;
            go.layer = parent.layer;
        }
        return go;
    }

    // Taken out of its parent at once, destroyed at the end of the frame.
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj != null)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
            }
            UnityEngine.Object.Destroy(obj);
        }
    }

    public static void BringForward(GameObject go)
    {
        AdjustDepth(go, 1000);
    }

    public static void PushBack(GameObject go)
    {
        AdjustDepth(go, -1000);
    }

    // go and everything under it.
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        SetChildLayer(go.transform, layer);
    }

    // Everything under t, not t itself.
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    internal static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    private static void AdjustDepth(GameObject go, int adjustment)
    {
        if (go != null)
        {
            foreach (UIPanel panel in go.transform.GetComponentsInChildren<UIPanel>())
            {
                panel.depth += adjustment;
            }
        }
    }
}
