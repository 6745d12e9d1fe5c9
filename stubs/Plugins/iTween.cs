// Stand-in of iTween (global class iTween) as the project calls it: Hash, MoveTo ("position", "time",
// "easetype" linear), ShakePosition, CameraFadeAdd and CameraFadeTo. A running tween is an iTween
// component on its target; it moves linearly over its time, ends on the final value and removes itself.
// A shake swings the local position by a shrinking amount each frame and ends where it began. The camera
// fade is an object with an overlay alpha (nothing is drawn).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
    }

    private static GameObject _cameraFade;
    private static float _cameraFadeAlpha;

    private string _kind;
    private Vector3 _from;
    private Vector3 _to;
    private float _time;
    private float _elapsed;
    private int _frame;
    private bool _done;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        Launch(target, "move", target.transform.position, (Vector3)args["position"], time);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, "shake", target.transform.localPosition, amount, time);
    }

    public static GameObject CameraFadeAdd()
    {
        if (_cameraFade == null)
        {
            _cameraFade = new GameObject();
            _cameraFade.name = "iTween Camera Fade";
            _cameraFadeAlpha = 0f;
        }
        return _cameraFade;
    }

    // amount: the overlay's alpha, 0 clear to 1 black.
    public static void CameraFadeTo(float amount, float time)
    {
        if (_cameraFade != null)
        {
            Launch(_cameraFade, "fade", new Vector3(_cameraFadeAlpha, 0f, 0f), new Vector3(amount, 0f, 0f), time);
        }
    }

    // One tween per target: a new one replaces the running one; a shake on a shaking target keeps the
    // first one's resting place.
    private static void Launch(GameObject target, string kind, Vector3 from, Vector3 to, float time)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null || tween._done)
        {
            tween = target.AddComponent<iTween>();
        }
        else if (tween._kind == "shake" && kind == "shake")
        {
            from = tween._from;
        }
        tween._kind = kind;
        tween._from = from;
        tween._to = to;
        tween._time = time;
        tween._elapsed = 0f;
        if (time <= 0f)
        {
            tween.Finish();
        }
    }

    void Update()
    {
        if (_done)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (_elapsed >= _time)
        {
            Finish();
        }
        else
        {
            Apply(_elapsed / _time);
        }
    }

    private void Finish()
    {
        Apply(1f);
        _done = true;
        Destroy(this);
    }

    private void Apply(float t)
    {
        switch (_kind)
        {
            case "move":
                transform.position = _from + (_to - _from) * t;
                break;
            case "shake":
                float side = (++_frame % 2 == 0) ? 1f : -1f;
                transform.localPosition = t >= 1f ? _from : _from + _to * ((1f - t) * side);
                break;
            case "fade":
                _cameraFadeAlpha = _from.x + (_to.x - _from.x) * t;
                break;
        }
    }
}
