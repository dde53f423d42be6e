/*
 * Runs the favourites guide on the like panel. The events "clickLikeDoll", "clickSubmitButton" and
 * "clickConfirmButton" advance the task from steps 0, 1 and 2 in turn. Step 0 creates a hint
 * component at the screen centre and step 1 disposes of it. Step 2 points at the result confirm
 * button only while the result panel is open. When the task completes it also asks the manager to
 * hide tasks.
 */
using FairyGUI;
using UnityEngine;

public class LikeDollTask : BaseTask
{
    /// <summary>
    /// This holds the hint component created at step 0 so that a later step can dispose of it.
    /// </summary>
    GComponent hintComp;
    public LikeDollTask(TaskManager taskManager, TaskData taskData, bool isNative) : base(taskManager, taskData, isNative)
    {

    }
    protected override void DoProcess(params object[] datas)
    {
        if (Equals(datas[0], "clickLikeDoll") && CurrentProcessIndex == 0)
        {
            CurrentProcessIndex++;
        }
        else if (Equals(datas[0], "clickSubmitButton") && CurrentProcessIndex == 1)
        {
            CurrentProcessIndex++;
        }
        else if (Equals(datas[0], "clickConfirmButton") && CurrentProcessIndex == 2)
        {
            CurrentProcessIndex++;
        }
    }
    protected override void OnComplete()
    {
        base.OnComplete();
        // HideTasks runs after the base completion, so it follows any ShowTasks call made there.
        taskManager.HideTasks();
    }
    protected override bool CheckPanelState(CurrentPanelState state)
    {
        return state == CurrentPanelState.LikePanel;
    }
    protected override void ChangeStateAtProcess(int index)
    {
        switch (index)
        {
            case 0:
            // Any index not handled below takes the step 0 settings.
            default:
                TaskState.Instance.disableRetrunButton = true;
                TaskState.Instance.hideSubmitButtonInLikePanel = true;
                break;
            case 1:
                TaskState.Instance.diableClickCancelInLikePanel = true;
                TaskState.Instance.showSubmitButtonDirectlyInLikePanel = true;
                TaskState.Instance.hideSubmitButtonInLikePanel = false;
                break;
            case 2:
                TaskState.Instance.diableClickCancelInLikePanel = false;
                TaskState.Instance.disableRetrunButton = false;
                break;
            case 3:
                TaskState.Instance.showSubmitButtonDirectlyInLikePanel = false;
                break;
        }

    }
    protected override void ChangeActionAtProcess(int index)
    {
        switch (index)
        {
            case 0:
            // Any unknown index also rebuilds the hint and the first-doll finger.
            default:
                // The hint object is created each time step 0 runs (again when the panel is shown
                // after a return to the login screen), so an earlier one is released first.
                if (hintComp != null)
                {
                    hintComp.Dispose();
                }
                hintComp = UIPackage.CreateObject("娃娃机", "提示按钮").asCom;
                GRoot.inst.AddChild(hintComp);
                // The hint is placed at half the root size, for example (568, 320) on a 1136 by
                // 640 root.
                hintComp.position = new Vector2(GRoot.inst.width / 2, GRoot.inst.height / 2);
                // The finger is shown only if the favourites panel has been built. It targets
                // child "n3" of the first upper doll.
                if (FavouritePanelUI.Instance.PanelCom != null)
                {
                    GObject collectedDoll = FavouritePanelUI.Instance.upperDollsList.GetChildAt(0).asCom.GetChild("n3");
                    GuideMaskManager.Instance.ShowFinger(collectedDoll, new Vector2(collectedDoll.width * 0.5f, collectedDoll.height * 0.5f));
                }
                FavouritePanelUI.Instance.RefreshUpperPanel();
                break;
            case 1:
                if (hintComp != null)
                {
                    hintComp.Dispose();
                }
                FavouritePanelUI.Instance.ShowSubmitButtonAndFinger();
                GuideMaskManager.Instance.HideFinger();
                break;
            case 2:
                // Outside the result panel the finger is only hidden.
                if (FavouritePanelUI.Instance.isInResultPanel)
                {
                    if (FavouritePanelUI.Instance.resultConfirmButton != null)
                    {
                        GObject resultConfirmButton = FavouritePanelUI.Instance.resultConfirmButton;
                        GuideMaskManager.Instance.ShowFinger(resultConfirmButton, new Vector2(resultConfirmButton.width * 0.5f, resultConfirmButton.height * 0.5f));
                        // Re-choosing is locked so that confirm is the only choice, and step 3
                        // unlocks it.
                        FavouritePanelUI.Instance.reChooseButton.touchable = false;
                    }
                    FavouritePanelUI.Instance.panelBackButton.touchable = true;
                }
                else
                {
                    GuideMaskManager.Instance.HideFinger();
                }
                break;
            case 3:
                // This restores the re-choose button that was locked at step 2.
                FavouritePanelUI.Instance.reChooseButton.touchable = true;
                GuideMaskManager.Instance.HideFinger();
                break;
        }
    }
}
