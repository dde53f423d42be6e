/*
 * Runs the catch-doll guide on the Main panel. The events "clickArrowOrCatchButton", "getDoll" and
 * "clickHatcheryButton" each advance the task only from steps 0, 1 and 2 respectively. Each step
 * sets TaskState flags that hide or disable Main panel controls and moves the guide finger.
 * Nothing is shown until the Main panel has been entered. At step 2 the task either waits for
 * MainUI's doll-move events or shows the hatchery button at once.
 */
using UnityEngine;

public class CatchDollTask : BaseTask
{
    /// <summary>
    /// This is set on the first Main panel entry and never cleared, so text requests made by the
    /// setter before then are dropped.
    /// </summary>
    bool hasEnterPanel = false;
    /// <summary>
    /// This is set at steps 0 and 1, so normally step 2 waits for the doll animation. It stays
    /// false when a task restored at step 2 never ran those steps, and then step 2 acts at once.
    /// </summary>
    bool directlyHideHatchery = false;
    // 隐藏孵化按钮，屏蔽控制按钮，公仔直接移入车内

    public CatchDollTask(TaskManager taskManager, TaskData taskData, bool isNative) : base(taskManager, taskData, isNative)
    {
    }

    protected override void DoProcess(params object[] datas)
    {

        // Each event counts only at its own step, so repeated or out-of-order events are ignored.
        if (Equals(datas[0], "clickArrowOrCatchButton") && CurrentProcessIndex == 0)
        {
            CurrentProcessIndex++;
        }
        else if (Equals(datas[0], "getDoll") && CurrentProcessIndex == 1)
        {
            CurrentProcessIndex++;
        }
        else if (Equals(datas[0], "clickHatcheryButton") && CurrentProcessIndex == 2)
        {
            CurrentProcessIndex++;
        }

    }

    public override void ShowTask()
    {
        if (!hasEnterPanel)
        {
            return;
        }
        else if (CurrentProcessIndex == 2 && directlyHideHatchery)  // 第三步前要等公仔移入，所以直接跳过移入孵化屋的过程
        {
            // The base display is deferred until the doll starts moving, and this subscription is
            // not removed here.
            MainUI.Instance.OnDollMoveToHatchery += base.ShowTask;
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
        if (state == CurrentPanelState.Main)
        {
            // Entering the panel is recorded as a side effect of the panel check.
            hasEnterPanel = true;
        }
        return state == CurrentPanelState.Main;
    }

    protected override void ChangeStateAtProcess(int index)
    {
        switch (index)
        {
            case 0:
                TaskState.Instance.disableRetrunButton = true;
                TaskState.Instance.highlightImageInMain = true;
                TaskState.Instance.hideControlledButtonInMain = true;
                TaskState.Instance.hideHatcheryButtonInMain = true;
                TaskState.Instance.canDirectCatch = true;
                directlyHideHatchery = true;
                break;
            case 1:
                TaskState.Instance.highlightImageInMain = false;
                directlyHideHatchery = true;
                break;
            case 2:
                TaskState.Instance.canDirectCatch = false;
                TaskState.Instance.hideHatcheryButtonInMain = false;
                break;
            // Step 3 gives back the return button that step 0 disabled.
            case 3:
                TaskState.Instance.disableRetrunButton = false;
                break;
        }
    }

    protected override void ChangeActionAtProcess(int index)
    {
        switch (index)
        {
            case 0:
                // The pick button is disabled so the player must first press the right arrow. The
                // finger offset is (-20% width, half height), for example (-20, 30) for a 100 by
                // 60 arrow.
                MainUI.Instance.RefreshButtons();
                MainUI.Instance.pickBtn.touchable = false;
                GuideMaskManager.Instance.ShowFinger(MainUI.Instance.arrowRight, new Vector2(-MainUI.Instance.arrowRight.width * 0.2f, MainUI.Instance.arrowRight.height * 0.5f));
                break;
            case 1:
                GuideMaskManager.Instance.ShowFinger(MainUI.Instance.pickBtn, new Vector2(0f, 0f));
                MainUI.Instance.pickBtn.touchable = true;
                // Clicking catch removes the finger without advancing the step, because the step
                // changes on "getDoll".
                MainUI.Instance.OnCatchButtonClicked += OnCatchButtonClicked;
                break;
            case 2:
                if (directlyHideHatchery)// 直接将娃娃放入车内
                {
                    // The hatchery button and its finger wait for MainUI's move and arrival
                    // events.
                    MainUI.Instance.OnDollMoveToHatchery += OnDollMoveToHatchery;
                    MainUI.Instance.OnDollMoveArriveHatchery += OnDollMoveArriveHatchery;
                }
                else
                {
                    // When there is no doll animation to wait for, both handlers run at once.
                    OnDollMoveToHatchery();
                    OnDollMoveArriveHatchery();
                }
                break;
            case 3:
                GuideMaskManager.Instance.HideFinger();
                // MainUI's event subscriptions are cleared before every arrow and the pick button
                // become touchable again.
                MainUI.Instance.ClearEvent();
                MainUI.Instance.arrowUp.touchable = MainUI.Instance.arrowDown.touchable =
                MainUI.Instance.arrowLeft.touchable = MainUI.Instance.arrowRight.touchable = MainUI.Instance.pickBtn.touchable = true;
                break;
        }
    }
    void OnCatchButtonClicked()
    {
        GuideMaskManager.Instance.HideFinger();
    }
    void OnDollMoveToHatchery()
    {
        MainUI.Instance.ShowHatcheryButton(true);
    }
    void OnDollMoveArriveHatchery()
    {
        GuideMaskManager.Instance.ShowFinger(MainUI.Instance.hatcheryButton, new Vector2(MainUI.Instance.hatcheryButton.width * 0.5f, MainUI.Instance.hatcheryButton.height * 0.5f));
        // All movement and pick controls are locked, so only the hatchery button can be used.
        MainUI.Instance.arrowUp.touchable = MainUI.Instance.arrowDown.touchable =
MainUI.Instance.arrowLeft.touchable = MainUI.Instance.arrowRight.touchable = MainUI.Instance.pickBtn.touchable = false;
    }

}
