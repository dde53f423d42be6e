/*
 * While enabled, listens for ARKit anchor-added events and creates an empty child object at each
 * new plane anchor's position. RemovePlaneAnchors destroys all those children.
 */
using UnityEngine;
using UnityEngine.XR.iOS;

/// <summary>
/// 显示识别到的AR平面，平面物体都是它的子物体
/// </summary>
public class CustomARGeneratePlane : MonoBehaviour
{
    void OnEnable()
    {
        UnityARSessionNativeInterface.ARAnchorAddedEvent += AddPlane;
    }

    void OnDisable()
    {
        UnityARSessionNativeInterface.ARAnchorAddedEvent -= AddPlane;
    }

    void AddPlane(ARPlaneAnchor anchor)
    {
        Transform plane = new GameObject("ARPlane").transform;
        plane.SetParent(transform);
        plane.position = UnityARMatrixOps.GetPosition(anchor.transform);
    }

    public void RemovePlaneAnchors()
    {
        // Iterates from the last child down, so every index stays within the current child count.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
