/*
 * Shows a panel offering to speed up one hatchery, with two cost labels filled in by ShowPanel.
 * Accepting sends a hatch-end request for the doll in that hatchery, then closes the panel.
 * ShowPanel must run before a click, because the click handler reads the hatchery ID it stores.
 */
using UnityEngine;
using FairyGUI;
using Dollmachine;

public class AcceleratePanelController : PanelController
{

    public GComponent accButtonByMoney;
    public GComponent accButtonByDoll;
    public GComponent closeButton;
    private GTextField accButtonByMoneyText;
    private GTextField accButtonByDollText;

    /// <summary>
    /// Set by ShowPanel and read by the click handler to find the hatchery data. It stays 0 until
    /// the panel is first shown.
    /// </summary>
    private int hatcheryID;

    public AcceleratePanelController(GComponent selfCom, PanelType panelType) : base(selfCom, panelType)
    {
        closeButton = selfCom.GetChild("n1").asCom;
        accButtonByMoney = selfCom.GetChild("n2").asCom;
        accButtonByDoll = selfCom.GetChild("n3").asCom;
        accButtonByMoneyText = selfCom.GetChild("n7").asTextField;
        accButtonByDollText = selfCom.GetChild("n5").asTextField;
        closeButton.onClick.Set(() => { CloseTipPanel(); });
        accButtonByMoney.onClick.Set(ClickAccButtonByMoney);
        accButtonByDoll.onClick.Set(ClickAccButtonByDoll);
    }


    /// <summary>
    /// Expects at least three boxed ints: datas[0] and datas[1] are the two button labels, and
    /// datas[2] is the hatchery ID. Any other type throws on the cast.
    /// </summary>
    public override void ShowPanel(params object[] datas)
    {
        accButtonByMoneyText.text = ((int)datas[0]).ToString();
        accButtonByDollText.text = ((int)datas[1]).ToString();
        hatcheryID = (int)datas[2];

        base.ShowPanel(datas);
    }
    /// <summary>
    /// 点击金币付费
    /// </summary>
    public void ClickAccButtonByMoney()
    {
        GuideMaskManager.Instance.HideFinger();
        // The request below reads the name and identifier of the doll currently placed in this
        // hatchery.
        HatcheryData mHatcheryData = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData(hatcheryID);

        MsgReqHatchEnd msg = new MsgReqHatchEnd();
        msg.Uid = PersistentMode.instance.Guid;
        msg.DollName = mHatcheryData.currentPlayerDoll.dollData.name;
        msg.DollID = mHatcheryData.currentPlayerDoll.identifier;
        HatchHouseUIManager.Instance.SetHatcheryID(HatchHouseUIManager.Instance.GetHatcheryCom(hatcheryID));
        HeadStruct head = new HeadStruct();
        head.cFlag = (int)MagicCode.MC_DOLL;
        head.cCate = (int)AppCode.CATE_0;
        head.dwID = 1009;
        NetworkManager.Instance.SendMessage<MsgReqHatchEnd>(head, msg);
        // Closes right after sending, without waiting for a reply.
        CloseTipPanel();
    }
    /// <summary>
    /// 点击龙币付费
    /// </summary>
    public void ClickAccButtonByDoll()
    {
        ClickAccButtonByMoney();
    }

    public override void CloseTipPanel(bool closeAll = false)
    {
        // Restores touch on the shared tip mask and the close button before the base class closes
        // the panel.
        TipUIManager.Instance.maskGraph.touchable = true;
        closeButton.touchable = true;
        base.CloseTipPanel(closeAll);
    }
}
