using UnityEngine;

namespace CameraFunctions
{
    /// <summary>
    /// Sits on the main camera's object, so its transform is the camera's.
    /// </summary>
    public class CameraManager : MonoBehaviour
    {
        public static CameraManager Instance;

        public Camera mainCamera;

        private void Awake()
        {
            Instance = this;
        }
    }
}
