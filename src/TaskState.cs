/*
 * Stores the tutorial guide's flags as JSON in taskState.json under
 * Application.persistentDataPath, using Unity's JsonUtility. Instance reads the file on first
 * access and falls back to a new object with every flag false. SaveData writes the current
 * instance, so flag changes persist only when a caller invokes it.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 对新手引导状态的存档
/// </summary>
[System.Serializable]
public class TaskState
{
    private static TaskState instance;

    // 1.禁用返回按钮
    public bool disableRetrunButton;
    // 2.隐藏喜欢TASK_LIKE_PANEL的提交按钮
    public bool hideSubmitButtonInLikePanel;
    // 3.禁用在喜欢面板右上角的叉叉按钮的点击
    public bool diableClickCancelInLikePanel;
    // 4.进入喜欢面板就展示提交按钮
    public bool showSubmitButtonDirectlyInLikePanel;
    // 5.主界面要高亮的物体
    public bool highlightImageInMain;
    // 6.隐藏主界面要操控的娃娃物体
    public bool hideControlledButtonInMain;
    // 7.隐藏主界面要点击的孵化屋按钮
    public bool hideHatcheryButtonInMain;
    // 8.可以出直接抓取到的娃娃
    public bool canDirectCatch;
    // 9.隐藏孵化屋内的home按钮
    public bool hideHomeInHatchery;
    // 10.隐藏孵化屋内的仓库按钮
    public bool hideWarehouseInHatchery;
    // 11.
    public bool untouchableAddInHatchery;
    // 12.暗区显示无法点击故事面板
    public bool untouchablePanelControllerMask;
    // 13.新手引导走完所有步骤
    public bool isGuideComplete;
    // 14.禁用孵化屋内的home和仓库按钮
    public bool disableHomeAndWarehouseButtonInHatchery;

    /// <summary>
    /// The constructor is private, so instances come only from Instance or from JSON
    /// deserialisation.
    /// </summary>
    private TaskState() { }

    public static TaskState Instance
    {
        get
        {
            if(instance == null)
            {
                instance = LoadData();
                if(instance == null)
                {
                    instance = new TaskState();
                }
            }
            return instance;
        }
    }

    public static void SaveData()
    {
        string filePath = Path.Combine(Application.persistentDataPath, "taskState.json");
        string jsonData = JsonUtility.ToJson(instance);

        File.WriteAllText(filePath, jsonData);
    }

    private static TaskState LoadData()
    {
        string filePath = Path.Combine(Application.persistentDataPath, "taskState.json");
        if (File.Exists(filePath))
        {
            string jsonData = File.ReadAllText(filePath);
            // Fields absent from the stored JSON keep their default value of false.
            return JsonUtility.FromJson<TaskState>(jsonData);
        }
        // 默认值
        return null;
    }
}
