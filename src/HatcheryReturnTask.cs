/*
 * Runs a single step in the hatch house: "clickReturnInHatchery" at step 0 moves the task to step
 * 1. Step 1 marks the whole guide complete in TaskState, so BaseTask.ShowTask stops showing text
 * for every task after that.
 */
using FairyGUI;
using UnityEngine;

public class HatcheryReturnTask : BaseTask
{
    public HatcheryReturnTask(TaskManager taskManager, TaskData taskData, bool isNative) : base(taskManager, taskData, isNative)
    {
    }

    protected override void DoProcess(params object[] datas)
    {
        if (Equals(datas[0], "clickReturnInHatchery") && CurrentProcessIndex == 0)
        {
            CurrentProcessIndex++;
        }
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
                // Home is shown again but stays disabled along with the warehouse button, so
                // return is the only way out.
                TaskState.Instance.hideHomeInHatchery = false;
                TaskState.Instance.disableHomeAndWarehouseButtonInHatchery = true;

                break;
            case 1:
                TaskState.Instance.hideControlledButtonInMain = false;
                // Main panel controls come back and the global guide-complete flag is set
                // together.
                TaskState.Instance.isGuideComplete = true;
                TaskState.Instance.disableHomeAndWarehouseButtonInHatchery = false;
                break;
        }
    }

    protected override void ChangeActionAtProcess(int index)
    {
        switch (index)
        {
            case 0:
            // Any index other than 1 points the finger at the return button.
            default:
                GObject returnButton = HatchHouseUIManager.Instance.returnButton;
                GuideMaskManager.Instance.ShowFinger(returnButton, new Vector2(0f, 0f));
                // Active tasks are saved every time this step is shown, not only when it advances.
                taskManager.SaveActiveTask();
                break;
            case 1:
                MainUI.Instance.SHowRefreshButton(true);
                GuideMaskManager.Instance.HideFinger();
                break;
        }
    }
}
