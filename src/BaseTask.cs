/*
 * Tracks one tutorial task's steps and drives its guide UI. TaskManager raises OnTaskProcess
 * events, and only the task with the matching ID handles one. Its DoProcess override then moves
 * CurrentProcessIndex forward, and the setter applies that step's TaskState flags and UI actions
 * before it either shows the step's description or completes the task. The constructor adds the
 * task to the manager, but it gets no events until Register is called. Derived classes supply the
 * step hooks, CheckPanelState and DoProcess.
 */
using System;
using UnityEngine;

public class BaseTask
{
    /// <summary>
    /// The step index lives in this data object rather than in a field, so progress moves with
    /// whatever the manager saves or loads.
    /// </summary>
    public TaskData taskData;

    public readonly bool isNative;

    protected TaskManager taskManager;

    public BaseTask(TaskManager taskManager, TaskData taskData, bool isNative)
    {
        this.taskManager = taskManager;
        this.taskData = taskData;
        this.isNative = isNative;
        // Building a task adds it to the manager as a side effect, but it does not subscribe to
        // events.
        taskManager.AddTask(this);
    }
    public bool HasNextTask => taskManager.HasNextTask(taskData.nextTaskID);

    // 当前进度
    public int CurrentProcessIndex
    {
        get => taskData.currentProcessIndex;
        // Order matters: the state flags are applied first, then the UI action, then completion or
        // display is chosen. With three descriptions, the values 0 to 2 show descriptions[value],
        // and 3 completes the task.
        protected set
        {
            taskData.currentProcessIndex = value;
            ChangeStateAtProcess(taskData.currentProcessIndex);
            ChangeActionAtProcess(taskData.currentProcessIndex);
            // 下标 == 描述数量 任务完成
            if (taskData.currentProcessIndex == taskData.descriptions.Count)
            {
                // An index equal to the description count is past the last text, so ShowTask must
                // not run here because it would index out of range.
                OnComplete();
            }
            else
            {
                ShowTask();
            }
        }
    }
    // 需要在各派生类覆盖下面两个虚函数
    protected virtual void ChangeStateAtProcess(int index)
    {
    }
    protected virtual void ChangeActionAtProcess(int index)
    {
    }

    // 默认情况下的操作完成
    protected virtual void OnComplete()
    {
        // The next task is activated only if the manager holds it, while this task is deactivated
        // whenever a next ID exists.
        if (HasNextTask)
        {
            if (taskManager.ContainsTask(taskData.nextTaskID))
            {
                taskManager.SetTaskActive(taskData.nextTaskID, true);
                GuideUIManager.Instance.CurGuideId = taskData.nextTaskID;
            }
            taskManager.SetTaskActive(taskData.taskID, false);
            // A next task that is not native is written out explicitly here.
            if (!taskManager.isTaskNative(taskData.nextTaskID))
            {
                taskManager.SaveNotNativeTask(taskData.nextTaskID); //设置下一个已经Active的假新手手动写入json
            }

            taskManager.ShowTasks(); //新手任务在此处开始第一步
        }
        else
        {
            GuideUIManager.Instance.ClosePanel();
        }
    }
    // 逻辑上的任务注册
    public void Register()
    {
        // Each Register call adds one more subscription, so pair every call with Unregister to
        // avoid handling events twice.
        taskManager.OnTaskProcess += OnTaskProcess;
        taskManager.OnEnterPanel += OnEnterPanel;
    }

    // 逻辑上的任务注销
    public void Unregister()
    {
        taskManager.OnTaskProcess -= OnTaskProcess;
        taskManager.OnEnterPanel -= OnEnterPanel;
    }

    #region Event Process
    public void OnTaskProcess(int taskID, params object[] datas)
    {
        // Every registered task receives every event, so this ID check keeps each task to its own
        // events.
        if (taskData.taskID == taskID)
        {
            DoProcess(datas);
            // Saving follows DoProcess, so any step change it made is included.
            taskManager.SaveActiveTask();
        }
    }
    protected void OnEnterPanel(CurrentPanelState state)
    {
        // Re-entering the right panel shows the current step again and reruns its action, which
        // restores finger guides that were lost when the panel closed.
        if (CheckPanelState(state))
        {
            // 进入正确面板后显示任务
            ShowTask();
            //改变行为
            ChangeActionAtProcess(CurrentProcessIndex);
        }
    }
    /// <summary>
    /// Returning false by default means a task without an override never reacts to panel changes.
    /// </summary>
    protected virtual bool CheckPanelState(CurrentPanelState state)
    {
        // 覆盖该函数来判断是否是当前任务需要监听的面板
        return false;
    }
    #endregion

    #region Outer Change
    // 显示
    // 在对应面板显示，在移除引导过程中不会显示
    public virtual void ShowTask()
    {
        // Once any task sets isGuideComplete, no further guide text appears for any task.
        if (TaskState.Instance.isGuideComplete)
        {
            return;
        }
        // 显示原生任务的引导文字
        if (taskManager.isTaskNative(taskData.taskID))
        {
            GuideUIManager.Instance.ShowPanel(taskData.descriptions[CurrentProcessIndex]);
            // The step's flags are applied again here, so redisplaying a step after a panel change
            // restores its TaskState settings.
            ChangeStateAtProcess(CurrentProcessIndex);
        }
    }

    // 中断任务引导
    public void HideTask()
    {
        // 中断原生任务的引导文字显示
        if (taskManager.isTaskNative(taskData.taskID))
        {
            GuideUIManager.Instance.ClosePanel();
        }
    }
    #endregion

    // 写成虚函数方便继承防止需要在过程推进执行特殊操作
    protected virtual void DoProcess(params object[] datas)
    {
        // The base version only logs, so a subclass that does not override it never advances.
        Debug.LogFormat("task id {0} is processing", taskData.taskID);
    }
}
