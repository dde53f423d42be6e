using UnityEngine;
using UnityEngine.XR.iOS;

/// <summary>
/// 启动AR会话：RunNormalConfig 检测水平面用于摆放，RunNoDetectConfig 摆好后不再检测
/// </summary>
public class CustomARCameraManager : MonoBehaviour
{
    public void RunNormalConfig()
    {
        Run(UnityARPlaneDetection.Horizontal);
    }

    public void RunNoDetectConfig()
    {
        Run(UnityARPlaneDetection.None);
    }

    private void Run(UnityARPlaneDetection planeDetection)
    {
        ARKitWorldTrackingSessionConfiguration config = new ARKitWorldTrackingSessionConfiguration
        {
            alignment = UnityARAlignment.UnityARAlignmentGravity,
            enableLightEstimation = true,
            getPointCloudData = false,
            planeDetection = planeDetection
        };
        UnityARSessionNativeInterface.GetARSessionNativeInterface().RunWithConfigAndOptions(config, UnityARSessionRunOption.ARSessionRunOptionRemoveExistingAnchors);
    }
}
