/*
 * Subscribes to ARKit's anchor-added event only while enabled and asks MainUI for the tap tip on
 * each new anchor. The static instance points at the object that woke last and is cleared only
 * when that object is destroyed.
 */
using UnityEngine;
using UnityEngine.XR.iOS;

/// <summary>
/// AR扫描平面：和识别平面的物体在一起（只在AR模式下启用），扫描中识别到平面时把“扫描中”提示换成“点击摆放”提示；
/// 存在期间切换到AR时清除已识别的平面
/// </summary>
public class ScanPlaneManager : MonoBehaviour
{
    public static ScanPlaneManager instance;

    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        UnityARSessionNativeInterface.ARAnchorAddedEvent += OnPlaneFound;
    }

    void OnDisable()
    {
        // Unsubscribing on disable stops the static event from calling a disabled or destroyed
        // object.
        UnityARSessionNativeInterface.ARAnchorAddedEvent -= OnPlaneFound;
    }

    void OnPlaneFound(ARPlaneAnchor anchor)
    {
        MainUI.Instance.ToggleToTapTip();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
