// Stand-in for Unity's Camera: rays and points from its transform, field of view or orthographic size, on a
// 1080x1920 screen; Camera.main is the first live camera tagged "MainCamera". Render draws nothing.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public int cullingMask = -1;
        public float depth;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera && c.live && c.gameObject.CompareTag("MainCamera"))
                        return (Camera)c;
                return null;
            }
        }

        public void Render() { }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        // Point at the given distance in front of the camera, in camera space, for viewport coordinates (vx, vy).
        Vector3 CameraSpace(float vx, float vy, float distance)
        {
            float aspect = (float)Screen.width / Screen.height;
            float h = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((vx * 2f - 1f) * h * aspect, (vy * 2f - 1f) * h, distance);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            return transform.position + transform.rotation * CameraSpace(v.x, v.y, position.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return ViewportPointToRay(ScreenToViewportPoint(pos));
        }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = transform.position + transform.rotation * CameraSpace(v.x, v.y, nearClipPlane);
            Vector3 dir = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir);
        }
    }
}
