/*
 * Keeps one normal camera and one AR camera group, and shows only the one that suits the mode.
 * When SwitchCamera gets a scene name different from the last one, it saves the normal camera's
 * position, rotation and field of view under the old name. It then restores any values saved under
 * the new name. The three dictionaries are always written together, so they share the same keys.
 * The AR session manager and the plane generator follow the AR group's active state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 管理普通相机与AR相机组。切换场景时记住上一个场景的普通相机位置和视野，回到该场景时还原
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instance { get; private set; }

    /// <summary>
    /// 普通模式的相机
    /// </summary>
    public Transform normalCamera;
    /// <summary>
    /// AR相机的父物体，第一个子物体是AR相机
    /// </summary>
    public Transform arCameraParent;
    public CustomARCameraManager arCameraManager;
    public CustomARGeneratePlane arGeneratePlane;

    private string currentSceneName;
    private Dictionary<string, Vector3> scenePositions = new Dictionary<string, Vector3>();
    private Dictionary<string, Quaternion> sceneRotations = new Dictionary<string, Quaternion>();
    private Dictionary<string, float> sceneFieldOfViews = new Dictionary<string, float>();

    private void Awake()
    {
        Instance = this;
    }

    public Transform GetCurrentCameraTrans(GameMode mode)
    {
        return mode == GameMode.AR ? arCameraParent : normalCamera;
    }

    public void SwitchCamera(GameMode mode, string sceneName)
    {
        if (currentSceneName != sceneName)
        {
            // On the first call there is no previous scene, so nothing is saved.
            if (currentSceneName != null)
            {
                scenePositions[currentSceneName] = normalCamera.position;
                sceneRotations[currentSceneName] = normalCamera.rotation;
                sceneFieldOfViews[currentSceneName] = normalCamera.GetComponent<Camera>().fieldOfView;
            }
            // A scene seen for the first time keeps the camera's current pose and field of view.
            if (scenePositions.ContainsKey(sceneName))
            {
                normalCamera.position = scenePositions[sceneName];
                normalCamera.rotation = sceneRotations[sceneName];
                normalCamera.GetComponent<Camera>().fieldOfView = sceneFieldOfViews[sceneName];
            }
            currentSceneName = sceneName;
        }
        bool isAR = mode == GameMode.AR;
        normalCamera.gameObject.SetActive(!isAR);
        arCameraParent.gameObject.SetActive(isAR);
        arCameraManager.gameObject.SetActive(isAR);
        arGeneratePlane.gameObject.SetActive(isAR);
    }
}
