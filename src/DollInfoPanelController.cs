/*
 * Shows one doll's details in a FairyGUI panel, renders its 3D model inside a ball component and
 * drives hatching. ShowPanel fills in the texts and the model. In countdown mode it also starts a
 * one-second timer that asks the server to end hatching once the time runs out. HatchDoll sends a
 * hatch request when a free hatchery exists, and the reply handler registered in the constructor
 * moves the doll into that hatchery and plays the egg and mask animation, whose end closes the
 * panel. Every close goes through InvokeOnPlayEnd, which hands an animating doll to the hatch
 * house and stops the timer.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using Dollmachine;
using DG.Tweening;
/// <summary>
/// 娃娃信息Panel控制
/// </summary>
public class DollInfoPanelController : PanelController
{
    public static readonly float DIAMETER_OF_DOLL_INFO_BALL = 251;


    /// <summary>
    /// Shared by all instances: the constructor creates a HatcheryFullTiShiHandler only when none
    /// is set, and HatchWhenAllHatheryOccupied passes it to the TiShi panel.
    /// </summary>
    public static AbstractTiShiHandler tiShiHandler;
    public GComponent hatchButton;

    private Controller controller;
    private GTextField nameText;
    private GTextField descriptionText;
    private GTextField timeText, leftTimeText;
    private GComponent closeButton, accButton;
    private GComponent dollBallCom;
    private GMovieClip eggDisappearAnim;
    private GoWrapper currentWrapper;
    private GameObject currentDoll;
    private HatchHouseUIManager hatchHouseUIManager;
    private int hatcheryIndex;
    private PlayerDollData playerDoll;
    private int hatcheryID;
    /// <summary>
    /// True from a successful hatch reply until InvokeOnPlayEnd runs, and only while it is true
    /// does a close hand the doll to the hatch house.
    /// </summary>
    private bool isPlayingHatchAnim;
    /// <summary>
    /// Set by HatchDoll and read by the reply handler for its id, so the reply handler depends on
    /// HatchDoll having run first.
    /// </summary>
    private HatcheryData availableHatchery;
    /// <summary>
    /// Kept so ShowPanel can kill a mask tween still running from an earlier hatch before it resets
    /// the mask scale.
    /// </summary>
    private DG.Tweening.Tweener maskTweenr;

    public delegate void PlayEnd(GameObject currentDoll, int hatcheryIndex, PlayerDollData dollData, GoWrapper currentWrapper);

    public DollInfoPanelController(FairyGUI.GComponent selfCom, PanelType panelType) : base(selfCom, panelType)
    {
        controller = selfCom.GetControllerAt(0);
        nameText = selfCom.GetChild("name").asTextField;
        descriptionText = selfCom.GetChild("description").asTextField;
        timeText = selfCom.GetChild("time").asTextField;
        leftTimeText = selfCom.GetChild("n14").asTextField;
        hatchButton = selfCom.GetChild("hatchButton").asCom;
        closeButton = selfCom.GetChild("close").asCom;
        accButton = selfCom.GetChild("accelerateButton").asCom;
        if (tiShiHandler == null)
        {
            tiShiHandler = new HatcheryFullTiShiHandler();
        }
        // Routes server messages with ID 1008 to the hatch reply handler, and the finalizer
        // removes that registration.
        NetworkManager.Instance.RegisterMessageProcessor(1008, OnMsgResHatchDollReceived);
    }
    ~DollInfoPanelController()
    {
        NetworkManager.Instance.UnregisterMessageProcessor(1008, OnMsgResHatchDollReceived);
    }

    /// <summary>
    /// datas[0] is the owning HatchHouseUIManager, datas[1] is either a PlayerDollData or an int
    /// hatchery ID whose current doll is read, and datas[2] selects the controller page.
    /// </summary>
    public override void ShowPanel(object[] datas)
    {
        base.ShowPanel();
        hatchHouseUIManager = (HatchHouseUIManager)datas[0];
        if (!(datas[1] is PlayerDollData))
        {
            hatcheryID = (int)datas[1];
            playerDoll = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData(hatcheryID).currentPlayerDoll;
        }
        else
        {
            playerDoll = (PlayerDollData)datas[1];
        }

        controller.SetSelectedIndex((int)datas[2]);
        closeButton.onClick.Set(delegate ()
        {
            CloseTipPanel();
        });
        closeButton.touchable = !TaskState.Instance.untouchablePanelControllerMask;
        hatchButton.touchable = true;
        hatchButton.onClick.Set(HatchDoll);
        accButton.onClick.Set(ClickAccButton);

        nameText.text = playerDoll.dollData.name;
        descriptionText.text = playerDoll.dollData.description;       
        CustomTime time = UIUtility.GetTime(playerDoll.dollData.totalHatchTimeInSecond);
        // Each part is zero-padded: if GetTime yields 5 h, 3 min and 9 s, the text reads 05:03:09.
        timeText.text = time.hour.ToString("00") + ":" + time.minute.ToString("00") + ":" + time.second.ToString("00");
        dollBallCom = selfCom.GetChild("dollBall").asCom;
        dollBallCom.GetChild("n0").visible = true;
        GGraph dollMask = dollBallCom.GetChild("mask").asGraph;
        if (maskTweenr != null)
        {
            maskTweenr.Kill();
        }
        dollMask.scaleY = 1;

        // A new model is created each time the panel is shown, loaded from Resources by the doll's
        // asset name, and given a DollManager so that HatchDoll can read its data back later.
        GameObject doll = Object.Instantiate(Resources.Load("Prefabs/Role/Charactar/" + playerDoll.dollData.assetName)) as GameObject;
        doll.AddComponent<DollManager>().InitPlayerDoll(playerDoll);
        SkinnedMeshRenderer[] skinnedRenderers = DollUtility.FindSkinnedMeshRenderers(doll);
        GGraph holder = dollBallCom.GetChild("holder").asGraph;
        GoWrapper wrapper;
        // ShowDollInUI returns the index of the renderer used for centring and outputs the wrapper
        // that holds the model.
        SkinnedMeshRenderer srcMesh = skinnedRenderers[DollUtility.ShowDollInUI(doll, DIAMETER_OF_DOLL_INFO_BALL, holder, playerDoll.dollData, out wrapper, 1000)];
        // Shifts the model by its pivot-to-mesh-centre offset so that the mesh centre lands on the
        // old pivot: a pivot at (0,0,0) with a centre at (0,1,0) gives a shift of (0,-1,0).
        Vector3 deltaPosition = doll.transform.position - srcMesh.bounds.center;
        doll.transform.position += deltaPosition;
        currentWrapper = wrapper;
        selfCom.GetController("c2").selectedIndex = playerDoll.dollData.rarity;

        eggDisappearAnim = selfCom.GetChild("anim").asMovieClip;
        eggDisappearAnim.frame = 0;
        eggDisappearAnim.visible = false;
        eggDisappearAnim.playing = false;

        // The countdown runs only when the stored hatchery still holds a doll and page 1 is
        // selected. ShowLeftTime runs once at once so the text is filled before the first tick,
        // and the repeat count of int.MaxValue keeps it going until the timer is removed.
        if (PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData(hatcheryID).currentPlayerDoll != null 
            && controller.selectedIndex == 1)
        {
            ShowLeftTime(null);
            Timers.inst.Add(1f, int.MaxValue, ShowLeftTime);
        }
    }

    private void ClickAccButton()
    {
        // Stops the countdown before opening the Accelerate panel, which gets the hatchery ID as
        // its third item.
        Timers.inst.Remove(ShowLeftTime);
        TipUIManager.Instance.ShowSubPanel(false, PanelType.Accelerate, new object[] { 0, 0, hatcheryID});
    }

    /// <summary>
    /// Timer callback: it refreshes the remaining-time text, and once LeftTime is zero or less it
    /// shows the waiting panel and sends an end-hatch request with message ID 1009 carrying the
    /// doll's name and identifier.
    /// </summary>
    private void ShowLeftTime(object param)
    {
        HatcheryData hatcheryData = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData(hatcheryID);
        if (hatcheryData.currentPlayerDoll == null)
        {
            return;
        }
        CustomTime time = UIUtility.GetTime(hatcheryData.LeftTime);
        UIUtility.ShowTime(leftTimeText, time);
        if (hatcheryData.LeftTime <= 0)
        {
            MessageWaitingUIManager.Instance.ShowPanel(true);
            MsgReqHatchEnd req = new MsgReqHatchEnd();
            req.Uid = PersistentMode.instance.Guid;
            req.DollName = hatcheryData.currentPlayerDoll.dollData.name;
            req.DollID = hatcheryData.currentPlayerDoll.identifier;
            HatchHouseUIManager.Instance.SetHatcheryID(HatchHouseUIManager.Instance.GetHatcheryCom(hatcheryID));
            NetworkManager.Instance.SendMessage( new HeadStruct() { cFlag=(int)MagicCode.MC_DOLL,cCate=(int)AppCode.CATE_0, dwID=1009 },req);
        }
    }

    public override void CloseTipPanel( bool closeAll = false)
    {
        InvokeOnPlayEnd();
        base.CloseTipPanel(closeAll);
    }

    /// <summary>
    /// Calls ShowHatchedDoll with the model, the target hatchery id, the doll data and the wrapper
    /// only while a hatch animation is active. It then clears the flag so that a repeated close
    /// cannot hand the doll over twice, and removes the countdown timer.
    /// </summary>
    private void InvokeOnPlayEnd()
    {
        if (isPlayingHatchAnim && availableHatchery != null)
        {
            HatchHouseUIManager.Instance.ShowHatchedDoll(currentDoll, availableHatchery.id, playerDoll, currentWrapper);            
        }
        isPlayingHatchAnim = false;
        Timers.inst.Remove(ShowLeftTime);
    }

    /// <summary>
    /// Reads the doll back from the model under the ball holder: the holder's first child is kept
    /// as currentDoll for the animation, and its DollManager supplies the name and hatch time for
    /// the request. When no hatchery is free, no request is sent and the full-hatchery tip is
    /// shown.
    /// </summary>
    public void HatchDoll(EventContext context)
    {
        SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN1);
        GObject holder = dollBallCom.GetChild("holder");        
        currentDoll = holder.displayObject.gameObject.transform.GetChild(0).gameObject;
        DollManager doll = holder.displayObject.gameObject.GetComponentInChildren<DollManager>();
        availableHatchery = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetAvailableHatchery();
        if (availableHatchery != null)
        {
            MessageWaitingUIManager.Instance.ShowPanel(true);
            MsgReqHatchDoll req = new MsgReqHatchDoll();
            req.Uid = PersistentMode.instance.Guid;
            req.Name = doll.PlayerDoll.dollData.name;
            req.Time = doll.PlayerDoll.dollData.totalHatchTimeInSecond;
            NetworkManager.Instance.SendMessage(new HeadStruct() { cFlag = (int)MagicCode.MC_DOLL, cCate = (int)AppCode.CATE_0, dwID = 1007 }, req);
        }
        else
        {
            HatchWhenAllHatheryOccupied();
        }
    }

    /// <summary>
    /// Error code 0 is success: a new doll, built from the server's ID and a copy of the named doll
    /// data, is added to availableHatchery, the list scrolls to it, and the egg animation plays
    /// while the mask shrinks. Code 2 shows the warehouse-full tip, and any other code is handled
    /// as all hatcheries occupied. The waiting panel closes on every branch.
    /// </summary>
    private void OnMsgResHatchDollReceived(int id, byte[] sequence, int offset)
    {
        MsgResHatchDoll res = NetworkManager.Instance.ParseMessage<MsgResHatchDoll>(sequence);
        if (res.Errcode == 0)
        {
            PersistentMode.instance.taskManager.DispatchEvent(TaskEventType.LobbyEvent, new object[] { "hatchDoll" });
            //add new playerDoll
            PlayerDollData newPlayerDoll = new PlayerDollData(res.DollID);
            newPlayerDoll.dollData = PersistentMode.instance.AllDollsData.GetDollDataByName(res.DollName).CopySelf();
            PersistentMode.instance.PlayerData.AddPlayerDollFromUnhatchedToHatchery(availableHatchery.id, newPlayerDoll);

            isPlayingHatchAnim = true;
            // Blocks a second hatch request while the animation plays.
            hatchButton.touchable = false;
            hatchHouseUIManager.HatcheryList.ScrollToView(availableHatchery.id, true, true);
            GGraph dollMask = dollBallCom.GetChild("mask").asGraph;
            dollMask.scaleY = 1;
            DollUtility.SetDollStencil(currentWrapper, currentDoll);
            dollBallCom.GetChild("n0").visible = false;
            eggDisappearAnim.visible = true;
            // Plays once from frame 0 through the last frame, and its end callback closes the
            // panel, which hands the doll over.
            eggDisappearAnim.SetPlaySettings(0, -1, 1, -1);
            eggDisappearAnim.playing = true;

            SoundManager.Instance.PlaySfxEvent(SoundInfo.FUHUA_DOWN);

            eggDisappearAnim.onPlayEnd.Set(delegate ()
            {                
                dollMask.scaleY = 1;
                CloseTipPanel();
            });
            maskTweenr = dollMask.TweenScaleY(0, 2.92f);
        }
        else if (res.Errcode == 2)
        {
            TipUIManager.Instance.ShowSubPanel(false, PanelType.TiShi, new object[] { 4, TiShiInfo.WAREHOUSE_FULL , new HatcheryFullTiShiHandler() });
        }
        else
        {
            HatchWhenAllHatheryOccupied();     
        }
        MessageWaitingUIManager.Instance.ClosePanel();
    }

    /// <summary>
    /// Closes this panel first, then opens the TiShi panel with hint type 0, which
    /// TiShiPanelController shows as page 2.
    /// </summary>
    private void HatchWhenAllHatheryOccupied()
    {
        CloseTipPanel();
        TipUIManager.Instance.ShowSubPanel(false, PanelType.TiShi, new object[] { 0, TiShiInfo.HATCHERY_FULL,tiShiHandler });
    }
}
