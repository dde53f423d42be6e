/*
 * Runs the hatch-house guide. The player clicks the first doll (0), presses hatch (1), waits for
 * hatching to end (2) and clicks the warehouse (3). Step 4 only clears the finger. Two flags set
 * during the step changes move steps 2 and 3 from showing a finger at once to waiting for
 * HatchHouseUIManager events: animation end, hatch time end, accelerate clicked and doll arriving
 * in the warehouse. The accelerate prompt is set up through TipUIManager's current panel
 * controller.
 */
using FairyGUI;
using UnityEngine;

public class HatcheryTask : BaseTask
{
    /// <summary>
    /// This is set at step 1 and makes step 2 take the event-driven path that disables the
    /// accelerate button.
    /// </summary>
    bool directlyHideFingerInHatcheryBeforeHatchAinm; // 只有第一栏公仔
    /// <summary>
    /// This is set at step 2 and never cleared, so this object's ShowTask stays silent from then
    /// on. Step 3's text is shown later by calling base.ShowTask in the warehouse handler.
    /// </summary>
    bool directlyHideFingerInHatcheryBeforeHatchEndAinm; //整体
    public HatcheryTask(TaskManager taskManager, TaskData taskData, bool isNative) : base(taskManager, taskData, isNative)
    {

    }
    protected override void DoProcess(params object[] datas)
    {
        Debug.LogFormat("dispatch: {0}", datas[0]);
        if (Equals(datas[0], "clickDoll") && CurrentProcessIndex == 0)
        {
            CurrentProcessIndex++;
        }
        else if (Equals(datas[0], "hatchDoll") && CurrentProcessIndex == 1)
        {
            CurrentProcessIndex++;
        }
        else if (Equals(datas[0], "hatchEnd") && CurrentProcessIndex == 2)// 娃娃完成孵化
        {
            CurrentProcessIndex++;
        }
        else if (Equals(datas[0], "clickWarehouse") && CurrentProcessIndex == 3)
        {
            CurrentProcessIndex++;
        }
    }
    public override void ShowTask()
    {
        // While this flag is set, text appears only through the direct base.ShowTask call in
        // OnHatchEndDollArrvieWarehouse.
        if (directlyHideFingerInHatcheryBeforeHatchEndAinm)// 隐藏指引，直接加速
        {
            return;
        }
        base.ShowTask();
    }
    protected override void OnComplete()
    {
        base.OnComplete();
    }
    protected override bool CheckPanelState(CurrentPanelState state)
    {
        return state == CurrentPanelState.HatchHouse;
    }
    protected override void ChangeStateAtProcess(int index)
    {
        switch (index)
        {
            case 0:
                TaskState.Instance.disableRetrunButton = true;
                TaskState.Instance.hideHomeInHatchery = true;
                TaskState.Instance.hideWarehouseInHatchery = true;
                TaskState.Instance.untouchablePanelControllerMask = true;
                HatchHouseUIManager.Instance.disableClickDollExceptFirstOne = true;
                break;
            case 1:// 直接屏蔽娃娃的指引直接让玩家孵化
                directlyHideFingerInHatcheryBeforeHatchAinm = true;
                HatchHouseUIManager.Instance.disableClickDollExceptFirstOne = true;
                break;
            case 2:
                TaskState.Instance.untouchablePanelControllerMask = false;
                HatchHouseUIManager.Instance.disableClickAccButton = false;
                HatchHouseUIManager.Instance.disableClickDollInHatcheryWhenGuide = true;
                HatchHouseUIManager.Instance.disableAllDollList = true;
                directlyHideFingerInHatcheryBeforeHatchEndAinm = true;
                break;
            case 3: // 在此期间加速到娃娃自动回仓库
                TaskState.Instance.disableRetrunButton = false;
                TaskState.Instance.hideWarehouseInHatchery = false;
                HatchHouseUIManager.Instance.disableAllDollList = true;
                break;
            case 4:
                HatchHouseUIManager.Instance.disableAllDollList = false;
                HatchHouseUIManager.Instance.disableClickDollExceptFirstOne = false;
                break;
        }
    }
    protected override void ChangeActionAtProcess(int index)
    {
        GObject target = null;
        switch (index)
        {
            case 0:
                // With an empty doll list, step 0 shows no finger and the list is not made
                // touchable.
                if (HatchHouseUIManager.Instance.dollList.numChildren > 0)
                {
                    ShowGuide();
                }
                break;
            case 1:
                if (TipUIManager.Instance.CurrentPanelController is DollInfoPanelController)
                {
                    target = ((DollInfoPanelController)TipUIManager.Instance.CurrentPanelController).hatchButton;
                    GuideMaskManager.Instance.ShowFinger(target, new Vector2(target.width * 0.5f, target.height * 0.5f));
                }
                else
                {
                    // If the doll info panel is not open, stepping back reruns the full setter for
                    // step 0, which reapplies its flags and points the finger at the first doll
                    // again.
                    CurrentProcessIndex--;
                }
                break;
            case 2:
                GuideMaskManager.Instance.HideFinger();
                // From step 2 on, the doll list cannot be touched.
                HatchHouseUIManager.Instance.dollList.touchable = false;
                if (directlyHideFingerInHatcheryBeforeHatchAinm)// 直接跳过公仔孵化的过程
                {
                    // The accelerate button stays disabled until OnHatchAnimEnd enables it again.
                    HatchHouseUIManager.Instance.disableClickAccButton = true;
                    HatchHouseUIManager.Instance.OnHatchAnimEnd += OnHatchAnimEnd;
                    HatchHouseUIManager.Instance.OnHatchTimeEnd += OnHatchTimeEnd;
                    HatchHouseUIManager.Instance.OnClickAccButtonInHatchery += OnClickAccButtonInHatchery;
                }
                else
                {
                    HatchHouseUIManager.Instance.OnHatcheryPanelShowed += OnHatcheryPanelShowed;
                    HatchHouseUIManager.Instance.OnHatchTimeEnd += OnHatchTimeEnd;
                }
                break;
            case 3:
                if (directlyHideFingerInHatcheryBeforeHatchEndAinm)
                {
                    HatchHouseUIManager.Instance.OnHatchEndDollArrvieWarehouse += OnHatchEndDollArrvieWarehouse;
                }
                else
                {
                    OnHatchEndDollArrvieWarehouse();
                }
                break;
            case 4:
                GuideMaskManager.Instance.HideFinger();
                break;
        }
    }

    private void ShowGuide()
    {
        GObject firstDollItem = HatchHouseUIManager.Instance.dollList.GetChildAt(0);
        // The finger sits 20 units left of the first doll item's origin.
        GuideMaskManager.Instance.ShowFinger(firstDollItem, new Vector2(-20, 0));// 孵化第一个娃娃
        HatchHouseUIManager.Instance.dollList.touchable = true;
    }
    private void OnHatchTimeEnd(GComponent hatcheryCom)
    {
        GuideUIManager.Instance.ShowPanel("点击孵化完成吧！");
    }
    void OnHatcheryPanelShowed()
    {
        GComponent hatcheryCom;
        if (HatchHouseUIManager.Instance.GetFirstHatcheryComWithDoll(out hatcheryCom))
        {
            // Child "n5" of the hatchery component is the button the finger points at. The offset
            // is the centre minus 20 on each axis, for example (20, 10) for an 80 by 60 button.
            GObject accerlateButton = hatcheryCom.GetChild("n5");
            GuideMaskManager.Instance.ShowFinger(accerlateButton, new Vector2(accerlateButton.width * 0.5f - 20f, accerlateButton.height * 0.5f - 20f));
            // This subscription is added only when a hatchery holding a doll is found.
            HatchHouseUIManager.Instance.OnClickAccButtonInHatchery += OnClickAccButtonInHatchery;
        }
    }
    void OnHatchAnimEnd(GComponent hatcheryCom)
    {
        GuideUIManager.Instance.ShowPanel("点击加速按钮免费加速吧！");
        GObject accerlateButton = hatcheryCom.GetChild("n5");
        GuideMaskManager.Instance.ShowFinger(accerlateButton, new Vector2(accerlateButton.width * 0.5f - 20f, accerlateButton.height * 0.5f - 20f));
        // This re-enables the accelerate button that step 2 disabled.
        HatchHouseUIManager.Instance.disableClickAccButton = false;
    }
    void OnHatchEndDollArrvieWarehouse()
    {
        // Calling the base version directly bypasses this class's silenced ShowTask.
        base.ShowTask(); //显示提示
        HatchHouseUIManager.Instance.ShowWarehouseButton(true);
        GObject warehouseCom = HatchHouseUIManager.Instance.warehouseCom;
        GuideMaskManager.Instance.ShowFinger(warehouseCom, new Vector2(warehouseCom.width * 0.5f, warehouseCom.height * 0.5f));
    }
    void OnClickAccButtonInHatchery()
    {
        // This expects the accelerate panel to be the current tip panel.
        var controller = TipUIManager.Instance.CurrentPanelController as AcceleratePanelController;
        GuideMaskManager.Instance.ShowFinger(controller.accButtonByMoney, new Vector2(controller.accButtonByMoney.width * 0.5f, controller.accButtonByMoney.height * 0.5f));
        // The doll-accelerate button, the close button and the panel mask are locked, leaving the
        // money-accelerate button as the target.
        controller.accButtonByDoll.touchable = false;
        controller.closeButton.touchable = false;
        TipUIManager.Instance.maskGraph.touchable = false;
    }
}
