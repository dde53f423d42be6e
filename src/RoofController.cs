/*
 * Fades a machine's roof pieces out and back in so the camera can see inside the machine. Roof
 * objects are collected once, and subclasses decide in CheckOcclude when to call HideRoof or
 * ShowRoof, tracking the current state in isOccluded. Every running fade is kept in
 * occludeTweeners, so either call kills the pending fades before starting its own. A hide that is
 * cut short therefore never disables the renderers, and a show always re-enables them at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public abstract class RoofController
{
    protected readonly MachineManager ownerMachineManager;

    /// <summary>
    /// Fades started by the latest ShowRoof or HideRoof, killed when the other is called.
    /// </summary>
    protected List<Tween> occludeTweeners = new List<Tween>();

    protected List<GameObject> occludeRoofs = new List<GameObject>();

    protected bool isOccluded;

    public RoofController(MachineManager machineManager)
    {
        ownerMachineManager = machineManager;
        // Runs after ownerMachineManager is assigned, because the roof search reads its transform
        // and MachineD.
        InitOccludeRoofs();
    }

    public void InitOccludeRoofs()
    {
        var tiles = ownerMachineManager.transform.GetChild(0);
        for (int i = 0; i < tiles.childCount; i++)
        {
            // A tile counts as a roof when its name contains "up" or the machine data's
            // patchAssetName.
            if (tiles.GetChild(i).name.Contains("up") || tiles.GetChild(i).name.Contains(ownerMachineManager.MachineD.patchAssetName))
            {
                occludeRoofs.Add(tiles.GetChild(i).gameObject);
            }
        }
    }

    public abstract void CheckOcclude();

    public void ShowRoof()
    {
        Debug.Log("show roof");
        if (occludeTweeners.Count > 0)
        {
            // Runs backwards so RemoveAt never shifts an entry that has not been killed yet.
            for (int i = occludeTweeners.Count - 1; i >= 0; i--)
            {
                occludeTweeners[i].Kill();
                occludeTweeners.RemoveAt(i);
            }
        }
        // Re-enables the renderers that a completed HideRoof turned off, before the fade-in
        // starts.
        SetRendererActive(true);

        for (int i = 0; i < occludeRoofs.Count; i++)
        {
            var skinnedMeshRenderer = occludeRoofs[i].GetComponent<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer == null) continue;
            // The RGB of the first material is reused for every material on this renderer, and
            // only the alpha is animated.
            Color color = skinnedMeshRenderer.material.color;

            var targetTime = 0.3f;
            foreach (var material in skinnedMeshRenderer.materials)
            {
                // Each material waits 1.5 seconds, then fades to full alpha over 0.3 seconds.
                Sequence delayFadeIn = DOTween.Sequence();
                occludeTweeners.Add(delayFadeIn
                    .AppendInterval(1.5f)
                    .Append(material.DOColor(new Color(color.r, color.g, color.b, 1), targetTime)));
            }
        }
    }

    public void HideRoof()
    {
        Debug.Log("hide roof");
        var targetAlpha = 0f;

        if (occludeTweeners.Count > 0)
        {
            for (int i = occludeTweeners.Count - 1; i >= 0; i--)
            {
                occludeTweeners[i].Kill();
                occludeTweeners.RemoveAt(i);
            }
        }

        for (int i = 0; i < occludeRoofs.Count; i++)
        {
            var skinnedMeshRenderer = occludeRoofs[i].GetComponent<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer == null) continue;
            // Only the alpha changes, to 0, over 0.3 seconds.
            Color color = skinnedMeshRenderer.material.color;
            var targetTime = 0.3f;

            var materials = skinnedMeshRenderer.materials;
            for (int j = 0; j < materials.Length; j++)
            {
                var material = materials[j];

                material.renderQueue = 3004;

                // Only the first tween, on the first roof that has a skinned mesh, disables the
                // renderers when done; all tweens share one duration, so the rest finish together.
                if (occludeTweeners.Count == 0)
                {
                    occludeTweeners.Add(material.DOColor(new Color(color.r, color.g, color.b, targetAlpha), targetTime).OnComplete(() =>
                    {
                        SetRendererActive(false);
                    }));
                }
                    
                else
                    occludeTweeners.Add(material.DOColor(new Color(color.r, color.g, color.b, targetAlpha), targetTime));
            }
        }
    }

    private void SetRendererActive(bool active)
    {
        // GetComponentsInChildren without arguments skips inactive children, so renderers under
        // inactive objects keep their state.
        for (int i = 0; i < occludeRoofs.Count; i++)
        {

            var renderers = occludeRoofs[i].GetComponentsInChildren<Renderer>();

            for (int j = 0; j < renderers.Length; j++)
            {
                renderers[j].enabled = active;
            }
        }
    }
}
