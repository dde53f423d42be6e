using UnityEngine;

/// <summary>
/// AR扫描平面的场景对象，存在期间切换到AR时清除已识别的平面
/// </summary>
public class ScanPlaneManager : MonoBehaviour
{
    public static ScanPlaneManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
