/*
 * Shows a full-screen mask and a looping finger pointer on the root UI over a chosen target
 * object. It is a lazily created singleton, and each component is built from the UI package the
 * first time its property is read, then reused. ShowMask moves and scales the mask's inner graph
 * to the target's position, and ShowFinger centres the finger on the target. The Hide methods
 * detach a component only while the root is its parent, so repeated hides do nothing.
 */
using FairyGUI;
using UnityEngine;

public class GuideMaskManager
{
    private static GuideMaskManager instance;
    private GComponent maskComp;
    private GGraph maskGraph;
    private GComponent fingerComp;

    private GuideMaskManager()
    {
    }

    public static GuideMaskManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuideMaskManager();
            }
            return instance;
        }
    }

    public GComponent MaskComp
    {
        get
        {
            if (maskComp == null)
            {
                maskComp = UIPackage.CreateObject("娃娃机", "蒙版").asCom;
                // The graph is cached here, so ShowMask must read MaskComp before it touches
                // maskGraph.
                maskGraph = maskComp.GetChild("n2").asGraph;
                UIUtility.AdjustScreenSize(maskComp, false);
            }
            return maskComp;
        }
    }

    public GComponent FingerComp
    {
        get
        {
            if (fingerComp == null)
            {
                fingerComp = UIPackage.CreateObject("娃娃机", "提示按钮").asCom;
            }
            return fingerComp;
        }
    }

    public void ShowMask(GObject targetGO, Vector2 offset, float scale = 1)
    {
        GRoot.inst.AddChild(MaskComp);

        Vector2 pivot = maskGraph.pivot;
        // The local point is the target's negative pivot distance, which is then converted into
        // mask coordinates: a 200×100 target with pivot (0.5, 0.5) gives (-100, -50).
        maskGraph.position =
            targetGO.TransformPoint(
                new Vector2(-targetGO.pivotX * targetGO.width, -targetGO.pivotY * targetGO.height), maskComp) + offset;
        // The pivot is switched to the centre only while the scale is applied, so the graph scales
        // about its middle, and then the original pivot is put back.
        maskGraph.SetPivot(0.5f, 0.5f);
        maskGraph.scale = Vector2.one * scale;
        maskGraph.SetPivot(pivot.x, pivot.y);
    }

    public void HideMask()
    {
        if (MaskComp.parent == GRoot.inst)
            GRoot.inst.RemoveChild(MaskComp);
    }

    public void ShowFinger(GObject targetGO, Vector2 offset)
    {
        // For a target 200 wide, pivot 0 gives an x of 100 and pivot 0.5 gives 0, so the result is
        // always the target's centre in root coordinates.
        Vector2 pivot = targetGO.TransformPoint(
            new Vector2(targetGO.width * (0.5f - targetGO.pivotX), targetGO.height * (0.5f - targetGO.pivotY)),
            GRoot.inst) + offset;
        ShowFinger(pivot);
    }

    public void ShowFinger(Vector2 pos)
    {
        GRoot.inst.AddChild(FingerComp);
        FingerComp.GetChild("n0").asMovieClip.visible = true;
        // Restarts the clip from frame 0 so it loops again each time the finger is shown.
        FingerComp.GetChild("n0").asMovieClip.SetPlaySettings(0, -1, 0, -1);
        FingerComp.GetChild("n0").asMovieClip.playing = true;

        // The pivot is set as an anchor so that the position below places the finger's centre, not
        // its corner, on pos.
        FingerComp.SetPivot(0.5f, 0.5f, true);
        FingerComp.position = pos;
    }

    public void HideFinger()
    {
        if (FingerComp.parent == GRoot.inst)
            GRoot.inst.RemoveChild(FingerComp);
    }
}
