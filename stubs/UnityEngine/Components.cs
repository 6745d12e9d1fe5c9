// Stand-in of the Unity engine (the built-in components: Camera, colliders, Renderer, Rigidbody, Animator, NavMeshAgent, Projector), written from the project's callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;

        // The first enabled camera tagged MainCamera, else null (HomeScene makes its camera when there is none).
        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineLoop.FindObjects(typeof(Camera)))
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in EngineLoop.FindObjects(typeof(Camera))) if (c.enabled) list.Add(c);
                return list.ToArray();
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        private float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeightAt(v.z);
            Vector3 l = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
    }

    public class Collider : Component
    {
        /// <summary>
        /// Only stored: Physics.Raycast here neither checks this flag nor needs a collider, whereas
        /// Unity's raycasts skip disabled colliders.
        /// </summary>
        [SerializeField] private bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class CapsuleCollider : Collider { }

    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        public Material sharedMaterial = new Material();
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        /// <summary>
        /// Gives the shared material itself, so a change reaches every renderer using it, where
        /// Unity's material getter first makes a copy for this renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        // A unit mesh placed and scaled by its transform.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        private readonly Dictionary<string, object> _params = new Dictionary<string, object>();

        /// <summary>
        /// Parameters are only stored for the Get calls; no state machine runs on them, unlike
        /// Unity's Animator.
        /// </summary>
        public void SetBool(string name, bool value) { _params[name] = value; }
        public void SetFloat(string name, float value) { _params[name] = value; }
        public void SetInteger(string name, int value) { _params[name] = value; }
        public bool GetBool(string name) { return _params.TryGetValue(name, out object v) && v is bool b && b; }
        public float GetFloat(string name) { return _params.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public int GetInteger(string name) { return _params.TryGetValue(name, out object v) && v is int i ? i : 0; }
    }

    // Moves its object in a straight line toward the destination (no navigation mesh here).
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        private Vector3 _destination;
        private bool _moving;
        private bool _stopped;

        // Stop holds the agent until Resume; a new destination alone does not move it again.
        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _moving = true;
            return true;
        }

        public void Stop() { _stopped = true; }

        public void Resume() { _stopped = false; }

        private void Update()
        {
            if (!_moving || _stopped) return;
            Vector3 pos = transform.position;
            Vector3 d = _destination - pos;
            d.y = 0f;
            if (d.magnitude <= Mathf.Max(stoppingDistance, 0.01f)) { _moving = false; return; }
            transform.LookAt(new Vector3(_destination.x, pos.y, _destination.z));
            // Constant speed with an instant turn: acceleration and angularSpeed are never read,
            // unlike Unity's agent.
            transform.position = Vector3.MoveTowards(pos, new Vector3(_destination.x, pos.y, _destination.z), speed * Time.deltaTime);
        }
    }

    public class Projector : Behaviour
    {
        public int ignoreLayers;
        public Material material;
    }
}
