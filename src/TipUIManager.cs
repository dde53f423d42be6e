/*
 * Keeps one lazily built FairyGUI tip layer holding several sub-panels, each wrapped in a
 * PanelController found by PanelType. ShowSubPanel adds the layer to GRoot when absent, optionally
 * clears the stack, disables touch on the panel underneath, pushes and raises the requested panel
 * and points the mask's click at the top panel. ClosePanel pops one or all panels, giving touch
 * back to whatever is uncovered, and detaches the layer once the stack is empty. On a reconnect or
 * relogin event the singleton shows a reconnect notice whose confirm button, through
 * ReconnectTiShiHandler, disconnects and reloads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 提示界面管理,专属于提示界面操作
/// </summary>
public class TipUIManager
{
    /// <summary>
    /// Every sub-panel controller, filled once when TipComp is first built; ShowSubPanel searches
    /// it by PanType.
    /// </summary>
    private List<PanelController> panelControllers = new List<PanelController>();

    private static TipUIManager instance;

    public static TipUIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TipUIManager();
                // Subscribed only when the singleton is created, and instance is set nowhere else,
                // so the handler is added once.
                NetworkStatusManager.instance.OnNeedReloginOrReconnect += instance.OnReconnectedOrRelogin;
            }
            return instance;
        }
    }

    public GGraph maskGraph;       //遮罩层

    /// <summary>
    /// Open panels with the newest on top; only the top one is kept touchable.
    /// </summary>
    private Stack<PanelController> activePanelControllers = new Stack<PanelController>();

    public bool HasActivePanel { get => activePanelControllers.Count > 0; }

    public PanelController CurrentPanelController
    {
        get
        {
            if (activePanelControllers.Count > 0)
            {
                return activePanelControllers.Peek();
            }
            return null;
        }
    }

    private GComponent tipComp;

    public GComponent TipComp
    {
        get
        {
            if (tipComp == null)
            {
                tipComp = UIPackage.CreateObject("娃娃机", "弹框").asCom;
                UIUtility.AdjustScreenSize(tipComp, true);
                // Detached right after setup so the layer is on screen only while ShowSubPanel has
                // added it back.
                GRoot.inst.RemoveChild(tipComp);
                maskGraph = tipComp.GetChild("mask").asGraph;
                panelControllers.Add(new TiShiPanelController(tipComp.GetChild("tishi").asCom, PanelType.TiShi));
                panelControllers.Add(new AcceleratePanelController(tipComp.GetChild("accelerate").asCom, PanelType.Accelerate));
                panelControllers.Add(new DollInfoPanelController(tipComp.GetChild("doll_info").asCom, PanelType.DollInfo));
                panelControllers.Add(new CreateRoomManager(tipComp.GetChild("create_room").asCom, PanelType.CreateRoom));
                panelControllers.Add(new WareHousePanelController(tipComp.GetChild("n7").asCom, PanelType.WareHouseDollInfo));
                panelControllers.Add(new DollSkillInfoPanelController(tipComp.GetChild("n8").asCom, PanelType.DollSkillInfo));
                panelControllers.Add(new BillBoardPanelController(tipComp.GetChild("n10").asCom, PanelType.BillBoard));
            }
            return tipComp;
        }
    }

    //重连成功回调
    private void OnReconnectedOrRelogin()
    {
        MessageWaitingUIManager.Instance.ClosePanel();
        // Non-additive, so any open panels are replaced by the reconnect notice; 4 and the info
        // key are passed through to the panel's ShowPanel.
        ShowSubPanel(false, PanelType.TiShi, 4, TiShiInfo.RECONNECT,new ReconnectTiShiHandler());
        // The mask is switched off after ShowSubPanel because ShowSubPanel sets mask touchability
        // itself and would otherwise override it.
        SetAsLastChild();
        //遮罩不响应点击
        maskGraph.touchable = false;
    }

    public void SetAsLastChild()
    {
        // Moves the layer to the last child index of GRoot so it draws above the other UI.
        GRoot.inst.SetChildIndex(TipComp,GRoot.inst.numChildren - 1);
    }

    private void ShowTipPanel()
    {
        GRoot.inst.AddChild(TipComp);
    }

    //关闭面板
    public void ClosePanel(bool closeAll)
    {
        if (closeAll)
        {
            // Each panel is hidden and popped in turn, and touch is restored on every one so none
            // stays disabled the next time it opens.
            while (activePanelControllers.Count > 0)
            {
                CurrentPanelController.HidePanel();
                var panelController = activePanelControllers.Pop();
                panelController.SetTouchable(true);
            }
            activePanelControllers.Clear();
            // The parent check leaves a layer that is already detached alone.
            if (TipComp.parent == GRoot.inst)
            {
                GRoot.inst.RemoveChild(TipComp);
            }
        }
        else
        {
            // Example: with stack [A, B] and B on top, B is hidden and popped, then A gets touch
            // back; with only B open, the layer is detached instead.
            if (activePanelControllers.Count > 0)
            {
                CurrentPanelController.HidePanel();
                activePanelControllers.Pop();   
            }
            if (activePanelControllers.Count == 0)
            {
                activePanelControllers.Clear();
                if (TipComp.parent == GRoot.inst)
                {
                    GRoot.inst.RemoveChild(TipComp);
                }
            }
            else
            {
                CurrentPanelController.SetTouchable(true);
            }
        }
    }

    public void ShowSubPanel(bool isAdditive, PanelType type, params object[] datas)
    {
        // GetChildIndex returns -1 when TipComp is not a child of GRoot; reading TipComp here also
        // builds the layer on first use.
        if (GRoot.inst.GetChildIndex(TipComp) == -1)
        {
            ShowTipPanel();
        }
        // A non-additive show empties the stack with touch restored and hides every sub-panel, not
        // only the open ones.
        if (!isAdditive)
        {
            while (activePanelControllers.Count > 0)
            {
                activePanelControllers.Pop().SetTouchable(true);
            }
            HideAllSubPanels();
        }
        //当前的禁用触摸
        if (activePanelControllers.Count > 0)
        {
            activePanelControllers.Peek().SetTouchable(false);
        }

        //显示新的
        PanelController panelController = panelControllers.Find(x => x.PanType == type);
        activePanelControllers.Push(panelController);
        // Raises the panel among its siblings so the newest one draws on top.
        panelController.selfCom.parent.SetChildIndex(panelController.selfCom, panelController.selfCom.parent.numChildren - 1);

        CurrentPanelController.ShowPanel(datas);

        // Set replaces the previous handler; the lambda reads CurrentPanelController at click
        // time, so it closes whichever panel is on top then.
        maskGraph.onClick.Set(() =>
        {
            CurrentPanelController.CloseTipPanel(false);
        });
        // Mask touch follows a TaskState flag, read again on every show.
        maskGraph.touchable = !TaskState.Instance.untouchablePanelControllerMask;
    }

    private void HideAllSubPanels()
    {
        for (int i = 0; i < panelControllers.Count; i++)
        {
            panelControllers[i].HidePanel();
        }
    }

    /// <summary>
    /// Adds nothing to the base and serves the create-room panel.
    /// </summary>
    private class CreateRoomManager : PanelController   
    {
        public CreateRoomManager(GComponent selfCom, PanelType panelType) : base(selfCom, panelType)
        {
            
        }

    }
}


/// <summary>
/// Button callbacks for a tip panel: confirm must be implemented, cancel does nothing unless
/// overridden.
/// </summary>
public abstract class AbstractTiShiHandler
{
    public virtual void ClickCancelBtn()
    {
      
    }
    
    public abstract void ClickSysBtn();
    
}


// 娃娃机研究所已满提示
public class HatcheryFullTiShiHandler : AbstractTiShiHandler
{
    public override void ClickSysBtn()
    {
        TipUIManager.Instance.ClosePanel(true);
    }
}


/// <summary>
/// 重连提示：点击返回到登陆界面
/// </summary>
public class ReconnectTiShiHandler : AbstractTiShiHandler
{
    public override void ClickSysBtn()
    {
        // Disconnects first, restores the mask touch the reconnect notice turned off, stops all
        // sound, then loads scene index 0.
        NetworkManager.Instance.Disconnect();
        TipUIManager.Instance.maskGraph.touchable = true;
        SoundManager.Instance.PlaySfxEvent(SoundInfo.ALL_STOP);
        SceneManager.LoadScene(0);
    }
}


// 仓库砸蛋用
public class WareHouseTiShiHandler : AbstractTiShiHandler
{
    public override void ClickSysBtn()
    {
        // Resets the warehouse buttons and returns home before closing every tip panel.
        WareHouseUIManager.Instance.SetBtnStateNull();
        WareHouseUIManager.Instance.OnClickHomeBtn();
        TipUIManager.Instance.ClosePanel(true);
    }
}
