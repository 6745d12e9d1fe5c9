// Stand-in of the NGUI HUD Text add-on's HUDRoot and UIFollowTarget as the project calls them:
// HUDRoot.go is the object that holds the HUDRoot component (the parent of the HUD labels);
// UIFollowTarget keeps the 3D target that its HUD label belongs over (no screen here to place it on).
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
    public static GameObject go;

    void Awake()
    {
        go = gameObject;
    }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
}
