using UnityEngine;

/// <summary>
/// 显示识别到的AR平面，平面物体都是它的子物体
/// </summary>
public class CustomARGeneratePlane : MonoBehaviour
{
    public void RemovePlaneAnchors()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
