/*
 * Places 3D dolls inside FairyGUI graph holders. ShowDollInUI picks the skinned mesh renderer with
 * the widest bounds and sets every material's render queue. It wraps the doll in a GoWrapper set
 * as the holder's native object, then centres it, turns it 180 degrees about Y and scales it so
 * that renderer's largest edge spans the diameter. The bottom-anchored variant reuses that
 * renderer's index to shift the doll afterwards.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 在界面的图形占位里显示3D娃娃
/// </summary>
public static class DollUtility
{
    public static Renderer[] FindeAllRenderers(GameObject doll)
    {
        return doll.GetComponentsInChildren<Renderer>();
    }

    public static SkinnedMeshRenderer[] FindSkinnedMeshRenderers(GameObject doll)
    {
        return doll.GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    /// <summary>
    /// 把娃娃包进 GoWrapper 放到 holder 中央，最大边缩放到 diameter 像素。返回最宽的蒙皮渲染器下标
    /// </summary>
    public static int ShowDollInUI(GameObject doll, float diameter, GGraph holder, DollData dollData, out GoWrapper wrapper, float renderQueue)
    {
        SkinnedMeshRenderer[] renderers = FindSkinnedMeshRenderers(doll);
        int maxIndex = 0;
        for (int i = 0; i < renderers.Length; i++)
        {
            // A renderer replaces the current pick only when strictly wider, so ties keep the
            // earlier index.
            if (renderers[i].bounds.extents.x > renderers[maxIndex].bounds.extents.x)
            {
                maxIndex = i;
            }
            for (int j = 0; j < renderers[i].materials.Length; j++)
            {
                // The queue is truncated toward zero; for example, 3000.7 becomes 3000.
                renderers[i].materials[j].renderQueue = (int)renderQueue;
            }
        }
        Vector3 size = renderers[maxIndex].bounds.size;
        float maxEdge = Mathf.Max(Mathf.Max(size.x, size.y), size.z);

        wrapper = new GoWrapper(doll);
        holder.SetNativeObject(wrapper);
        // The y is negated; for example, a 200x100 holder puts the doll at (100, -50, 0), its
        // centre.
        doll.transform.localPosition = new Vector3(holder.width * 0.5f, -holder.height * 0.5f, 0);
        doll.transform.localRotation = Quaternion.Euler(0, 180, 0);
        // 没有网格的娃娃保持原大小
        doll.transform.localScale = Vector3.one * (maxEdge > 0 ? diameter / maxEdge : 1f);
        return maxIndex;
    }

    public static int ShowDollInUI(GameObject doll, float diameter, GGraph holder, DollData dollData, float renderQueue)
    {
        GoWrapper wrapper;
        return ShowDollInUI(doll, diameter, holder, dollData, out wrapper, renderQueue);
    }

    /// <summary>
    /// 娃娃的底部放在 holder 中央
    /// </summary>
    public static void ShowDollInUIFromCenterToBottom(GameObject doll, float diameter, GGraph holder, DollData dollData, float renderQueue)
    {
        int index = ShowDollInUI(doll, diameter, holder, dollData, renderQueue);
        Bounds bounds = FindSkinnedMeshRenderers(doll)[index].bounds;
        // Adds position minus the bounds' bottom centre. For example, position y 0 and bottom y
        // 0.5 give a new y of -0.5, lowering the doll by that gap.
        doll.transform.position += doll.transform.position - (bounds.center - Vector3.up * bounds.extents.y);
    }

    /// <summary>
    /// 娃娃只在界面的遮罩内显示
    /// </summary>
    public static void SetDollStencil(GoWrapper wrapper, GameObject doll)
    {
        wrapper.supportStencil = true;
        Renderer[] renderers = FindeAllRenderers(doll);
        for (int i = 0; i < renderers.Length; i++)
        {
            for (int j = 0; j < renderers[i].materials.Length; j++)
            {
                // Equal compare against reference 1: the shader draws pixels only where the
                // stencil buffer holds 1.
                renderers[i].materials[j].SetFloat("_StencilComp", (float)UnityEngine.Rendering.CompareFunction.Equal);
                renderers[i].materials[j].SetFloat("_Stencil", 1f);
            }
        }
    }

    public static RenderImage ShowDollWithRenderTexture(GameObject doll, GGraph holder, DollData dollData, float diameter)
    {
        return new RenderImage(holder, doll, diameter);
    }

    /// <summary>
    /// 描边宽度随娃娃的实际缩放调整
    /// </summary>
    public static void TweakDollShaderScale(GameObject doll, SkinnedMeshRenderer[] skinnedMeshRenderers)
    {
        // Only the x of the world scale is used; for example, 200 under a parent scaled 0.01 gives
        // 2.
        float scale = doll.transform.lossyScale.x;
        for (int i = 0; i < skinnedMeshRenderers.Length; i++)
        {
            for (int j = 0; j < skinnedMeshRenderers[i].materials.Length; j++)
            {
                skinnedMeshRenderers[i].materials[j].SetFloat("_Scale", scale);
            }
        }
    }
}
