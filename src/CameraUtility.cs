/*
 * Computes the horizontal axis at a right angle to the main camera's view, and the pivot on the
 * world vertical line that the pitch aims at, for tilting the camera.
 */
using UnityEngine;

public class CameraUtility
{
    public static void GetAxisAndCenter(ref Vector3 axis, ref Vector3 axisCenter)
    {
        Vector3 rotationAxis = Vector3.Cross(Camera.main.transform.forward, Vector3.down);
        Vector3 cameraPos = Vector3.up * Camera.main.transform.position.y;
        Vector3 startProjectPos = Vector3.ProjectOnPlane(cameraPos, rotationAxis);
        // Same pivot formula as MoveCameraUpDown.
        axisCenter = startProjectPos - Vector3.up * Vector3.Distance(Camera.main.transform.position, startProjectPos) * Mathf.Tan(Camera.main.transform.rotation.eulerAngles.x * Mathf.Deg2Rad);

        axis = rotationAxis;
    }
}
