/*
 * Shows a hint panel whose controller page and text come from ShowPanel, with an optional
 * AbstractTiShiHandler that decides what the action buttons do. The recharge, add, confirm and
 * reconnect-confirm buttons all call the handler's ClickSysBtn when one is set, while close and
 * cancel only close the panel. CloseTipPanel drops the handler, so a showing without one leaves
 * the action buttons doing nothing.
 */
using FairyGUI;
using UnityEngine;
/// <summary>
/// 提示Panel Controller
/// </summary>
public class TiShiPanelController : PanelController
{
    private Controller controller;//c1
    private GComponent closeButton;
    private GComponent rechargeButton;
    private GComponent addButton;
    private GComponent cancelButton;
    private GComponent confirmButton;
    private GComponent reconnectConfirmButton; //重连专用的确认按钮
    private GTextField hintText;
    private AbstractTiShiHandler TiShiHandle;
    public TiShiPanelController(FairyGUI.GComponent selfCom, PanelType panelType) : base(selfCom, panelType)
    {
        controller = selfCom.GetController("c1");
        hintText = selfCom.GetChild("n2").asTextField;
        closeButton = selfCom.GetChild("n3").asCom;
        rechargeButton = selfCom.GetChild("n4").asCom;
        addButton = selfCom.GetChild("n5").asCom;
        cancelButton = selfCom.GetChild("n8").asCom;
        confirmButton = selfCom.GetChild("n9").asCom;
        reconnectConfirmButton = selfCom.GetChild("n10").asCom;

        closeButton.onClick.Set(()=> {
            CloseTipPanel();
        });
        rechargeButton.onClick.Set(ClickRechargeButton);
        addButton.onClick.Set(ClickAddButton);
        cancelButton.onClick.Set(ClickCancelButton);
        confirmButton.onClick.Set(ClickConfirmButton);
        reconnectConfirmButton.onClick.Set(ClickConfirmButton);
    }
    /// <summary>
    /// datas[0] is the hint type and datas[1] the text, and a third item replaces the handler;
    /// otherwise the handler stays as the last close left it, which is null. Hint type 0 is mapped
    /// to page 2, so passing 0 selects page 2 while 4 selects page 4.
    /// </summary>
    public override void ShowPanel(params object[] datas)
    {
        base.ShowPanel(datas);
        int hintType = (int)datas[0];
        string content = (string)datas[1];
        if (datas.Length > 2)
        {
            TiShiHandle = (AbstractTiShiHandler)(datas[2]);
        }
        if (hintType == 0)
        {
            hintType = 2;
        }
        controller.selectedIndex = hintType;        
        hintText.text = content;
    }
    /// <summary>
    /// /点击充值按钮
    /// </summary>
    private void ClickRechargeButton()
    {
        if (TiShiHandle != null)
        {
            TiShiHandle.ClickSysBtn();
        }
    }
    /// <summary>
    /// /点击增加按钮
    /// </summary>
    private void ClickAddButton()
    {
        if (TiShiHandle != null)
        {
            TiShiHandle.ClickSysBtn();
        }
    }
    /// <summary>
    /// /点击取消按钮
    /// </summary>
    private void ClickCancelButton()
    {
        CloseTipPanel();
    }

    /// <summary>
    /// /点击确定按钮
    /// </summary>
    private void ClickConfirmButton()
    {
        if (TiShiHandle != null)
        {
            TiShiHandle.ClickSysBtn();
        }
    }

    /// <summary>
    /// Clearing the handler first stops a later showing without a third item from calling into the
    /// previous handler.
    /// </summary>
    public override void CloseTipPanel(bool closeAll = false)
    {
        TiShiHandle = null;
        base.CloseTipPanel(closeAll);
    }
}
