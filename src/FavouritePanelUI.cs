/*
 * Drives a doll-selection screen and the result popup that follows it. SetFavouriteDollDatas must
 * supply the doll list before ShowPanel runs. ShowPanel builds two linked scrolling lists: a
 * padded strip of icons below and one large rendered doll per page above. SyncTwoLists keeps the
 * two scroll positions in step, snaps the upper list and plays the centred doll's show animation.
 * Like and cancel buttons update the shared liked state and both lists' c1 controllers. Submit
 * opens the result popup, which can return to the picker or send the liked names to the server;
 * OnMsgResLikeDollReceive then moves the game on.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Dollmachine;
using FairyGUI;
using Google.Protobuf;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public class FavouritePanelUI
{

    #region properties
    /// <summary>
    /// Lazily created singleton; the back buttons and OnReturnToLogin set it to null so the next
    /// Instance builds a fresh object with new components.
    /// </summary>
    private static FavouritePanelUI instance;

    private FavouritePanelUI()
    {
    }

    /// <summary>
    /// Reads favouriteDollDatas directly, so SetFavouriteDollDatas must be called before anything
    /// that uses this count.
    /// </summary>
    public int DollsNum
    {
        get { return favouriteDollDatas.Count; }
    }

    public static FavouritePanelUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FavouritePanelUI();
            }
            return instance;
        }
    }
    public GComponent PanelCom
    {
        get
        {
            // The first access creates the panel and caches every child reference used elsewhere.
            // ShowPanel touches PanelCom before using those fields, so they are never read unset
            // there.
            if (panelCom == null)
            {
                panelCom = UIPackage.CreateObject("娃娃机", "xunquwawa1").asCom;
                lowerDollsCom = panelCom.GetChild("n0").asCom;
                lowerDollsList = lowerDollsCom.GetChild("n3").asList;
                indexField = lowerDollsCom.GetChild("n4").asTextField;
                upperDollsList = panelCom.GetChild("n5").asList;
                controller = panelCom.GetController("c1");
                submitButton = panelCom.GetChild("n6").asButton;
                panelBackButton = panelCom.GetChild("n11").asButton;
                skipDollButton = panelCom.GetChild("n12").asCom;
                prevDollButton = panelCom.GetChild("n13").asCom;
                UIUtility.AdjustScreenSize(panelCom, true);
            }
            return panelCom;
        }
    }

    public GComponent ResultCom
    {
        get
        {
            // Detached from the root right after creation so that it appears only when
            // ShowResultPanel adds it.
            if (resultCom == null)
            {
                resultCom = UIPackage.CreateObject("娃娃机", "带动效的弹窗").asCom;
                UIUtility.AdjustScreenSize(resultCom, true);
                GRoot.inst.RemoveChild(resultCom);
            }
            return resultCom;
        }
    }

    /// <summary>
    /// Tells OnReturnToLogin which screen to close: the result popup when true, the picker
    /// otherwise.
    /// </summary>
    public bool isInResultPanel;
    /// <summary>
    /// While true, ClosePanel and CloseResultPanel skip the music stop event, so the music keeps
    /// playing from the picker to the result popup and back. Code that really leaves this screen
    /// clears the flag first.
    /// </summary>
    public bool isInFavouritePanel;




    #endregion

    #region componets
    private GComponent panelCom;
    private GComponent resultCom;

    // 出结果界面
    public GButton resultConfirmButton;
    public GButton reChooseButton;

    private GComponent lowerDollsCom;
    private List<FavouriteDollData> favouriteDollDatas;
    private bool hasShowedPanel;
    private GList lowerDollsList;
    private GTextField indexField;
    public GList upperDollsList;
    private List<GameObject> upperObjs = new List<GameObject>();
    /// <summary>
    /// Raw child index in the lower list, padding included; selectedIndex is that value minus the
    /// left padding, clamped to a doll index.
    /// </summary>
    private int centerIndex;
    /// <summary>
    /// True when the last touch began on the upper list or on the prev/skip buttons, and false
    /// after a touch on the lower list. SyncTwoLists uses it to decide which list leads the other.
    /// </summary>
    private bool isHandleUpper;
    private int selectedIndex;

    /// <summary>
    /// One flag per doll, rebuilt in ShowPanel, so each doll's show animation starts only once
    /// while it stays centred.
    /// </summary>
    private List<bool> hasPlayedIdleBiaoYanList = new List<bool>();
    private GButton submitButton;
    private GComponent skipDollButton;
    private GComponent prevDollButton;
    public GButton panelBackButton;
    /// <summary>
    /// Size handed to DollUtility when each upper doll is drawn into its render texture.
    /// </summary>
    private float upperDiameter = 470;
    /// <summary>
    /// Two empty slots on each side of the lower list let the first and last icons scroll into the
    /// centre. For example, 5 dolls give 9 items, and items 0, 1, 7 and 8 stay blank.
    /// </summary>
    private int lowerDollListLeftOffset = 2;
    private int lowerDollListRightOffset = 2;
    private List<string> likeDollNames;
    #endregion

    #region methods
    /// <summary>
    /// 当前最大视图的列表，用于存储FavouritePanel中的渲染图像
    /// </summary>
    private static List<RenderImage> renderImages = new List<RenderImage>();
    /// <summary>
    /// Counts the render images that have not been disposed. The list is static, so it outlives a
    /// reset singleton until DisposeRenderImages clears it.
    /// </summary>
    public static int GetRenderImageCount()
    {
        return renderImages.Count;
    }
    public void OnMsgResLikeDollReceive(int id, byte[] sequence, int offset)
    {
        Debug.LogFormat("提交喜欢娃娃receive! message id: {0}", id);
        MsgResLikeDoll msgResLikeDoll = NetworkManager.Instance.ParseMessage<MsgResLikeDoll>(sequence);
        // On success the picker flag is cleared before switching, so CloseResultPanel inside
        // SwitchFromFavourPanelToGame plays the music stop. The waiting panel opened by
        // OnClickConfirm closes in both cases.
        if (msgResLikeDoll.Errcode == 0)
        {
            Debug.LogFormat("提交喜爱的娃娃成功！");
            isInFavouritePanel = false;
            SwitchFromFavourPanelToGame();
            TalkingDataManager.Instance.SendLikeDollListEvent(likeDollNames);
        }
        else
        {
            Debug.LogErrorFormat("提交喜爱的娃娃失败！");
        }
        MessageWaitingUIManager.Instance.ClosePanel();
    }
    private Controller controller;


    public void SetFavouriteDollDatas(List<FavouriteDollData> dollDatas)
    {
        this.favouriteDollDatas = dollDatas;
    }
    private bool hasRenderUpper;
    public void RefreshUpperPanel()
    {

        // Runs only once per instance, because each upper item render creates a doll object and
        // adds it to upperObjs. Rendering again would append a second set out of line with the
        // doll indexes.
        if (!hasRenderUpper)
        {
            upperDollsList.numItems = DollsNum;
            hasRenderUpper = true;
        }
    }

    public void ShowPanel(bool isRechosen = false, bool fadeIn = false)
    {
        isInResultPanel = false;
        // Accessing PanelCom here fills the cached child fields that the following lines rely on.
        GRoot.inst.AddChild(PanelCom);
        lowerDollsList.itemRenderer = RenderItem;
        upperDollsList.itemRenderer = RenderUpperItem;

        hasShowedPanel = true;
        // The music event plays only on entry. Coming back from the result popup through re-choose
        // keeps the flag true, so the music is not restarted.
        if (!isInFavouritePanel)
        {
            // 切换进喜爱娃娃界面播放背景音乐
            SoundManager.Instance.PlaySfxEvent(SoundInfo.PEI_YUE1_BOFANG);
            isInFavouritePanel = true;
        }
        PanelCom.GetChild("n10").visible = false;
        panelBackButton.visible = false;
        hasPlayedIdleBiaoYanList = new List<bool>();
        for (int i = 0; i < DollsNum; i++)
        {
            hasPlayedIdleBiaoYanList.Add(false);
        }
        // Item count is the doll count plus both padding sizes; DoSpecialEffect then scales
        // whichever item sits in the viewport centre.
        lowerDollsList.numItems = DollsNum + lowerDollListLeftOffset + lowerDollListRightOffset;
        lowerDollsList.scrollPane.onScroll.Add(DoSpecialEffect);
        // Scrolls to the last item and then to the first, so the list finishes at its start.
        lowerDollsList.ScrollToView(lowerDollsList.numItems - 1);
        lowerDollsList.ScrollToView(0);
        lowerDollsList.onClickItem.Add(OnItemClicked);
        lowerDollsList.onTouchBegin.Add(OnTouchLowerBegin);
        //上侧的滚动面板
        RefreshUpperPanel();
        upperDollsList.scrollItemToViewOnClick = false; 
        upperDollsList.onTouchBegin.Add(() => { isHandleUpper = true; });
        // Sets one scroll step to one upper item width plus the column gap.
        upperDollsList.scrollPane.scrollStep = upperDollsList.width + upperDollsList.columnGap;
        PersistentMode.instance.taskManager.EnterPanel(CurrentPanelState.LikePanel);
        //左右切换按钮
        skipDollButton.onClick.Set(ClickSkipButton);
        skipDollButton.onTouchBegin.Set(() => { isHandleUpper = true; });
        prevDollButton.onClick.Set(ClickPrevButton);
        prevDollButton.onTouchBegin.Set(() => { isHandleUpper = true; });

        //提交喜爱娃娃按钮
        submitButton.onClick.Set(ClickSubmitButton);
        // Task flags take priority. Without either flag, a first visit shows only the submit
        // button's child n4, while a re-choose shows the button and hides n4.
        if (TaskState.Instance.showSubmitButtonDirectlyInLikePanel)
        {
            submitButton.visible = true;
            submitButton.GetChild("n4").visible = true;
        }
        else if (TaskState.Instance.hideSubmitButtonInLikePanel)
        {
            submitButton.visible = false;
            submitButton.GetChild("n4").visible = false;
        }
        else
        {
            submitButton.visible = isRechosen;
            submitButton.GetChild("n4").visible = !isRechosen;
        }
        panelBackButton.touchable = !TaskState.Instance.disableRetrunButton;
        // Clears the picker flag before ClosePanel so that the music stop plays. It then reloads
        // scene 0 and drops the singleton.
        panelBackButton.onClick.Set(() => {
            isInFavouritePanel = false;
            SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN3);
            SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHANSHI_TINGZHI);
            ClosePanel();
            SceneManager.LoadScene(0);
            instance = null;
        });
        TransitionAnimController.Instance.SetAsLastChild();
        FadeIn(fadeIn);
    }

    private void FadeIn(bool fadeIn)
    {
        if(fadeIn)
        {
            // isFading holds back the centred doll's show animation in SyncTwoLists until the
            // alpha tween completes.
            isFading = true;
            PanelCom.alpha = 0;
            Sequence seq = DOTween.Sequence();
            // Waits (frameCount × 0.5 − 5) / FRAME_SPPED seconds, then raises alpha from 0 to 1
            // over one second. For example, 60 frames at a speed of 30 give a wait of 25/30 ≈ 0.83
            // s.
            seq.AppendInterval((TransitionAnimController.Instance.GetFrameCount() * 0.5f - 5) /TransitionAnimInfo.FRAME_SPPED).Append(DOTween.To(() => PanelCom.alpha,
                x => PanelCom.alpha = x,
                1, 1).OnComplete(() => isFading = false));
            seq.Play();
        }
    }
    /// <summary>
    /// 清理npc展示页面，只有类别名称还需要判断的时候用
    /// </summary>
    public void ClosePanel()
    {
        // Callers that are leaving the screen clear isInFavouritePanel first; ClickSubmitButton
        // does not, so the music carries on into the result popup.
        if (!isInFavouritePanel)
        {
            SoundManager.Instance.PlaySfxEvent(SoundInfo.PEI_YUE1_STOP);
        }
        hasShowedPanel = false;
        // Removes the panel only when it is attached directly to the root.
        if (PanelCom.parent == GRoot.inst)
        {
            GRoot.inst.RemoveChild(panelCom);
        }
    }

    /// <summary>
    /// 回到登录界面时（也从重连提示回来时）像返回按钮那样关掉面板，并丢弃实例：它的娃娃随场景销毁了
    /// </summary>
    public static void OnReturnToLogin()
    {
        // Clears the flag before closing so the music stop plays, as the back buttons do.
        if (instance != null && instance.isInFavouritePanel)
        {
            instance.isInFavouritePanel = false;
            if (instance.isInResultPanel)
                instance.CloseResultPanel();
            else
                instance.ClosePanel();
        }
        instance = null;
    }

    public void DisposeRenderImages()
    {
        for (int i = 0; i < renderImages.Count; i++)
        {
            renderImages[i].Dispose();
        }
        renderImages.Clear();
    }


    public void ShowSubmitButtonAndFinger()
    {
        submitButton.visible = true;
        submitButton.GetChild("n4").visible = true;
    }
    /// <summary>
    /// 手机触摸在这里响应
    /// </summary>
    bool autoAlign;
    bool isFading;
    /// <summary>
    /// Returns early until ShowPanel has run. Controller c1 is set to 1 for the first doll, 0 for
    /// the last and 2 otherwise.
    /// </summary>
    public void SyncTwoLists()
    {
        if (!hasShowedPanel || upperDollsList == null)
        {
            return;
        }
        if (selectedIndex == 0)
        {
            controller.selectedIndex = 1;
        }
        else if (selectedIndex == DollsNum - 1)
        {
            controller.selectedIndex = 0;
        }
        else
        {
            controller.selectedIndex = 2;
        }
        var sp_middle = upperDollsList.scrollPane;
        var sp_bottom = lowerDollsList.scrollPane;
        if (sp_middle == null)
        {
            return;
        }
        if (isHandleUpper)
        {
            // autoAlign makes the snap run once per release. It is cleared while the upper pane is
            // dragged and set right after the snap is issued.
            if (ScrollPane.draggingPane == upperDollsList.scrollPane)
            {
                autoAlign = false;
            }
            else if (ScrollPane.draggingPane == null && !autoAlign)
            {
                int index = selectedIndex;
                // Distance of the scroll position from the selected page's left edge. With
                // 600-wide items, selectedIndex 2 and position 1230, the offset is 30, so the list
                // snaps forward to doll 3.
                float offsetX = upperDollsList.scrollPane.scrollingPosX - index * upperDollsList.GetChildAt(index).width;
                if (Mathf.Abs(offsetX) > 20)
                {
                    if (offsetX > 20)
                    {
                        index += 1;
                    }
                    else if (offsetX < -20)
                    {
                        index -= 1;
                    }
                    SoundManager.Instance.PlaySfxEvent(SoundInfo.HUA_DONG);
                }
                index = Mathf.Clamp(index, 0, DollsNum - 1);
                upperDollsList.scrollPane.ScrollToView(upperDollsList.GetChildAt(index), true);
                autoAlign = true;
            }

            // set snapToItem = false，为了防止下面的面板影响上面的面板，造成错误
            lowerDollsList.scrollPane.snapToItem = false;
            // Copies the scroll percentage across: the upper position divided by its scrollable
            // range becomes the lower list's percX. The branch below does the reverse when the
            // lower list leads.
            sp_bottom.percX = sp_middle.scrollingPosX / (sp_middle.contentWidth - upperDollsList.width);
        }
        else
        {
            lowerDollsList.scrollPane.snapToItem = true;
            sp_middle.percX = sp_bottom.scrollingPosX / (sp_bottom.contentWidth - lowerDollsList.width);
        }
        // Once the selected upper item is within 50 px of the scroll position, every other doll
        // whose flag is set goes back to Idle. The selected doll then starts its show, unless it
        // already has or the panel is still fading in.
        if (Mathf.Abs(upperDollsList.GetChildAt(selectedIndex).position.x - sp_middle.scrollingPosX) < 50)
        {
            // 停下其他娃娃动画
            for (int i = 0; i < DollsNum; i++)
            {
                if (i == selectedIndex)
                {
                    continue;
                }
                if (hasPlayedIdleBiaoYanList[i])
                {
                    upperObjs[i].GetComponent<Animator>().SetBool("CanPlayShow", false);
                    upperObjs[i].GetComponent<Animator>().SetBool("CanPlaySound", false);
                    upperObjs[i].GetComponent<Animator>().SetTrigger("Idle");
                    hasPlayedIdleBiaoYanList[i] = false;
                }
            }

            if (!hasPlayedIdleBiaoYanList[selectedIndex] && !isFading)
            {
                PlayIdleBiaoYan();
            }
        }
        // Shows a 1-based counter, for example "3/5".
        indexField.text = (selectedIndex + 1) + "/" + DollsNum;
    }

    private void PlayIdleBiaoYan()
    {
        hasPlayedIdleBiaoYanList[selectedIndex] = true;

        // The flag is set even when the doll object has not been created yet, which blocks a retry
        // for that index until ShowPanel rebuilds the flags.
        if (selectedIndex < upperObjs.Count)
        {
            upperObjs[selectedIndex].GetComponent<Animator>().SetBool("CanPlayShow", true);
            upperObjs[selectedIndex].GetComponent<Animator>().SetBool("CanPlaySound", true);
            upperObjs[selectedIndex].GetComponent<Animator>().SetTrigger("IdleBiaoYan");
        }
    }

    /// <summary>
    /// Same as PlayIdleBiaoYan, but first plays the stop sound and waits 0.8 s. It has to be run as
    /// a coroutine.
    /// </summary>
    private IEnumerator PlayIdleBiaoYanE()
    {
        hasPlayedIdleBiaoYanList[selectedIndex] = true;
        SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHANSHI_TINGZHI);
        yield return new WaitForSeconds(0.8f);
        if (selectedIndex < upperObjs.Count)
        {
            upperObjs[selectedIndex].GetComponent<Animator>().SetBool("CanPlayShow", true);
            upperObjs[selectedIndex].GetComponent<Animator>().SetBool("CanPlaySound", true);
            upperObjs[selectedIndex].GetComponent<Animator>().SetTrigger("IdleBiaoYan");
        }
    }

    private void OnTouchLowerBegin()
    {
        isHandleUpper = false;
    }
    /// <summary>
    /// 下侧滚动面板的中心物体保持大小
    /// </summary>
    private void DoSpecialEffect()
    {
        // mx is the viewport centre in content coordinates.
        float mx = lowerDollsList.scrollPane.scrollingPosX + lowerDollsList.width / 2;

        //Update scaling
        for (int i = 0; i < lowerDollsList.numChildren; i++)
        {
            GObject obj = lowerDollsList.GetChildAt(i);

            obj.SetPivot(0.5f, 0.5f);
            // Distance from the item's centre to the viewport centre; only an item within half its
            // own width of the centre is scaled up.
            float dist = Mathf.Abs(obj.position.x + obj.width / 2 - mx);
            //一个obj放大了1.5倍，那么宽度/2比obj宽度多出来 obj.width / 2 * 0.5;
            if (Mathf.Abs(dist) > obj.width / 2)
            {
                //No scaling
                obj.SetScale(1, 1);
            }
            else
            {
                centerIndex = i;
                selectedIndex = Mathf.Clamp(centerIndex - lowerDollListLeftOffset, 0, DollsNum - 1);
                // Scale grows linearly from 1 at the edge to 1.5 at the centre. With width 100, a
                // distance of 25 gives 1 + 0.5 × 0.5 = 1.25.
                float ss = 1 + (1 - dist / (obj.width / 2)) * 0.5f;
                obj.SetScale(ss, ss);
            }
        }
        // Reaching the last doll reveals the submit button unless a task flag hides it.
        if (selectedIndex == DollsNum - 1 && submitButton != null && !submitButton.visible)
        {
            if (!TaskState.Instance.hideSubmitButtonInLikePanel)
            {
                submitButton.visible = true;
            }
        }
    }

    private void OnItemClicked(EventContext context)
    {
        int index = lowerDollsList.GetChildIndex((GObject)context.data);
        // Scrolls to the index minus the left padding, which places the clicked icon in the
        // centre. For example, item 4 scrolls to item 2, leaving items 2 and 3 to its left.
        lowerDollsList.ScrollToView(Mathf.Max(0, index - lowerDollListLeftOffset), true, true);
    }

    /// <summary>
    /// 渲染 底部滚动栏
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    private void RenderItem(int index, GObject item)
    {
        GLoader loader = item.asCom.GetChild("loader").asLoader;
        // Indexes 0–1 and those past DollsNum + 1 are the padding slots; with a padding of 2,
        // DollsNum + 1 is the last real slot.
        if (index < lowerDollListLeftOffset || index > DollsNum + 1)
        {
            loader.url = null;
            return;
        }
        item.data = favouriteDollDatas[index - lowerDollListLeftOffset];
        loader.url = "Prefabs/Icon/" + ((FavouriteDollData)item.data).dollData.iconAssetName;
        GComponent com = item.asCom;
        if (favouriteDollDatas[index - lowerDollListLeftOffset].isLiked)
        {
            com.GetController("c1").SetSelectedIndex(1);
        }
        else
        {
            com.GetController("c1").SetSelectedIndex(0);
        }
    }

    private void RenderUpperItem(int index, GObject item)
    {
        GGraph graph = item.asCom.GetChild("n1").asGraph;
        GTextField descriptionField = item.asCom.GetChild("n4").asTextField;
        GTextField nameField = item.asCom.GetChild("n5").asTextField;
        descriptionField.text = favouriteDollDatas[index].dollData.description;
        nameField.text = favouriteDollDatas[index].dollData.name;
        // Instantiates the preloaded prefab whose name equals the doll's assetName. upperObjs then
        // matches doll indexes only because items render once, in order.
        GameObject dollObj = GameObject.Instantiate<GameObject>(PersistentMode.instance.PreloadDollsPrefab.Find(x => x.name == favouriteDollDatas[index].dollData.assetName));
        upperObjs.Add(dollObj);
        dollObj.SetActive(true);

        RenderImage renderImage = DollUtility.ShowDollWithRenderTexture(dollObj, graph, favouriteDollDatas[index].dollData, upperDiameter);

        renderImages.Add(renderImage);

        GButton clickButton = item.asCom.GetChild("n3").asButton;
        GButton cancelButton = item.asCom.GetChild("n8").asButton;
        cancelButton.enabled = !TaskState.Instance.diableClickCancelInLikePanel;
        clickButton.onClick.Set(ClickLikeButton);
        cancelButton.onClick.Set(ClikcCancelButton);
        // Controller c2 is 0 for the first item, 1 for the last and 2 between. A single doll is
        // caught by the first branch.
        if (index == 0)
        {
            item.asCom.GetController("c2").SetSelectedIndex(0);

        }
        else if (index > 0 && index < DollsNum - 1)
        {
            item.asCom.GetController("c2").SetSelectedIndex(2);
        }
        else if (index == DollsNum - 1)
        {
            item.asCom.GetController("c2").SetSelectedIndex(1);
        }
        if (favouriteDollDatas[index].isLiked)
        {
            item.asCom.GetController("c1").SetSelectedIndex(1);
        }
        else
        {
            item.asCom.GetController("c1").SetSelectedIndex(0);
        }
    }

    private void ClickSkipButton()
    {
        SoundManager.Instance.PlaySfxEvent(SoundInfo.HUA_DONG);
        int nextIndex = Mathf.Clamp(selectedIndex + 1, 0, DollsNum - 1);
        Debug.Log("click next: " + nextIndex);
        upperDollsList.scrollPane.SetCurrentPageX(nextIndex, true);
    }

    private void ClickPrevButton()
    {
        SoundManager.Instance.PlaySfxEvent(SoundInfo.HUA_DONG);
        int prevIndex = Mathf.Clamp(selectedIndex - 1, 0, DollsNum - 1);
        Debug.Log("click prev: " + prevIndex);
        upperDollsList.scrollPane.SetCurrentPageX(prevIndex, true);
    }

    private void ClickLikeButton(EventContext context)
    {
        PersistentMode.instance.taskManager.DispatchEvent((int)EventType.又来了三次事件, "clickLikeDoll");
        SoundManager.Instance.PlaySfxEvent(SoundInfo.LIKE);
        // Finds the doll index from the item that owns the pressed button. The task event fires
        // even when the doll is already liked.
        int index = upperDollsList.GetChildIndex(((GObject)context.sender).parent);
        int lowerIndex = index + lowerDollListLeftOffset;
        if (favouriteDollDatas[index].isLiked)
        {
            return;
        }
        // Stores the like in the shared list, then sets c1 to 1 on the matching items in both
        // lists, using the padding-shifted lower index.
        PersistentMode.instance.FavourDolls.SetLiked(favouriteDollDatas[index]);
        GComponent lowerCom = lowerDollsList.GetChildAt(lowerIndex).asCom;
        GComponent upperCom = upperDollsList.GetChildAt(index).asCom;
        lowerCom.GetController("c1").SetSelectedIndex(1);
        upperCom.GetController("c1").SetSelectedIndex(1);
    }

    private void ClikcCancelButton(EventContext context)
    {
        int index = upperDollsList.GetChildIndex(((GObject)context.sender).parent);
        int lowerIndex = index + lowerDollListLeftOffset;
        SoundManager.Instance.PlaySfxEvent(SoundInfo.DISLIKE);
        // The dislike sound plays even when there is nothing to cancel.
        if (!favouriteDollDatas[index].isLiked)
        {
            return;
        }
        PersistentMode.instance.FavourDolls.CancelLiked(favouriteDollDatas[index]);
        GComponent lowerCom = lowerDollsList.GetChildAt(lowerIndex).asCom;
        GComponent upperCom = upperDollsList.GetChildAt(index).asCom;
        lowerCom.GetController("c1").SetSelectedIndex(0);
        upperCom.GetController("c1").SetSelectedIndex(0);
    }

    private void ClickSubmitButton()
    {
        // This flag later decides, through HasRechosed, whether a re-choose shows the submit
        // button straight away.
        PersistentMode.instance.SetRechosed();
        // 喜爱娃娃界面的背景音效只要点击任意button之后就终止
        SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHANSHI_TINGZHI);
        SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN1);
        // isInFavouritePanel is still true here, so closing the picker does not stop the music.
        ClosePanel();
        ShowResultPanel();
    }

    private void ShowResultPanel()
    {
        isInResultPanel = true;
        GRoot.inst.AddChild(ResultCom);
        GComponent contentCom = ResultCom.GetChild("n0").asCom;

        Controller con = contentCom.GetController("c1");

        int goodDollDatasCount = this.favouriteDollDatas.FindAll(x => x.isLiked).Count;
        GList list = contentCom.GetChild("n9").asCom.GetChild("n9").asList;
        float itemMaxHeight = 341;
        // Sizes the list's parent from the liked count. With a row of 341 plus the line gap g, 0
        // dolls give 1.5 rows, and 1–6 dolls give ceil(count/2) rows. For example, 5 dolls give 3
        // rows, or 1053 when g is 10. Above 6 dolls the height is capped at 4 rows.
        if (goodDollDatasCount == 0)
        {
            con.SetSelectedIndex(1);
            // 当娃娃为0时，容器高度为3倍的item的高度
            list.parent.height = (itemMaxHeight + list.lineGap) * 1.5f;
        }
        else
        {
            con.SetSelectedIndex(0);
            if (goodDollDatasCount <= 6)
            {
                list.parent.height = (itemMaxHeight + list.lineGap) * (goodDollDatasCount / 2 + goodDollDatasCount % 2);
            }
            else
            {
                list.parent.height = (itemMaxHeight + list.lineGap) * 4;
            }
        }
        list.itemRenderer = RenderResultItem;
        list.numItems = goodDollDatasCount;

        reChooseButton = contentCom.GetChild("n1").asButton;
        resultConfirmButton = contentCom.GetChild("n0").asButton;
        GButton backButton = contentCom.GetChild("n8").asButton;
        backButton.visible = false;
        contentCom.GetChild("n7").visible = false;
        backButton.touchable = !TaskState.Instance.disableRetrunButton;
        reChooseButton.touchable = !TaskState.Instance.disableRetrunButton;
        PersistentMode.instance.taskManager.EnterPanel(CurrentPanelState.LikePanel);
        reChooseButton.onClick.Set(OnClickeReChoose);
        resultConfirmButton.onClick.Set(OnClickConfirm);

        backButton.onClick.Set(() =>
        {
            SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN3);
            isInFavouritePanel = false;
            CloseResultPanel();
            SceneManager.LoadScene(0);
            instance = null;
        });
        PersistentMode.instance.taskManager.DispatchEvent((int)EventType.又来了三次事件, "clickSubmitButton");
    }

    private void OnClickeReChoose()
    {
        // The flag stays true, so the music keeps playing and ShowPanel does not restart it.
        CloseResultPanel();
        ShowPanel(PersistentMode.instance.HasRechosed);
    }
    /// <summary>
    /// 发送请求-喜爱娃娃列表
    /// </summary>
    private void OnClickConfirm()
    {
        PersistentMode.instance.taskManager.DispatchEvent((int)EventType.又来了三次事件, "clickConfirmButton");
        MessageWaitingUIManager.Instance.ShowPanel(true);
        SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN1);
        HeadStruct head = new HeadStruct
        {
            cFlag = (int)MagicCode.MC_DOLL,
            cCate = (int)AppCode.CATE_0,
            dwID = (int)MsgDefine.MSG_ID_REQ_LIKE_DOLL
        };
        MsgReqLikeDoll msg = new MsgReqLikeDoll();
        // Kept in a field so OnMsgResLikeDollReceive can send the same names to analytics after
        // the server accepts them.
        likeDollNames = new List<string>();
        this.favouriteDollDatas.FindAll(x => x.isLiked).ForEach(x => likeDollNames.Add(x.dollData.name));
        msg.Uid = PersistentMode.instance.Guid;
        msg.Likelist = string.Empty;
        // Joins the names with commas and trims the trailing one, so "A,B," becomes "A,B". With no
        // liked dolls the list stays empty.
        for (int i = 0; i < likeDollNames.Count; i++)
        {
            msg.Likelist += likeDollNames[i] + ","; 
        }
        if(msg.Likelist.Length > 0)
            msg.Likelist = msg.Likelist.Substring(0, msg.Likelist.Length - 1);
        Debug.LogFormat("娃娃名称：{0}, 用户ID: {1}", msg.Likelist, msg.Uid);
        NetworkManager.Instance.SendMessage<MsgReqLikeDoll>(head, msg);
    }

    public void SwitchFromFavourPanelToGame()
    {
        isInFavouritePanel = false;
        CloseResultPanel();
        PersistentMode.instance.HasSelectedLikeList = true;
        GameManager.instance.CurrentGameScene = GameScene.CatchScene;
        GameManager.instance.EnableArrangeMachine();
    }

    private void CloseResultPanel()
    {
        if (!isInFavouritePanel)
        {
            SoundManager.Instance.PlaySfxEvent(SoundInfo.PEI_YUE1_STOP);
        }
        GRoot.inst.RemoveChild(ResultCom);
    }

    /// <summary>
    /// Filters the liked dolls again for each item, in the same order ShowResultPanel used for the
    /// count.
    /// </summary>
    private void RenderResultItem(int index, GObject item)
    {
        GComponent com = item.asCom;
        GTextField field = com.GetChild("n3").asTextField;
        var likedDolls = favouriteDollDatas.FindAll(x => x.isLiked);
        field.text = likedDolls[index].dollData.name;
        float dollSize = 200;
        GameObject dollObj = GameObject.Instantiate<GameObject>(PersistentMode.instance.PreloadDollsPrefab.Find(x => x.name == likedDolls[index].dollData.assetName));
        dollObj.AddComponent<DollManager>().InitPlayerDollWithoutIdentity(likedDolls[index].dollData);

        SkinnedMeshRenderer[] skinnedRenderers = DollUtility.FindSkinnedMeshRenderers(dollObj);
        GGraph mainGraph = com.GetChild("n1").asGraph;
        GoWrapper wrapper;
        // ShowDollInUI returns the index of the skinned renderer whose bounds are used next.
        int distLayerIndex = DollUtility.ShowDollInUI(dollObj, dollSize, mainGraph, likedDolls[index].dollData, out wrapper, 1000f);
        // Moves the doll by the vector from that renderer's bounds centre to its transform
        // position.
        Vector3 delta = dollObj.transform.position - skinnedRenderers[distLayerIndex].bounds.center;
        dollObj.transform.position += delta;
        DollUtility.SetDollStencil(wrapper, dollObj);
    }

    #endregion
}
