/*
 * Builds an off-scene stage for each instance: an orthographic camera 3 units in front of the
 * model renders into a RenderTexture the size of the UI holder. Because the camera and the model
 * are children of root, Dispose destroys both along with the texture.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 用单独的相机把模型渲染到贴图上，供界面显示。模型归它所有，Dispose 时一起销毁
/// </summary>
public class RenderImage
{
    // 远离场景的位置，每个渲染占一格
    private static readonly Vector3 STAGE_ORIGIN = new Vector3(0, -1000f, 0);
    private static int stageCount;

    private GameObject root;
    private RenderTexture texture;

    public RenderImage(GGraph holder, GameObject model, float diameter)
    {
        root = new GameObject("RenderImage");
        // Stages sit 10 units apart on x, and the counter never goes down; the third stage is at
        // (20, -1000, 0).
        root.transform.position = STAGE_ORIGIN + Vector3.right * 10f * stageCount++;
        // The texture size is truncated from the holder's size and carries a 24-bit depth buffer.
        texture = new RenderTexture((int)holder.width, (int)holder.height, 24);

        Camera camera = new GameObject("RenderCamera").AddComponent<Camera>();
        camera.transform.SetParent(root.transform);
        camera.transform.localPosition = Vector3.back * 3f;
        camera.orthographic = true;
        camera.targetTexture = texture;

        // 模型放在相机前，缩放到直径对应的大小（界面 100 像素为 1 个单位）
        model.transform.SetParent(root.transform);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.Euler(0, 180, 0);
        // For example, a diameter of 150 gives a uniform scale of 1.5.
        model.transform.localScale = Vector3.one * diameter / 100f;
    }

    public void Dispose()
    {
        Object.Destroy(root);
        Object.Destroy(texture);
    }
}
