/*
 * Loads guide task rows from a comma-separated text resource into task objects and restores the
 * saved active tasks from guide.json in persistent storage, falling back to task 1. Activation
 * applies only to tasks flagged native; active ones are kept in activeTasks, and each save method
 * writes their ids and step indexes to guide.json before calling TaskState.SaveData. Task progress
 * and panel openings are passed on to subscribers through the two events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// <see cref="TaskManager.OnTaskProcess"/>
/// </summary>
public delegate void TaskCompleteAction(int taskID, params object[] datas);
public delegate void EnterPanelAction(CurrentPanelState state);
/// <summary>
/// 任务管理器
/// </summary>
public class TaskManager
{
    /// <summary>
    /// Read by LoadActiveTask, written by the three save methods and deleted by DeleteTask.
    /// </summary>
    private string guidePath = Path.Combine(Application.persistentDataPath, "guide.json");
    /// <summary>
    /// 任务注册表
    /// </summary>
    public Dictionary<int, BaseTask> tasks = new Dictionary<int, BaseTask>();
    /// <summary>
    /// 激活任务字典
    /// </summary>
    private Dictionary<int, BaseTask> activeTasks = new Dictionary<int, BaseTask>();
    /// <summary>
    /// 任务完成委托事件
    /// </summary>
    public event TaskCompleteAction OnTaskProcess;
    /// <summary>
    /// 界面打开委托事件
    /// </summary>
    public event EnterPanelAction OnEnterPanel;
    public TaskManager()
    {
        // Runs during construction, so GuideUIManager.Instance must already be usable.
        InitData();
    }

    private void InitData()
    {
        // The table's first line is split into column names, the second line is skipped and data
        // rows start at the third. Columns: 0 task id, 2 next task id, 3 tips split by ';', 4 UI
        // data, 5 the isNative flag. A non-integer in column 0 or a non-bool in column 5 throws.
        var taskDataText = Resources.Load<TextAsset>(ResourcePathInfo.CREATEROLE_CONFIG_PATH+ "GuideData").text.Trim().Split('\n');
        var columnNames = taskDataText[0].Trim().Split(',');
        for (int i = 2; i < taskDataText.Length; i++)
        {
            var columns = taskDataText[i].Trim().Split(',');
            int taskId = int.Parse(columns[0]);
            int nextTaskId = 0;
            // A blank or non-numeric next task id leaves 0 instead of throwing.
            int.TryParse(columns[2], out nextTaskId);
            var tips = columns[3].Trim().Split(';').ToList();
            bool isNative= bool.Parse(columns[5].Trim());
            var taskData = new TaskData(taskId, tips, nextTaskId, 0);
            // Column 4 is handed to GuideUIManager to fill taskData before the task object is
            // created from it.
            GuideUIManager.Instance.ParseTaskData(taskData, columns[4].Trim());
            // Ids 1, 2, 3 and 9 get their own task classes and every other id gets a BaseTask. The
            // new object is not stored here; later lookups in tasks find it only if it has been
            // added there, for example through AddTask.
            if(taskId == 1)
                new LikeDollTask(this, taskData, isNative);
            else if (taskId == 2)
                new CatchDollTask(this, taskData, isNative);
            else if (taskId == 3)
                new HatcheryTask(this, taskData, isNative);
            else if (taskId == 9)
                new HatcheryReturnTask(this, taskData, isNative);
            else
                new BaseTask(this, taskData, isNative);
        }
        var taskFileData = LoadActiveTask();
        if (taskFileData != null)
        {
            // taskIDs and taskProcessIndexes are parallel lists paired by index. Ids that are not
            // registered are not activated but still set CurGuideId, so it ends at the last saved
            // id: saved [2, 9] leaves CurGuideId 9.
            for (int i = 0; i < taskFileData.taskIDs.Count; i++)
            {
                if (tasks.ContainsKey(taskFileData.taskIDs[i]))
                {
                    // A native id that appears twice in the file makes activeTasks.Add throw on
                    // its second entry.
                    SetTaskActive(taskFileData.taskIDs[i], taskFileData.taskProcessIndexes[i], true);
                }
                GuideUIManager.Instance.CurGuideId = taskFileData.taskIDs[i];
            }
        }
        else
        {
            // With no save file, task 1 starts at step 0. This throws if id 1 is not in tasks,
            // because isTaskNative indexes the dictionary.
            SetTaskActive(1, true);
        }
    }

    /// <summary>
    /// Checks only that the id is registered, so a next id left at 0 by a blank column returns
    /// false unless a task 0 exists.
    /// </summary>
    public bool HasNextTask(int taskID)
    {
        return tasks.ContainsKey(taskID);
    }

    #region 文件数据操作
    public TaskFileData LoadActiveTask()
    {
        if (File.Exists(guidePath))
        {
            return JsonUtility.FromJson<TaskFileData>(File.ReadAllText(guidePath));
        }
        return null;
    }

    /// <summary>
    /// Replaces the whole file with currentID at step 0, which drops any other active tasks.
    /// </summary>
    public void SaveActiveTask(int currentID)
    {
        TaskFileData taskFileData = new TaskFileData();
        taskFileData.taskIDs.Add(currentID);
        taskFileData.taskProcessIndexes.Add(0);
        string json = JsonUtility.ToJson(taskFileData);
        File.WriteAllText(guidePath, json);
        TaskState.SaveData();
    }

    public void SaveActiveTask()
    {
        // With nothing active, nothing is written and the previous file stays.
        if (activeTasks != null && activeTasks.Count > 0)
        {
            TaskFileData taskFileData = new TaskFileData();
            foreach (var activeTask in activeTasks)
            {
                taskFileData.taskIDs.Add(activeTask.Value.taskData.taskID);
                taskFileData.taskProcessIndexes.Add(activeTask.Value.taskData.currentProcessIndex);
            }
            string json = JsonUtility.ToJson(taskFileData);
            File.WriteAllText(guidePath, json);
            TaskState.SaveData();
        }
    }

    /// <summary>
    /// Appends taskID at step 0 after the active tasks, even when it is not native. On reload
    /// SetTaskActive ignores that id, but CurGuideId still ends on it.
    /// </summary>
    public void SaveNotNativeTask(int taskID)
    {
        TaskFileData taskFileData = new TaskFileData();
        if (activeTasks != null && activeTasks.Count > 0)
        {
           foreach (var activeTask in activeTasks)
            {
                taskFileData.taskIDs.Add(activeTask.Value.taskData.taskID);
                taskFileData.taskProcessIndexes.Add(activeTask.Value.taskData.currentProcessIndex);
            }
        }
        taskFileData.taskIDs.Add(taskID);
        taskFileData.taskProcessIndexes.Add(0);
        string json = JsonUtility.ToJson(taskFileData);
        File.WriteAllText(guidePath, json);
        TaskState.SaveData();
    }

    /// <summary>
    /// 引导任务类型是否原生
    /// </summary>
    public bool isTaskNative(int taskID)
    {
        // Throws KeyNotFoundException for an id that is not registered.
        return tasks[taskID].isNative;
    }
    #endregion
    #region 基础操作
    /// <summary>
    /// 注册任务
    /// </summary>
    public void AddTask(BaseTask task)
    {
        // Dictionary.Add throws ArgumentException if the id is already registered.
        tasks.Add(task.taskData.taskID, task);
    }
    /// <summary>
    /// 移除任务
    /// </summary>
    public void RemoveTask(BaseTask task)
    {
        tasks.Remove(task.taskData.taskID);
    }
    /// <summary>
    /// 任务是否在此管理器中
    /// </summary>
    public bool ContainsTask(int taskID)
    {
        return tasks.ContainsKey(taskID);
    }

    /// <summary>
    /// 激活或打断任务
    /// </summary>
    public void SetTaskActive(int taskID, int processIndex, bool active)
    {
        // Tasks that are not native are ignored on both activation and interruption.
        if (isTaskNative(taskID))
        {
            if (active)
            {
                GuideUIManager.Instance.CurGuideId = taskID;
                // Throws if the task is already active. The step index is set before Register so
                // that Register sees the restored step.
                activeTasks.Add(taskID, tasks[taskID]);
                tasks[taskID].taskData.currentProcessIndex = processIndex;
                tasks[taskID].Register();
            }
            else
            {
                // Removing an id that is not active does nothing, but Unregister is still called.
                activeTasks.Remove(taskID);
                tasks[taskID].Unregister();
            }
        }
    }


    /// <summary>
    /// 激活或打断任务
    /// </summary>
    public void SetTaskActive(int taskID, bool active)
    {
        SetTaskActive(taskID, 0, active);
    }

    /// <summary>
    /// 显示所有任务提示
    /// </summary>
    public void ShowTasks()
    {
        foreach (var item in activeTasks)
        {
            item.Value.ShowTask();
        }
    }

    /// <summary>
    /// 隐藏所有任务提示
    /// </summary>
    public void HideTasks()
    {
        foreach (var item in activeTasks)
        {
            item.Value.HideTask();
        }
    }
    #endregion

    /// <summary>
    /// 事件派发
    /// </summary>
    public void DispatchEvent(int taskID,params object[] datas)
    {
        // With no subscribers the event is skipped.
        OnTaskProcess?.Invoke(taskID,datas);
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public void EnterPanel(CurrentPanelState state)
    {
        OnEnterPanel?.Invoke(state);
    }
    /// <summary>
    /// 删除任务列表
    /// </summary>
    public void DeleteTask()
    {
        // Only the files are deleted; tasks and activeTasks in memory stay as they are. The next
        // TaskManager, finding no guide.json, starts again at task 1.
        if (File.Exists(guidePath))
        {
            File.Delete(guidePath);
        }
        var loginPath = Path.Combine(Application.persistentDataPath, "login.txt");
        if (File.Exists(loginPath))
        {
            File.Delete(loginPath);
        }
        var taskStatePath = Path.Combine(Application.persistentDataPath, "taskState.json");
        if (File.Exists(taskStatePath))
        {
            File.Delete(taskStatePath);
        }
    }


}
