// Stand-in of the Unity engine: Camera and Screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>
    /// A perspective camera over the whole screen. It looks down its transform's +Z; screen points are
    /// pixels with the origin at the bottom left.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in EngineHost.objects)
                {
                    Camera camera = gameObject.CompareTag("MainCamera") ? gameObject.GetComponent<Camera>() : null;
                    if (camera != null && camera.isActiveAndEnabled)
                        return camera;
                }
                return null;
            }
        }

        float TanHalfFov => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        float Aspect => (float)Screen.width / Screen.height;

        /// <summary>A ray from the near plane through the screen point; position.z is ignored.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3(
                (position.x / Screen.width * 2f - 1f) * TanHalfFov * Aspect,
                (position.y / Screen.height * 2f - 1f) * TanHalfFov,
                1f);
            Quaternion rotation = transform.rotation;
            return new Ray(transform.position + rotation * (local * nearClipPlane), (rotation * local).normalized);
        }

        /// <summary>Screen pixels of a world point; z is its depth in world units in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / (local.z * TanHalfFov * Aspect) + 1f) * 0.5f * Screen.width,
                (local.y / (local.z * TanHalfFov) + 1f) * 0.5f * Screen.height,
                local.z);
        }
    }
}
