/*
 * Base class for panels shown through TipUIManager: it keeps the panel's FairyGUI component and
 * type, reads the shared mask graph's alpha when constructed, restores that alpha whenever
 * ShowPanel runs, and routes closing to TipUIManager.ClosePanel.
 */
using UnityEngine;
using FairyGUI;

public abstract class PanelController
{
    public FairyGUI.GComponent selfCom;

    float originAlpha = -1;

    public PanelController(FairyGUI.GComponent selfCom, PanelType panelType)
    {
        this.selfCom = selfCom;
        PanType = panelType;

        if (originAlpha < 0)
        {
            originAlpha = TipUIManager.Instance.maskGraph.alpha;
        }
    }

    public PanelType PanType { get; private set; }

    public virtual void ShowPanel(params object[] datas)
    {
        TipUIManager.Instance.maskGraph.alpha = originAlpha;
        selfCom.visible = true;
    }

    public void HidePanel()
    {
        selfCom.visible = false;
    }

    public void SetTouchable(bool touchable)
    {
        selfCom.touchable = touchable;
    }

    public virtual void CloseTipPanel(bool closeAll = false)
    {
        TipUIManager.Instance.ClosePanel(closeAll);
    }
}
