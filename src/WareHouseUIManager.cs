/*
 * A lazy singleton that shows the warehouse list from a dictionary keyed by doll name, which
 * SetWarehouseDollDict supplies. The WareHouseCom getter builds the UI on first use and wires the
 * list renderer and the buttons. Clicking a row either opens the doll info panel at once or first
 * sends request 1025 and opens the panel when the 1026 handler runs. selectedDollName blocks
 * further clicks until SetBtnStateNull clears it. The home and back buttons remove the component
 * and hand control to HatchHouseUIManager.
 */
using System.Collections;
using System.Collections.Generic;
using Dollmachine;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 仓库界面：列出仓库里的娃娃（数量、是否新），点开某种娃娃的面板，去家园或返回孵化仓
/// </summary>
public class WareHouseUIManager
{
    private static WareHouseUIManager instance;

    private GComponent wareHouseCom;
    private GList dollList;
    /// <summary>
    /// Replaced wholesale by SetWarehouseDollDict, so this holds the caller's dictionary itself
    /// rather than a copy.
    /// </summary>
    private Dictionary<string, WarehouseDollData> warehouseDollDict = new Dictionary<string, WarehouseDollData>();
    /// <summary>
    /// A snapshot of the keys in dictionary order; row i shows dollNames[i].
    /// </summary>
    private List<string> dollNames = new List<string>();
    /// <summary>
    /// 当前打开面板的娃娃名字，没有为 null
    /// </summary>
    private string selectedDollName;

    private WareHouseUIManager()
    {
        // Registered once, when the singleton is first created.
        NetworkManager.Instance.RegisterMessageProcessor(1026, OnMsgResGetDollTypeListReceived);
    }

    public static WareHouseUIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WareHouseUIManager();
            }
            return instance;
        }
    }

    private GComponent WareHouseCom
    {
        get
        {
            if (wareHouseCom == null)
            {
                wareHouseCom = UIPackage.CreateObject("娃娃机", "仓库").asCom;
                UIUtility.AdjustScreenSize(wareHouseCom, true);
                dollList = wareHouseCom.GetChild("dollList").asList;
                dollList.itemRenderer = RenderDollItem;
                // Set replaces earlier handlers instead of stacking them.
                dollList.onClickItem.Set(OnClickDollItem);
                wareHouseCom.GetChild("backBtn").onClick.Set(OnClickBackBtn);
                wareHouseCom.GetChild("homeBtn").onClick.Set(OnClickHomeBtn);
            }
            return wareHouseCom;
        }
    }

    public void SetWarehouseDollDict(Dictionary<string, WarehouseDollData> warehouseDollDict)
    {
        this.warehouseDollDict = warehouseDollDict;
    }

    public void InitWarehouse()
    {
        GameManager.instance.CurrentGameScene = GameScene.WarehouseScene;
        GRoot.inst.AddChild(WareHouseCom);
        // Clears any selection left from an earlier visit, so the first click is accepted.
        SetBtnStateNull();
        RefershShowPanel();
        PersistentMode.instance.taskManager.EnterPanel(CurrentPanelState.WareHouse);
    }

    public void RefershShowPanel()
    {
        // Does nothing until InitWarehouse has built the component; that first open then renders
        // whatever dictionary was set before.
        if (wareHouseCom == null)
        {
            return;
        }
        dollNames = new List<string>(warehouseDollDict.Keys);
        // Setting numItems makes the list render rows through RenderDollItem; three keys give
        // three rows.
        dollList.numItems = dollNames.Count;
    }

    private void RenderDollItem(int index, GObject item)
    {
        // Looks up by the name at the same index, so dollNames and the dictionary must not drift
        // apart between refreshes.
        WarehouseDollData data = warehouseDollDict[dollNames[index]];
        GComponent com = item.asCom;
        com.GetChild("name").text = dollNames[index];
        com.GetChild("count").text = data.Count.ToString();
        com.GetChild("new").visible = data.IsNew;
    }

    private void OnClickDollItem(EventContext context)
    {
        if (selectedDollName != null)
        {
            return;
        }
        // The clicked row's child index is used as the index into dollNames.
        selectedDollName = dollNames[dollList.GetChildIndex((GObject)context.data)];
        SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN1);
        if (!warehouseDollDict[selectedDollName].NeedSyncData)
        {
            // An already-synced doll opens the panel at once, and selectedDollName stays set.
            TipUIManager.Instance.ShowSubPanel(true, PanelType.WareHouseDollInfo, warehouseDollDict[selectedDollName].PlayerDolls);
            return;
        }
        // 登录时的仓库列表没有娃娃ID，第一次打开先向服务器要这种娃娃每只的ID和是否为新
        MessageWaitingUIManager.Instance.ShowPanel(true);
        MsgReqGetDollTypeListAtWarehouse msg = new MsgReqGetDollTypeListAtWarehouse();
        msg.Uid = PersistentMode.instance.Guid;
        msg.DollName = selectedDollName;
        // Header with cFlag 47, category CATE_0 and id 1025. The handler registered for 1026
        // closes the waiting panel shown above.
        NetworkManager.Instance.SendMessage(new HeadStruct { cFlag = (int)MagicCode.MC_DOLL, cCate = (int)AppCode.CATE_0, dwID = 1025 }, msg);
    }

    private void OnMsgResGetDollTypeListReceived(int id, byte[] sequence, int offset)
    {
        MsgResGetDollTypeListAtWarehouse message = NetworkManager.Instance.ParseMessage<MsgResGetDollTypeListAtWarehouse>(sequence);
        // The waiting panel closes on any reply, whether it succeeded or failed.
        MessageWaitingUIManager.Instance.ClosePanel();
        if (message.Errcode != 0)
        {
            // A non-zero error code clears the selection so another row can be clicked, and no
            // panel opens.
            SetBtnStateNull();
            return;
        }
        // Relies on selectedDollName still naming the doll whose request was sent.
        WarehouseDollData data = warehouseDollDict[selectedDollName];
        data.ParsePlayerDollsStr(message.TypeList);
        // Once marked as synced, later clicks on this doll skip the request.
        data.NeedSyncData = false;
        TipUIManager.Instance.ShowSubPanel(true, PanelType.WareHouseDollInfo, data.PlayerDolls);
    }

    /// <summary>
    /// 面板里的数量变化时同步列表上的数量
    /// </summary>
    public void RefreshDollCount(int count)
    {
        // Updates the row text in place without a re-render. A name not in the list, or null,
        // gives -1 and nothing changes.
        int index = dollNames.IndexOf(selectedDollName);
        if (index >= 0)
        {
            dollList.GetChildAt(index).asCom.GetChild("count").text = count.ToString();
        }
    }

    /// <summary>
    /// 打开的娃娃都看过了，去掉新标记
    /// </summary>
    public void SetIsNew()
    {
        if (selectedDollName != null && warehouseDollDict.ContainsKey(selectedDollName))
        {
            warehouseDollDict[selectedDollName].IsNew = false;
            // Re-rendering all rows hides the new mark.
            RefershShowPanel();
        }
    }

    public void SetBtnStateNull()
    {
        selectedDollName = null;
    }

    /// <summary>
    /// 放入家园后星星特效播放完再刷新列表
    /// </summary>
    public IEnumerator ShowGetStarEffect(GObject dollListGObj)
    {
        // Waits a fixed one second before rebuilding the rows.
        yield return new WaitForSeconds(1f);
        RefershShowPanel();
    }

    /// <summary>
    /// 家园已满的提示框也从这里去家园，所以不检查提示框
    /// </summary>
    public void OnClickHomeBtn()
    {
        GameManager.instance.CurrentGameScene = GameScene.HomelandScene;
        SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN3);
        // selectedDollName is not cleared here; InitWarehouse clears it on the next visit.
        ClosePanel();
        HatchHouseUIManager.Instance.EnterHome("wareHouse");
    }

    private void OnClickBackBtn()
    {
        // Ignored while a tip panel is open or a server reply is pending, so the screen does not
        // close under them.
        if (TipUIManager.Instance.HasActivePanel || MessageWaitingUIManager.Instance.IsWaiting)
        {
            return;
        }
        SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN3);
        ClosePanel();
        HatchHouseUIManager.Instance.ShowPanel();
    }

    private void ClosePanel()
    {
        // Removes the component only if it is a child of GRoot, and keeps it for reuse by the next
        // InitWarehouse.
        if (wareHouseCom != null && wareHouseCom.parent == GRoot.inst)
        {
            GRoot.inst.RemoveChild(wareHouseCom);
        }
    }
}
