/*
 * Runs the ARKit session and copies its camera pose into the AR camera every frame. Update reads
 * the pose from the native session and writes it as local position and rotation on the first child
 * of CameraController's AR group, so the group's own transform offsets it. Update needs
 * CameraController.Instance to be set already. Both run methods restart the session with gravity
 * alignment and light estimation and remove existing anchors; they differ only in horizontal plane
 * detection versus none.
 */
using UnityEngine;
using UnityEngine.XR.iOS;

/// <summary>
/// 启动AR会话：RunNormalConfig 检测水平面用于摆放，RunNoDetectConfig 摆好后不再检测；
/// 每帧把设备的位姿交给AR相机（AR相机组的第一个子物体，相机组本身可被移动和缩放）
/// </summary>
public class CustomARCameraManager : MonoBehaviour
{
    void Update()
    {
        Matrix4x4 pose = UnityARSessionNativeInterface.GetARSessionNativeInterface().GetCameraPose();
        Transform arCamera = CameraController.Instance.arCameraParent.GetChild(0);
        arCamera.localPosition = UnityARMatrixOps.GetPosition(pose);
        arCamera.localRotation = UnityARMatrixOps.GetRotation(pose);
    }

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
