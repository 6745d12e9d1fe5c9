// Stand-in of FingerGestures 2.x (its legacy static finger events) as HomeScene uses them:
// OnFingerDown, OnFingerUp and OnFingerMoveBegin. The component sits on the "Prefab/FingerGestures"
// object. There is no touch screen: the host raises a tap with RaiseTap.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerMoveEventHandler OnFingerMoveBegin;

    // Host side: finger 0 goes down at pos and comes up there at once, without moving.
    public static void RaiseTap(Vector2 pos)
    {
        if (OnFingerDown != null)
        {
            OnFingerDown(0, pos);
        }
        if (OnFingerUp != null)
        {
            OnFingerUp(0, pos, 0f);
        }
    }
}
