/*
 * Shows the player's warehouse dolls as a scrolling list, sorted, with a 3D preview of the first
 * doll. A tap on a row expands or collapses it, and tweens push the rows below it down or pull
 * them back up. Putting a doll into the homeland sends a request and waits. On a success reply the
 * row plays its effects, fades out and collapses, and the list is rendered again from the
 * shortened list. The flags isCanOnclick, isOpenComplete and isCanClose block input while
 * animations or the request are in flight. lastSelectDollIndex and the tweener lists carry the
 * expanded-row state from one animation to the next.
 */
using UnityEngine;
using FairyGUI;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class WareHousePanelController : PanelController
{

    /// <summary>
    /// Its c1 controller is set to the first doll's rarity when the panel is shown.
    /// </summary>
    private GComponent starCom;
    /// <summary>
    /// Scratch list filled with the four skill buttons of the row being rendered, then cleared at
    /// the end of rendering that row.
    /// </summary>
    private List<GButton> longPressBtnList = new List<GButton>();
    /// <summary>
    /// -1 means no row is expanded; OnClickItemBtn uses it to choose between Open, Close and
    /// OpenAndClose.
    /// </summary>
    private int lastSelectDollIndex = -1;
    /// <summary>
    /// Seconds a skill button must be held before its skill info panel opens.
    /// </summary>
    private float longPressTime = 1.5f;
    /// <summary>
    /// Duration, in seconds, of the tweens that move the rows below an expanding or collapsing row.
    /// </summary>
    private float openOrCloseTime = 0.42f;
    /// <summary>
    /// Pixels those rows shift when one row expands or collapses.
    /// </summary>
    private float openOrCloseMoveY = 120;
    /// <summary>
    /// Together with itemIntervalY this sets the collapse time after a removal: 277 / 285.7143 / 4
    /// ≈ 0.24 s.
    /// </summary>
    private float moveSpeed = 285.7143f;
    private float itemIntervalY = 277;
    /// <summary>
    /// Length of the row's t0 transition; Close waits 0.79 - 0.42 = 0.37 s before moving rows so
    /// that both finish together.
    /// </summary>
    private float transitionTime = 0.79f;
    /// <summary>
    /// Per-row vertical offsets summed by OpenAndClose; one entry is appended per rendered row, and
    /// ResetData clears the list.
    /// </summary>
    private List<float> moveYList = new List<float>();
    /// <summary>
    /// In-flight row tweens are kept so the next animation can kill them before it moves the same
    /// rows.
    /// </summary>
    private List<Tweener> openTweenerList = new List<Tweener>();
    private List<Tweener> closeTweenerList = new List<Tweener>();
    public GButton closeBtn;//关闭按钮

    public GList dollListpanel;//娃娃列表

    private GTextField titleText;

    private GGraph npcGraph;
    private GTextField dollCountText;

    private GGraph holder;

    private GObject lastSelectDollObj;//上一次打开的娃娃item
    private float lastSelectY;

    private GButton houseBtn;

    /// <summary>
    /// Filled by DollUtility.ShowDollInUI; WaitStarEffect fades the materials under its wrapTarget.
    /// </summary>
    private GoWrapper gw;
    private List<PlayerDollData> dollList;
    /// <summary>
    /// Fade of the row being removed; it is killed on close so its completion does not run on
    /// disposed rows.
    /// </summary>
    private Tweener fadeTweener;

    private bool isCanOnclick = true;
    private bool isLongPress = false;
    private bool isCanClose = true;
    private bool isOpenComplete = false;
    public bool isGuide = false;
    bool itemIsNoTouch = false;

    /// <summary>
    /// Handle of WaitStarEffect, stopped in CloseTipPanel.
    /// </summary>
    Coroutine curCoroutine;
    /// <summary>
    /// Mask alpha captured once here; ShowPanel restores it because WaitStarEffect fades the mask
    /// to 0.
    /// </summary>
    float originAlpha;

    /// <summary>
    /// These dollList* fields hold the row being put between the request and the asynchronous reply
    /// in PutHomeCallBack.
    /// </summary>
    private GObject dollListGObj;
    private GMovieClip dollListGMoveClip;
    private int dollListIndex;
    private PlayerDollData dollListPdd;
    private string dollListName;

    public WareHousePanelController(GComponent selfCom, PanelType panelType) : base(selfCom, panelType)
    {
        // Children are looked up by their names in the UI package.
        holder = selfCom.GetChild("n18").asGraph;

        closeBtn = selfCom.GetChild("n6").asButton;

        starCom = selfCom.GetChild("rarity").asCom;

        dollListpanel = selfCom.GetChild("n8").asList;

        titleText = selfCom.GetChild("n4").asTextField;

        npcGraph = selfCom.GetChild("n7").asGraph;

        dollCountText = selfCom.GetChild("n16").asTextField;
        originAlpha = TipUIManager.Instance.maskGraph.alpha;
    }

    /// <summary>
    /// Resets per-show state; isCanClose is not reset here and is only changed by the put flow.
    /// </summary>
    void InitData()
    {
        lastSelectDollIndex = -1;
        lastSelectY = 0;
        isCanOnclick = true;
        isLongPress = false;
        isOpenComplete = false;
        isGuide = false;
        itemIsNoTouch = false;
    }

    public override void ShowPanel(params object[] datas)
    {
        InitData();

        closeBtn.onClick.Set(() =>
       {
           CloseTipPanel();
       });

        // datas[0] must be a List<PlayerDollData>, and dollList[0] below requires it to be
        // non-empty.
        dollList = (List<PlayerDollData>)datas[0];
        //降序排列 
        dollList = dollList.OrderByDescending(o => o.dollData.charmValue).ToList();
        dollList = dollList.OrderByDescending(o => o.dollData.isNew).ToList();

        dollCountText.text = dollList.Count.ToString();
        PlayerDollData pdd = dollList[0];

        starCom.GetController("c1").selectedIndex = pdd.dollData.rarity;

        selfCom.GetChild("n4").asTextField.text = pdd.dollData.name;

        // The preview doll is the first sorted entry, found among the preloaded prefabs by asset
        // name.
        GameObject dollPrefab = PersistentMode.instance.PreloadDollsPrefab.Find(x => pdd.dollData.assetName == x.name);

        GameObject doll = GameObject.Instantiate(dollPrefab);
        DollManager dm = doll.AddComponent<DollManager>();
        dm.InitPlayerDoll(pdd);
        DollUtility.ShowDollInUI(doll, 300, npcGraph, pdd.dollData, out gw, 900f);

        // Rows left from an earlier show are disposed back to front, so indices still to visit do
        // not shift.
        for (int i = dollListpanel.numItems - 1; i >= 0; i--)
        {
            dollListpanel.GetChildAt(i).Dispose();
        }

        // Scroll resets to the top without animation.
        dollListpanel.scrollPane.SetPosY(0f, false);
        dollListpanel.itemRenderer = rendererListItem;

        // Setting numItems calls rendererListItem once for each index.
        dollListpanel.numItems = dollList.Count;

        // Panel and mask alpha are restored because emptying the list on a previous show faded
        // both to 0.
        this.selfCom.alpha = 1;
        TipUIManager.Instance.maskGraph.alpha = originAlpha;
        base.ShowPanel(datas);
    }

    private void rendererListItem(int index, GObject item)
    {
        // Keeps moveYList indexed in step with the list's rows.
        moveYList.Add(0);
        item.name += index;
        GComponent gcom = item.asCom;
        PlayerDollData pdd = dollList[index];

        // Row label: index 0 gives "01".
        gcom.GetChild("n8").asTextField.text = "0" + (index + 1).ToString();
        gcom.GetChild("lv").asTextField.text = pdd.dollData.level.ToString();

        gcom.GetChild("GrowUp").asTextField.text = pdd.dollData.growthValue.ToString();
        gcom.GetChild("charm").asTextField.text = pdd.dollData.charmValue.ToString();

        GButton put_recover_btn = gcom.GetChild("n21").asButton;
        // Tapping the row's main button toggles its expansion.
        put_recover_btn.onClick.Set(() =>
        {
            OnClickItemBtn(item, index);
        });
        put_recover_btn.onTouchBegin.Set(() =>
        {
            isLongPress = false;
        });

        // n5 puts this doll into the homeland.
        gcom.GetChild("n5").asButton.onClick.Set(() =>
            {
                OnClickPutOrRecovery(index, true);
            }
            );

        GButton recoverBtn = gcom.GetChild("n6").asButton;
        recoverBtn.visible = false;

        // n6 starts hidden, but its "time" text is still filled with the recycle value.
        gcom.GetChild("n6").asCom.GetChild("time").text = pdd.dollData.recycleValue.ToString();
        gcom.GetChild("isNew").visible = pdd.dollData.isNew;
        gcom.GetChild("n40").asMovieClip.visible = false;
        gcom.GetChild("n42").asMovieClip.visible = false;
        if (index == 2)
        {
            Debug.Log(gcom.GetController("c1").selectedIndex);
        }

        GButton btn1 = gcom.GetChild("n36").asButton;
        GButton btn2 = gcom.GetChild("n37").asButton;
        GButton btn3 = gcom.GetChild("n38").asButton;
        GButton btn4 = gcom.GetChild("n39").asButton;

        longPressBtnList.Add(btn1);
        longPressBtnList.Add(btn2);
        longPressBtnList.Add(btn3);
        longPressBtnList.Add(btn4);

        // Each of the four skill buttons toggles the row exactly as n21 does.
        for (int q = 0; q < longPressBtnList.Count; q++)
        {
            longPressBtnList[q].onClick.Set(() =>
            {
                OnClickItemBtn(item, index);
            });
            // Each touch here or on the row's button clears the long-press flag, so a tap that
            // follows an earlier long press still gets through OnClickItemBtn.
            longPressBtnList[q].onTouchBegin.Set(() =>
            {
                isLongPress = false;
            });
        }

        // Skill p is bound to button p; only buttons that have a skill get an icon and a
        // long-press gesture.
        if (pdd.dollData.dollSkillList != null && pdd.dollData.dollSkillList.Count > 0)
        {
            for (int p = 0; p < pdd.dollData.dollSkillList.Count; p++)
            {
                DollSkillData dollSkillData = pdd.dollData.dollSkillList[p];
                GButton skill = longPressBtnList[p];
                GLoader skill_Loader = skill.GetChild("n4").asLoader;
                skill_Loader.url = dollSkillData.iconPath;

                // once=true fires the action a single time per hold. onBegin sets isLongPress, so
                // the click on release is ignored by OnClickItemBtn.
                LongPressGesture longPress = new LongPressGesture(skill);
                longPress.once = true;
                longPress.trigger = longPressTime;

                longPress.onBegin.Set(() =>
                {
                    isLongPress = true;
                });

                longPress.onAction.Set(() =>
                {
                    ShowSkillInfo(skill, dollSkillData);
                });

            }
        }
        // Cleared so the next row fills the list with its own four buttons.
        longPressBtnList.Clear();

    }

    void ShowSkillInfo(GButton btn, DollSkillData dollSkillData)
    {
        TipUIManager.Instance.ShowSubPanel(true, PanelType.DollSkillInfo, dollSkillData);
    }

    /// <summary>
    /// Acts only once a row has finished opening. With isPut false it only picks the recycle clip
    /// and plays a sound.
    /// </summary>
    private void OnClickPutOrRecovery(int index, bool isPut)
    {
        if (!isOpenComplete)
        {
            return;
        }

        // The homeland is full when its doll count reaches the "森林" home's dollMaxCount. In that
        // case a TiShi prompt is shown and nothing is sent.
        int allDollCount = PersistentMode.instance.PlayerData.homelandInventoryData.GetHomeDollDict.Count;
        if (isPut && (allDollCount >= PersistentMode.instance.PlayerData.GetHomeDataDict["森林"].dollMaxCount))
        {
            List<object> datas = new List<object>();
            datas.Add(2);
            datas.Add("家园已经满啦！需要前往家园收起一些吗？");
            datas.Add(new WareHouseTiShiHandler());
            TipUIManager.Instance.ShowSubPanel(true, PanelType.TiShi, datas.ToArray());
            return;
        }
        // Closing and clicking stay blocked until the server answers; a failure reply sets them back.
        isCanClose = false;
        isOpenComplete = false;
        isCanOnclick = false;

        // Row state is stored in fields because PutHomeCallBack runs later and receives only the
        // reply.
        dollListPdd = dollList[index];
        dollListGObj = dollListpanel.GetChildAt(index);
        dollListIndex = index;
        int dollId = dollListPdd.identifier;
        dollListName = dollListPdd.dollData.name;

        if (isPut)
        {
            //由仓库进入家园，发送消息
            NetworkManager.Instance.RegisterMessageProcessor(1014, PutHomeCallBack);
            // The waiting overlay stays up until PutHomeCallBack closes it, on either outcome.
            MessageWaitingUIManager.Instance.ShowPanel(true);
            HeadStruct head = new HeadStruct
            {
                cFlag = (int)MagicCode.MC_DOLL,
                cCate = (int)AppCode.CATE_0,
                dwID = 1013,
            };
            Dollmachine.MsgReqLayToHomeland msg = new Dollmachine.MsgReqLayToHomeland();
            msg.Uid = PersistentMode.instance.Guid;
            msg.DollName = dollListName;
            msg.DollID = dollId;

            Debug.LogFormat("发送加入家园的娃娃数据给服务器 加入的娃娃名称为：{0}，ID为：{1}", dollListName, dollId);

            NetworkManager.Instance.SendMessage(head, msg);
        }
        else
        {
            dollListGMoveClip = dollListGObj.asCom.GetChild("n42").asMovieClip;
            SoundManager.Instance.PlaySfxEvent(SoundInfo.RECOVERY);
        }
    }

    /// <summary>
    /// Handles the reply to the put request. On success it moves the doll to homeland data, plays
    /// the row's effects and starts the fade that later collapses the row. On failure it re-enables
    /// input.
    /// </summary>
    void PutHomeCallBack(int id, byte[] sequence, int offset)
    {
        // Unregistered first so the handler runs once per request.
        NetworkManager.Instance.UnregisterMessageProcessor(1014, PutHomeCallBack);
        Dollmachine.MsgResLayToHomeland msg = NetworkManager.Instance.ParseMessage<Dollmachine.MsgResLayToHomeland>(sequence);
        int errorCode = msg.Errcode;
        if (errorCode == 0)
        {
            // The doll is found again by the name and ID echoed in the reply, then moved from
            // warehouse data to homeland data.
            PlayerDollData tempPdd = PersistentMode.instance.PlayerData.warehouseInventoryData.GetPlayerDollBy(msg.DollName, msg.DollID);

            PersistentMode.instance.PlayerData.AddPlayerDollFromWarehouseToHomeland(tempPdd);

            // Only the local list shrinks here. The row object stays until ResetData disposes it,
            // so panel indices still include it.
            dollList.RemoveAt(dollListIndex);
            Debug.Log("put home success");
            if (isGuide)
            {
                GuideMaskManager.Instance.HideFinger();
            }
            string put_home = "将仓库中的娃娃放入家园 ";

            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add("玩家ID ", PersistentMode.instance.Guid);
            map.Add("娃娃名称 ", dollListName);

            TalkingDataGA.OnEvent(put_home, map);

            // After 1.2 s this checks whether the list is now empty and, if so, fades out and
            // closes.
            curCoroutine = PersistentMode.instance.StartCoroutine(WaitStarEffect(dollListGObj));

            PersistentMode.instance.StartCoroutine(WareHouseUIManager.Instance.ShowGetStarEffect(dollListGObj));

            // Closing is allowed again now, but clicking stays blocked until ResetData.
            isCanClose = true;
            dollListGMoveClip = dollListGObj.asCom.GetChild("n40").asMovieClip;
            SoundManager.Instance.PlaySfxEvent(SoundInfo.PUT_IN_HOME);
            dollListGMoveClip.playing = false;
            dollListGMoveClip.visible = true;
            SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN1);
            // Plays from frame 0 to the last frame once; onPlayEnd then hides the clip.
            dollListGMoveClip.SetPlaySettings(0, -1, 1, -1);
            dollListGMoveClip.playing = true;
            dollListGMoveClip.onPlayEnd.Set(() =>
            {
                dollListGMoveClip.visible = false;
            });
            // n43 fades to 0 over 2 s, and the row is then collapsed. The completion reads
            // dollListIndex at that time, not when the fade began.
            fadeTweener = dollListGObj.asCom.GetChild("n43").TweenFade(0, 2).OnComplete(() =>
            {
                WaitFadeComplete(dollListIndex, dollListpanel.GetChildAt(dollListIndex), dollListPdd);
            });

        }
        else
        {
            Debug.Log("put home failure");
            isCanClose = true;
            isCanOnclick = true;
            isOpenComplete = true;
        }
        MessageWaitingUIManager.Instance.ClosePanel();
    }

    /// <summary>
    /// Example with the last doll put: at 1.2 s the panel, mask and preview fade over 0.3 s, and at
    /// 2.2 s the panel closes. If dolls remain, it only waits.
    /// </summary>
    public IEnumerator WaitStarEffect(GObject gObj)
    {
        yield return new WaitForSeconds(1.2f);
        if (dollList.Count == 0)
        {
            WareHouseUIManager.Instance.RefershShowPanel();
            TipUIManager.Instance.maskGraph.TweenFade(0, 0.3f);
            SkinnedMeshRenderer[] skinnedRenderers = gw.wrapTarget.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < skinnedRenderers.Length; i++)
            {
                // materials returns this renderer's own material instances, so only the preview
                // doll fades.
                Material[] materials = skinnedRenderers[i].materials;
                for (int j = 0; j < materials.Length; j++)
                {
                    materials[j].DOFade(0, 0.3f);
                }
            }

            this.selfCom.TweenFade(0, 0.3f);
        }
        yield return new WaitForSeconds(1f);
        if (dollList.Count == 0)
        {
            CloseTipPanel();
        }
    }
    /// <summary>
    /// 等待渐隐完成，替换刷新列表
    /// </summary>
    /// <param name="index"></param>
    /// <param name="itemObj"></param>
    /// <param name="pdd"></param>
    private void WaitFadeComplete(int index, GObject itemObj, PlayerDollData pdd)
    {
        if (closeTweenerList != null && closeTweenerList.Count > 0)
        {
            foreach (Tweener t in closeTweenerList)
            {
                t.Kill();
            }
            closeTweenerList.Clear();
        }
        // numChildren still counts the faded row, so the last row's index equals numChildren - 1.
        if (index == dollListpanel.numChildren - 1)
        {
            ResetData(index, pdd);

            dollListpanel.itemRenderer = rendererListItem;
            dollListpanel.numItems = dollList.Count;

        }
        else
        {
            for (int i = index + 1; i < dollListpanel.numChildren; i++)
            {
                GComponent item = dollListpanel.GetChildAt(i).asCom;
                float toMoveY = item.y - itemIntervalY;
                Tweener close = item.TweenMoveY(toMoveY, itemIntervalY / moveSpeed / 4);
                closeTweenerList.Add(close);
            }

            // All the slide tweens share one duration, so the last one completing means all are
            // done.
            closeTweenerList[closeTweenerList.Count - 1].OnComplete(() =>
            {
                ResetData(index, pdd);

                dollListpanel.itemRenderer = rendererListItem;
                // Re-rendering from the shortened dollList rebinds each row's index to the correct
                // doll.
                dollListpanel.numItems = dollList.Count;
            });
        }
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    /// <param name="pdd"></param>
    private void ResetData(int index, PlayerDollData pdd)
    {
        dollListpanel.GetChildAt(index).Dispose();
        isCanOnclick = true;
        foreach (Tweener t in openTweenerList)
        {
            t.Kill();
        }
        foreach (Tweener t in closeTweenerList)
        {
            t.Kill();
        }
        openTweenerList.Clear();
        closeTweenerList.Clear();
        // Emptied so the re-render rebuilds one entry per row.
        moveYList.Clear();
        lastSelectDollObj = null;
        lastSelectY = 0;
        lastSelectDollIndex = -1;
        if (dollList.Count > 0)
        {
            dollCountText.text = dollList.Count.ToString();
            WareHouseUIManager.Instance.RefreshDollCount(dollList.Count);
        }
    }
    /// <summary>
    /// Ignored while a put request awaits its reply.
    /// </summary>
    public override void CloseTipPanel(bool closeAll = false)
    {
        if (!isCanClose)
        {
            return;
        }
        if (fadeTweener != null)
        {
            fadeTweener.Kill();
        }

        WareHouseUIManager.Instance.SetBtnStateNull();
        WareHouseUIManager.Instance.RefershShowPanel();

        if (curCoroutine != null)
        {
            // Stopping the coroutine keeps a pending close or fade from acting after this close.
            PersistentMode.instance.StopCoroutine(curCoroutine);
        }
        // Walks backwards, as ShowPanel does, so disposing a row does not shift the ones still to
        // visit.
        for (int i = dollListpanel.numItems - 1; i >= 0; i--)
        {
            dollListpanel.GetChildAt(i).Dispose();
        }

        base.CloseTipPanel(closeAll);
    }

    /// <summary>
    /// Returns false for a null or empty list as well.
    /// </summary>
    private bool JudgeIsHaveNew()
    {
        if (dollList != null && dollList.Count > 0)
        {
            for (int i = 0; i < dollList.Count; i++)
            {
                if (dollList[i].dollData.isNew)
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Toggles a row's expansion and clears its new flag. Taps are ignored during a long press or
    /// while an animation is running.
    /// </summary>
    private void OnClickItemBtn(GObject curObj, int curIndex)
    {

        // During the guide, the first tap blocks every later tap on rows.
        if (itemIsNoTouch)
        {
            return;
        }
        if (isGuide)
        {
            itemIsNoTouch = true;
            curObj.asCom.GetChild("n6").touchable = false;
            
            GuideMaskManager.Instance.HideFinger();
        }
        // n6 is made untouchable on every tap, even ones ignored below.
        curObj.asCom.GetChild("n6").touchable = false;

        // A release that ends a long press, or a tap during an animation, stops here before
        // anything changes.
        if (isLongPress || !isCanOnclick)
        { 
            return;
        }

        isCanOnclick = false;

        if (isOpenComplete)
        {
            isOpenComplete = false;
        }

        // The server is told only the first time a new doll is tapped; the flag is cleared locally
        // right after.
        if (dollList[curIndex].dollData.isNew)
        {
            HeadStruct head = new HeadStruct
            {
                cFlag = (int)MagicCode.MC_DOLL,
                cCate = (int)AppCode.CATE_0,
                dwID = 1023,
            };
            Dollmachine.MsgReqClickDollAtWarehouse msg = new Dollmachine.MsgReqClickDollAtWarehouse();
            msg.Uid = PersistentMode.instance.Guid;
            msg.DollName = dollList[curIndex].dollData.name;
            msg.DollID = dollList[curIndex].identifier;
            NetworkManager.Instance.SendMessage(head, msg);
        }
        // One assignment clears both the data flag and the badge.
        curObj.asCom.GetChild("isNew").visible = dollList[curIndex].dollData.isNew = false;

        // Once no new dolls remain, the warehouse manager is told.
        if (!JudgeIsHaveNew())
        {
            WareHouseUIManager.Instance.SetIsNew();
        }
        // No row open opens the tapped row; tapping the open row closes it; tapping another row
        // swaps them.
        if (lastSelectDollIndex == -1)
        {
            PersistentMode.instance.StartCoroutine(Open(curIndex, curObj));
            lastSelectDollIndex = curIndex;
            lastSelectDollObj = curObj;
        }
        else
        {
            if (curIndex == lastSelectDollIndex)
            {
                PersistentMode.instance.StartCoroutine(Close(curIndex, curObj));
                lastSelectDollIndex = -1;
                lastSelectDollObj = null;
            }
            else if (curIndex != lastSelectDollIndex && lastSelectDollIndex != -1)
            {
                PersistentMode.instance.StartCoroutine(OpenAndClose(curIndex, curObj));
                lastSelectDollIndex = curIndex;
                lastSelectDollObj = curObj;
            }
        }
    }

    /// <summary>
    /// 打开动画
    /// </summary>
    /// <param name="index"></param>
    /// <param name="itemObj"></param>
    /// <returns></returns>
    IEnumerator Open(int index, GObject itemObj)
    {
        if (closeTweenerList != null && closeTweenerList.Count > 0)
        {
            foreach (Tweener t in closeTweenerList)
            {
                t.Kill();
            }
            closeTweenerList.Clear();
        }
        itemObj.asCom.GetController("c1").SetSelectedIndex(1);

        itemObj.asCom.GetTransition("t0").Play();

        if (index == dollListpanel.numChildren - 1)
        {
            yield return new WaitForSeconds(openOrCloseTime);
            if (isGuide)
            {
                // The guide advances one step and points the finger at this row's put button.
                TaskData guideTask = GuideUIManager.Instance.GetCurBaseTask().taskData;
                guideTask.currentProcessIndex += 1;
                GuideUIManager.Instance.ChangeGuideText(guideTask.descriptions[guideTask.currentProcessIndex]);
                GObject putButton = itemObj.asCom.GetChild("n5");
                GuideMaskManager.Instance.ShowFinger(putButton, new Vector2(putButton.width / 2, putButton.height / 2));
            }
            isOpenComplete = true;
            isCanOnclick = true;
        }
        else
        {
            for (int i = index + 1; i < dollListpanel.numChildren; i++)
            {
                GComponent item = dollListpanel.GetChildAt(i).asCom;
                float toMoveY = item.y + openOrCloseMoveY;
                Tweener open = item.TweenMoveY(toMoveY, openOrCloseTime);
                openTweenerList.Add(open);
            }

            openTweenerList[openTweenerList.Count - 1].OnComplete(() =>
            {
                isCanOnclick = true;
                isOpenComplete = true;
            });
        }


    }

    /// <summary>
    /// 关闭动画
    /// </summary>
    /// <param name="index"></param>
    /// <param name="itemObj"></param>
    /// <returns></returns>
    IEnumerator Close(int index, GObject itemObj)
    {
        if (openTweenerList != null && openTweenerList.Count > 0)
        {
            foreach (Tweener t in openTweenerList)
            {
                t.Kill();
            }
            openTweenerList.Clear();
        }

        Transition t0 = itemObj.asCom.GetTransition("t0");

        // The reverse's callback unlocks clicks too; both paths set the same flags, so whichever
        // finishes later has no further effect.
        t0.PlayReverse(() =>
        {
            isOpenComplete = false;
            isCanOnclick = true;
        });

        if (index == dollListpanel.numChildren - 1)
        {
            yield return new WaitForSeconds(transitionTime);
            isOpenComplete = false;
            isCanOnclick = true;
        }
        else
        {
            yield return new WaitForSeconds(transitionTime - openOrCloseTime);
            for (int i = index + 1; i < dollListpanel.numChildren; i++)
            {
                GComponent item = dollListpanel.GetChildAt(i).asCom;
                float toMoveY = item.y - openOrCloseMoveY;
                Tweener close = item.TweenMoveY(toMoveY, openOrCloseTime);
                closeTweenerList.Add(close);
            }
            closeTweenerList[closeTweenerList.Count - 1].OnComplete(() =>
            {
                isOpenComplete = false;
                isCanOnclick = true;
            });
        }

    }

    /// <summary>
    /// Closes the previously open row and opens the tapped one in a single pass of row moves.
    /// Example: open row 1, tap row 3, six rows: rows 4 and 5 get +120 then -120, net 0. Rows 2 and
    /// 3 get -120.
    /// </summary>
    IEnumerator OpenAndClose(int index, GObject curObj)
    {

        for (int i = index + 1; i < dollListpanel.numChildren; i++)
        {
            moveYList[i] += openOrCloseMoveY;
        }

        for (int k = lastSelectDollIndex + 1; k < dollListpanel.numChildren; k++)
        {
            moveYList[k] -= openOrCloseMoveY;
        }

        Transition t0 = lastSelectDollObj.asCom.GetTransition("t0");

        t0.PlayReverse();

        // Waits 0.37 s so the new row's transition and the row tweens end with the old row's
        // reverse.
        yield return new WaitForSeconds(transitionTime - openOrCloseTime);

        curObj.asCom.GetController("c1").SetSelectedIndex(1);

        // Offsets return to zero when the transition ends, so the next swap starts from zero.
        curObj.asCom.GetTransition("t0").Play(() =>
        {
            isCanOnclick = true;
            isOpenComplete = true;
            for (int i = 0; i < moveYList.Count; i++)
            {
                moveYList[i] = 0;
            }
        });

        for (int j = 0; j < dollListpanel.numChildren; j++)
        {
            GComponent item = dollListpanel.GetChildAt(j).asCom;
            float toMoveY = moveYList[j];
            // Rows with a net offset of 0 are not tweened.
            if (toMoveY != 0)
            {
                Tweener open = item.TweenMoveY(item.y + toMoveY, openOrCloseTime);
                openTweenerList.Add(open);
            }
        }
    }

}
