// Device stand-in for the Unity ARKit plug-in: the device supports world tracking and is held still, 1.4 m above one
// horizontal plane at y = 0, looking 30 degrees down. A session run with horizontal plane detection finds that plane
// after a second of scanning (an anchor-added event); a run that removes the existing anchors forgets it. A hit test
// on existing planes follows the main camera's ray through the given viewport point to the found plane. Session runs
// are logged.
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

    public struct ARPlaneAnchor
    {
        public Matrix4x4 transform;
    }

    public struct ARKitWorldTrackingSessionConfiguration
    {
        public UnityARAlignment alignment;
        public UnityARPlaneDetection planeDetection;
        public bool getPointCloudData;
        public bool enableLightEstimation;

        public bool IsSupported { get { return true; } }
    }

    public class UnityARSessionNativeInterface
    {
        public delegate void ARAnchorAdded(ARPlaneAnchor anchorData);
        public static event ARAnchorAdded ARAnchorAddedEvent;

        const float ScanSeconds = 1f;
        static readonly UnityARSessionNativeInterface session = new UnityARSessionNativeInterface();
        static readonly Matrix4x4 devicePose = Matrix4x4.TRS(new Vector3(0f, 1.4f, 0f), Quaternion.Euler(30f, 0f, 0f), Vector3.one);
        bool detecting, planeFound;
        float scanned;

        static UnityARSessionNativeInterface()
        {
            EngineHost.Updating += session.Scan;
            EngineHost.Resetting += () => session.detecting = session.planeFound = false;
        }

        public static UnityARSessionNativeInterface GetARSessionNativeInterface() { return session; }

        public Matrix4x4 GetCameraPose() { return devicePose; }

        public List<ARHitTestResult> HitTest(ARPoint point, ARHitTestResultType types)
        {
            List<ARHitTestResult> results = new List<ARHitTestResult>();
            Vector3 hit;
            if (planeFound && HitPlane((float)point.x, (float)point.y, out hit))
                results.Add(new ARHitTestResult { worldTransform = Matrix4x4.TRS(hit, Quaternion.identity, Vector3.one) });
            return results;
        }

        public void RunWithConfigAndOptions(ARKitWorldTrackingSessionConfiguration config, UnityARSessionRunOption runOptions)
        {
            Debug.LogFormat("ARKit session run: plane detection {0}, {1}", config.planeDetection, runOptions);
            if ((runOptions & UnityARSessionRunOption.ARSessionRunOptionRemoveExistingAnchors) != 0)
                planeFound = false;
            detecting = config.planeDetection == UnityARPlaneDetection.Horizontal;
            scanned = 0f;
        }

        // The plane is found where the middle of the view meets it.
        void Scan()
        {
            Vector3 centre;
            if (!detecting || planeFound || (scanned += Time.unscaledDeltaTime) < ScanSeconds || !HitPlane(0.5f, 0.5f, out centre))
                return;
            planeFound = true;
            if (ARAnchorAddedEvent != null)
                ARAnchorAddedEvent(new ARPlaneAnchor { transform = Matrix4x4.TRS(centre, Quaternion.identity, Vector3.one) });
        }

        static bool HitPlane(float x, float y, out Vector3 hit)
        {
            hit = Vector3.zero;
            Camera cam = Camera.main;
            if (cam == null)
                return false;
            Ray ray = cam.ViewportPointToRay(new Vector3(x, y, 0f));
            if (ray.direction.y >= 0f == ray.origin.y >= 0f || ray.direction.y == 0f)
                return false;
            hit = ray.GetPoint(-ray.origin.y / ray.direction.y);
            return true;
        }
    }

    public class UnityARMatrixOps
    {
        public static Vector3 GetPosition(Matrix4x4 matrix)
        {
            Vector4 c = matrix.GetColumn(3);
            return new Vector3(c.x, c.y, c.z);
        }

        public static Quaternion GetRotation(Matrix4x4 matrix)
        {
            Vector4 f = matrix.GetColumn(2), u = matrix.GetColumn(1);
            return Quaternion.LookRotation(new Vector3(f.x, f.y, f.z), new Vector3(u.x, u.y, u.z));
        }
    }
}
