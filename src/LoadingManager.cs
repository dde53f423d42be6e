/*
 * A lazily created singleton builds a loading panel from a UI package and shows progress through
 * its fill image. ShowPanel must run before SetFillAmount, and ClosePanel disposes the panel.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
public class LoadingManager
{
    private static LoadingManager instance;
    private GComponent loadingComp;
    private GImage loadingImage;

    public static LoadingManager Instance
    {
        get
        {
            if (instance == null)
                instance = new LoadingManager();
            return instance;
        }
    }

    public void ShowPanel()
    {
        loadingComp = UIPackage.CreateObject("娃娃机", "loading2").asCom;
        UIUtility.AdjustScreenSize(loadingComp, true);
        loadingImage = loadingComp.GetChild("n1").asImage;
  
    }

    public void SetFillAmount(float value)
    {
        loadingImage.fillAmount = value;
    }

    public void SetAsLastChild()
    {
        // Moves the panel to the last index under GRoot so it draws above views added later; does
        // nothing if the panel is closed or has another parent.
        if (loadingComp != null && loadingComp.parent == GRoot.inst)
            GRoot.inst.SetChildIndex(loadingComp, GRoot.inst.numChildren - 1);
    }

    public void ClosePanel()
    {
        if (loadingComp == null)
            return;
        loadingComp.Dispose();
        loadingComp = null;
    }
}
