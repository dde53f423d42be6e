// Device stand-in for the Unity ARKit plug-in: the world has one horizontal plane at y = 0; a hit test follows the
// main camera's ray through the given viewport point to that plane. Session runs are logged.
using System.Collections.Generic;

namespace UnityEngine.XR.iOS
{
    public struct ARPoint
    {
        public double x;
        public double y;
    }

    public enum ARHitTestResultType : long { ARHitTestResultTypeExistingPlaneUsingExtent = 1 << 4 }
    public enum UnityARAlignment { UnityARAlignmentGravity, UnityARAlignmentGravityAndHeading, UnityARAlignmentCamera }
    public enum UnityARPlaneDetection { None = 0, Horizontal = 1 }
    public enum UnityARSessionRunOption { ARSessionRunOptionResetTracking = 1, ARSessionRunOptionRemoveExistingAnchors = 2 }

    public struct ARHitTestResult
    {
        public Matrix4x4 worldTransform;
    }

    public struct ARKitWorldTrackingSessionConfiguration
    {
        public UnityARAlignment alignment;
        public UnityARPlaneDetection planeDetection;
        public bool getPointCloudData;
        public bool enableLightEstimation;
    }

    public class UnityARSessionNativeInterface
    {
        static readonly UnityARSessionNativeInterface session = new UnityARSessionNativeInterface();

        public static UnityARSessionNativeInterface GetARSessionNativeInterface() { return session; }

        public List<ARHitTestResult> HitTest(ARPoint point, ARHitTestResultType types)
        {
            List<ARHitTestResult> results = new List<ARHitTestResult>();
            Camera cam = Camera.main;
            if (cam == null)
                return results;
            Ray ray = cam.ViewportPointToRay(new Vector3((float)point.x, (float)point.y, 0f));
            if (ray.direction.y >= 0f == ray.origin.y >= 0f || ray.direction.y == 0f)
                return results;
            Vector3 hit = ray.GetPoint(-ray.origin.y / ray.direction.y);
            results.Add(new ARHitTestResult { worldTransform = Matrix4x4.TRS(hit, Quaternion.identity, Vector3.one) });
            return results;
        }

        public void RunWithConfigAndOptions(ARKitWorldTrackingSessionConfiguration config, UnityARSessionRunOption runOptions)
        {
            Debug.LogFormat("ARKit session run: plane detection {0}, {1}", config.planeDetection, runOptions);
        }
    }

    public class UnityARMatrixOps
    {
        public static Vector3 GetPosition(Matrix4x4 matrix)
        {
            Vector4 c = matrix.GetColumn(3);
            return new Vector3(c.x, c.y, c.z);
        }
    }
}
