/*
 * Manages the guide prompt panel and the guide id that the player must complete next.
 * ParseTaskData records task ids per panel state, and JudgeIsNeedGuide later checks the current id
 * against that record. ShowPanel disposes any earlier panel, builds a new one, starts the expand
 * animation and schedules one AutoFold after waitTime seconds. isExpanding blocks overlapping
 * transitions, and isExpandPhase decides whether a click folds or expands the panel. While
 * OnPanelShowed is set, CanHandle is false, so clicks and the auto-fold do nothing until the first
 * expand finishes, invokes the callback and clears it.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
/*
 * 引导类,用于显示和关闭引导,和修改引导内容
 */
public class GuideUIManager
{
    private int curGuideId;//当前需要完成的引导id
    public Action OnPanelShowed;

    private float currentTime;

    /// <summary>
    /// 引导文字是否没有播放完
    /// </summary>
    private bool isExpanding;
    /// <summary>
    /// True from the start of an expand until a fold begins; ClickGuideButton uses it to choose the
    /// direction of the next animation.
    /// </summary>
    private bool isExpandPhase;
    private string textStr;
    public GComponent guideComp;
    public GComponent guideButton;
    private GImage bgTaskImage;
    private Transition showImageTransition;
    private Transition showTextTransition;
    private GTextField guideText;
    /// <summary>
    /// Seconds from ShowPanel until the one-shot AutoFold runs.
    /// </summary>
    private float waitTime = 5f;

    public int CurGuideId
    {
        get { return curGuideId; }
        set { curGuideId = value; }
    }

    private Dictionary<int, BaseTask> tasksById = new Dictionary<int, BaseTask>();
    /// <summary>
    /// Filled by ParseTaskData and read by JudgeIsNeedGuide; one id can appear more than once if it
    /// is parsed twice.
    /// </summary>
    private Dictionary<CurrentPanelState,List<int>> taskIdsByPanel = new Dictionary<CurrentPanelState, List<int>>();
    
    private static GuideUIManager instance;
    public static GuideUIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuideUIManager();
            }
            return instance;
        }
    }

    public bool CanHandle
    {
        get { return OnPanelShowed==null; }
    }

	public void ParseTaskData(TaskData taskData,string currentPanelState)
	{
        // An unknown name logs an error and keeps this default, so the task is still filed under
        // LikePanel.
        CurrentPanelState curPanelState=CurrentPanelState.LikePanel;
        if (currentPanelState == "LikePanel")
	    {
	        curPanelState = CurrentPanelState.LikePanel;
	    }
        else if (currentPanelState == "Main")
	    {
	        curPanelState = CurrentPanelState.Main;
	    }
        else if (currentPanelState == "Machine")
	    {
	        curPanelState = CurrentPanelState.Machine;
	    }
        else if (currentPanelState == "HatchHouse")
	    {
	        curPanelState = CurrentPanelState.HatchHouse;
	    }
        else if (currentPanelState == "WareHouse")
	    {
	        curPanelState = CurrentPanelState.WareHouse;
	    }
        else if (currentPanelState == "Home")
	    {
	        curPanelState = CurrentPanelState.Home;
	    }
        else
	    {
	        Debug.LogErrorFormat("CurrentPanelState解析错误！");
	    }

        if (taskIdsByPanel.ContainsKey(curPanelState))
	    {
	        taskIdsByPanel[curPanelState].Add(taskData.taskID);
	    }
	    else
	    {
	        taskIdsByPanel.Add(curPanelState,new List<int>()
	        {
	            {taskData.taskID}
	        });
	    }
        
	}

    public void SetCurGuideIDToFile(bool save)
    {
        //将id完成引导集合记录该引导的进度加1
        PersistentMode.instance.taskManager.tasks[curGuideId].taskData.currentProcessIndex++;
        curGuideId = PersistentMode.instance.taskManager.tasks[curGuideId].taskData.nextTaskID;//取下一条引导的id
        if (save)
        {
            // Only the new id is saved; without save the move to the next task stays in memory
            // only.
            PersistentMode.instance.taskManager.SaveActiveTask(curGuideId);
        }
    }

    /// <summary>
    /// 引导是否全部完成
    /// </summary>
    public bool GuideComplete
    {
        get
        {
            return TaskState.Instance.isGuideComplete;
        }
    }
    /// <summary>
    /// 显示引导界面
    /// </summary>
    /// <param name="text">显示文字</param>
    public void ShowPanel(string text)
    {
        if (GuideComplete)
        {
            ClosePanel();
            return;
        }
        // Closing first disposes the previous panel and drops its timer and event handler, so
        // ClosePanel is never subscribed twice.
        ClosePanel();
        NetworkStatusManager.instance.OnNeedReloginOrReconnect += ClosePanel;

        isExpanding = false;
        isExpandPhase = false;
        textStr = text;
        guideComp = UIPackage.CreateObject("娃娃机", "task").asCom;
        // The display object goes straight onto the stage, not under GRoot.
        Stage.inst.AddChild(guideComp.displayObject);
        UIUtility.AdjustScreenSize(guideComp, false);
        guideComp.position = new Vector2(0, 120);

        showImageTransition = guideComp.GetTransition("t0");
        showTextTransition = guideComp.GetTransition("t1");

        bgTaskImage = guideComp.GetChild("n1").asImage;
        guideText = guideComp.GetChild("n2").asTextField;
        guideText.text = text;
        guideButton = guideComp.GetChild("n5").asCom;
        guideButton.onClick.Set(ClickGuideButton);

        bgTaskImage.visible = false;
        guideText.visible = false;

        ExpandTask();
        Timers.inst.Add(waitTime, 1, AutoFold);
    }

    /// <summary>
    /// 用于缩放任务图片并显示任务文字
    /// </summary>
    private void ExpandTask()
    {
        if (isExpanding)
        {
            return;
        }
        showImageTransition.Stop();
        bgTaskImage.visible = true;
        guideText.visible = true;

        // The "text" tween is given a target width of the text width plus 150 and a height of 80,
        // so a text 300 wide expands to 450.
        showTextTransition.SetValue("text", guideText.textWidth + 150, 80);
        isExpandPhase=true;
        isExpanding = true;
        showTextTransition.Play(() =>
        {
            // The callback runs once, after the first completed expand, and clearing it makes
            // CanHandle true again.
            if (OnPanelShowed != null)
            {
                OnPanelShowed();
                OnPanelShowed = null;
            }
            isExpanding = false;
        });
    }

    /// <summary>
    /// 用于逆序缩放任务图片并隐藏任务文字
    /// </summary>
    private void FoldTask()
    {
        if (isExpanding)
        {
            return;
        }
        guideText.TweenFade(0f, 0.1f);
        isExpanding = true;
        isExpandPhase = false;
        currentTime = 0;
        // Removing the pending auto-fold stops a second fold from running after a manual one.
        Timers.inst.Remove(AutoFold);
        showTextTransition.PlayReverse(() =>
        {
            isExpanding = false;
            // After folding, the image transition is played int.MaxValue times, so it keeps
            // looping until ExpandTask stops it.
            showImageTransition.Play(int.MaxValue, 0, null);
        });
    }
    /// <summary>
    /// 自动折叠
    /// </summary>
    /// <param name="param"></param>
    void AutoFold(object param)
    {
        // The timer was added with one repeat, so returning here leaves the panel expanded for
        // good unless it is clicked.
        if (!CanHandle)
        {
            return;
        }
        guideText.TweenFade(0f, 0.1f);
        isExpandPhase = false;
        showTextTransition.PlayReverse(() =>
        {
            showImageTransition.Play(int.MaxValue, 0, null);
        });
        currentTime = 0;
        Timers.inst.Remove(AutoFold);
    }

    /// <summary>
    /// 点击按钮打开或关闭提示框
    /// </summary>
    private void ClickGuideButton()
    {
        if (!CanHandle)
        {
            return;
        }
        if (isExpandPhase)
        {
            FoldTask();
        }
        else
        {
            ExpandTask();
        }
    }
    /// <summary>
    /// 关闭引导界面
    /// </summary>
    public void ClosePanel()
    {
        // A null guard makes ClosePanel a no-op when no panel is open, so ShowPanel can call it
        // every time.
        if (guideComp == null)
            return;
        Timers.inst.Remove(AutoFold);
        guideComp.Dispose();
        guideComp = null;
        NetworkStatusManager.instance.OnNeedReloginOrReconnect -= ClosePanel;
    }

    /// <summary>
    /// 更改引导文字的内容，如果修改的内容在显示缩小状态则放大显示
    /// </summary>
    /// <param name="text"></param>
    public void ChangeGuideText(string text)
    {
        // guideText must already exist from an earlier ShowPanel; the panel is then rebuilt with
        // the new text and expanded again.
        guideText.text = text;
        this.ShowPanel(guideText.text);
    }
    /// <summary>
    /// 判断当前界面能否打开当前引导
    /// </summary>
    /// <param name="curPanelStata"></param>
    public bool JudgeIsNeedGuide( CurrentPanelState curPanelStata)
    {
      List<int> taskList;
      // A panel with no registered ids leaves taskList null, and the method returns false.
      taskIdsByPanel.TryGetValue(curPanelStata, out taskList);
        if (taskList!=null&&taskList.Count>0)
        {
            if (taskList.Contains(curGuideId))
            {
                return true;
            }
            return false;
        }

      return false;
    }

    public BaseTask GetCurBaseTask()
    {
        return PersistentMode.instance.taskManager.tasks[curGuideId];
    }
}
