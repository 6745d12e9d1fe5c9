using UnityEngine;

namespace BralaVio.FightCorpse.Scene.CameraControll
{
    /// <summary>
    /// Keeps the camera at a fixed offset from its target.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;

        void LateUpdate()
        {
            if (target != null)
            {
                SetPosition(target);
            }
        }

        public void SetPosition(Transform target)
        {
            transform.position = target.position + offset;
        }
    }
}
