using UnityEngine;

namespace BralaVio.FightCorpse.Scene.CameraControll
{
    /// <summary>
    /// The object the home camera follows: it moves along x between minX and maxX, and
    /// targetPosition is where it is headed. The home turns it off while a window is open.
    /// </summary>
    public class HomeCameraControll : MonoBehaviour
    {
        public float minX;
        public float maxX;
        public Vector3 targetPosition;

        /// <summary>
        /// Stops where it is now.
        /// </summary>
        public void OnEnable()
        {
            targetPosition = transform.position;
        }
    }
}
