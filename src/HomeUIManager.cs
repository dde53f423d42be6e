/*
 * Runs the home screen as a lazily created singleton. Init logs an entry event and saves the
 * current game mode and table flag. It then builds the FairyGUI home panel, switches the camera to
 * Normal and spawns a HomeController that owns the home scene. The panel's mode buttons and doll
 * tips call into that controller. The back button logs the stay time, destroys the panel and
 * controller, restores the saved mode in the build-index-1 scene and reopens the house panel named
 * at entry.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class HomeUIManager{
	private static HomeUIManager instance;

	private GComponent homeCom;//家园的FGUI组件
	public GButton homeBackBtn;

	private GComponent gBtnCom;

	//机器/娃娃提示相关
	private GGraph bgImage;
	private GComponent tipsCom;
	private GButton dollTipsCloseBtn;
	private GTextField dollTipsNameText;
	private GTextField dollTipsDescriptionText;
	public GComponent dollTipsCom;
	public GComponent photoLoader;

	//主控制器
	private HomeController homeController;

	/// <summary>
	/// 设置离开时场景的参数
	/// </summary>
	private GameMode InitMode;
	/// <summary>
	/// Copied from PersistentMode in Init, before the camera switch, and written back on exit so
	/// the previous scene resumes in the same mode.
	/// </summary>
	private bool InitIsTable;
	/// <summary>
	/// Holds the houseName passed to Init. On exit only "wareHouse" and "hatchHouse" reopen a
	/// panel; any other value reopens nothing.
	/// </summary>
	private string WareOrHatchHouse;

	//数数统计停留时间
	private System.DateTime enterTime;
	private System.DateTime leaveTime;

	/// <summary>
	/// Created on first access and then kept, so fields such as homeCom and homeController carry
	/// over between visits until the next Init replaces them.
	/// </summary>
	public static HomeUIManager Instance
	{
		get
		{
			if (instance == null) {
				instance = new HomeUIManager ();
			}
			return instance;
		}
	}

	public void Init(string houseName)
	{
		string eventID = "家园使用次数";
		Dictionary<string, object> eventData = new Dictionary<string, object >();
		eventData.Add("玩家ID", PersistentMode.instance.Guid);
		eventData.Add("进入时间",System.DateTime.Now.ToString());

		TalkingDataGA.OnEvent(eventID, eventData);

		//记录各个行为的time
		enterTime = System.DateTime.Now;

		//退出家园后还原
		InitMode=PersistentMode.instance.gameMode;
		InitIsTable=PersistentMode.instance.IsOnTable;
		WareOrHatchHouse = houseName;

		// The panel registers button callbacks that forward to homeController, which is created
		// last; those callbacks only run on later clicks, after it exists.
		ShowHomePanel ();
		InitCamera ();
		CreateHomeController ();
	}
	/// <summary>
	/// 实例化SceneHomeController负责SceneHome主场景的
	/// </summary>
	private void CreateHomeController()
	{
		GameObject homeControllerObj = new GameObject ();
		homeControllerObj.name = "HomeController";
		homeControllerObj.AddComponent<HomeController> ();
		//主控制器
		homeController = homeControllerObj.GetComponent<HomeController>();
		// ShowHome hands display of the home scene to the controller, and the same instance is
		// destroyed through DestroyObj on exit.
		homeController.ShowHome();
	}
	/// <summary>
	/// 主相机改为Normal
	/// </summary>
	private void InitCamera()
	{
		CameraController.Instance.SwitchCamera (GameMode.Normal, SceneManager.GetActiveScene ().name);
	}

	//展示该页面
	public void ShowHomePanel(){
		homeCom = UIPackage.CreateObject ("娃娃机", "家园").asCom;
		UIUtility.AdjustScreenSize(homeCom, true);

		//homeCom的基本UI
		homeBackBtn = homeCom.GetChild ("n3").asButton;
		gBtnCom = homeCom.GetChild ("n18").asCom;
		// Normal and AR presses are routed to HomeNormalMode and HomeARMode, which both forward to
		// homeController.
		ChangeGameMode.Instance.RegisterSwitchBtnEvent (gBtnCom, HomeNormalMode, HomeARMode);
		tipsCom = homeCom.GetChild ("n21").asCom;
		tipsCom.visible = false;
		bgImage = homeCom.GetChild ("n24").asGraph;
		dollTipsCom = homeCom.GetChild("n23").asCom;

		photoLoader=homeCom.GetChild("n25").asCom;
		photoLoader.visible=false;

		dollTipsCom.visible = false;
		bgImage.visible = false;
		dollTipsCloseBtn = tipsCom.GetChild("close").asButton;
		dollTipsNameText = tipsCom.GetChild ("name").asTextField;
		dollTipsDescriptionText = tipsCom.GetChild ("description").asTextField;

		homeBackBtn.onClick.Set (ClickHomeBackBtn);
		dollTipsCloseBtn.onClick.Set(CloseTipsPanel);
	}

	/// <summary>
	/// 展示该娃娃的信息
	/// </summary>
	public void OpenTipsPanel(PlayerDollData pdd)
	{
		// Needs ShowHomePanel and CreateHomeController to have run first. CloseTipsPanel undoes
		// both the touch lock and the flag.
		dollTipsCom.touchable = false;
		homeController.IsShowDollInfo = true;

		bgImage.visible = true;

		dollTipsNameText.text = pdd.dollData.name;
		dollTipsDescriptionText.text = pdd.dollData.description;
		// The doll's rarity is used directly as the selected page index of controller c1.
		tipsCom.GetController ("c1").selectedIndex = pdd.dollData.rarity;

		tipsCom.visible = true;

		tipsCom.GetChild("n9").position = new Vector3 (411f, 287f);

		// Finds the preloaded prefab whose name equals the doll's assetName. A fresh copy with its
		// own DollManager is then shown inside graph n9.
		GameObject prefab = PersistentMode.instance.PreloadDollsPrefab.Find (x => x.name == pdd.dollData.assetName);

		GoWrapper goWrapper;

		GameObject showDoll = GameObject.Instantiate (prefab);

		DollManager manager = showDoll.AddComponent<DollManager> ();

		manager.InitPlayerDoll (pdd);

		// ShowDollInUI fills goWrapper, and its returned value is used below as an index into the
		// doll's skinned mesh renderers. That renderer's bounds centre is moved onto the doll's
		// pivot; for example, pivot (0,0,0) and centre (0,1,0) give a shift of (0,-1,0).
		int count = DollUtility.ShowDollInUI (showDoll, 300, tipsCom.GetChild ("n9").asGraph, pdd.dollData, out goWrapper, 900);

		SkinnedMeshRenderer[] findSkinnedMeshRenderers = DollUtility.FindSkinnedMeshRenderers (showDoll);
		Vector3 shift = showDoll.transform.position - findSkinnedMeshRenderers [count].bounds.center;
		showDoll.transform.position += shift;
	}

	public void CloseTipsPanel()
	{
		dollTipsCom.touchable = true;
		homeController.IsShowDollInfo = false;
		bgImage.visible = false;
		tipsCom.visible = false;
	}

	/// <summary>
	/// 移除自身组件
	/// </summary>
	public void CloseHomePanel(){
		if (homeCom == null)
			return;
		homeCom.Dispose();
	}


	/// <summary>
	/// 点击左上角的BackBtn退出家园界面
	/// </summary>
	private void ClickHomeBackBtn(EventContext context)
	{
		leaveTime = System.DateTime.Now;
		// The timer is cast to whole seconds before dividing. For example, 3725.4 gives hour 1,
		// min (3725-3600)/60 = 2 and sec 5, logged as "01:02:05".
		float timer=homeController.HomeTimer;
		int hour=(int)timer/3600;
		int min=((int)timer-hour*3600)/60;
		int sec=(int)timer - (hour*3600 + min*60);
		string durtation=string.Format("{0:D2}:{1:D2}:{2:D2}",hour,min,sec);
		Debug.Log(durtation);

		// Rounds to the next minute when sec is 30 or more and carries into the hour. For example,
		// 0:59:45 becomes 1:00:00.
		if (sec>=30)
		{
			sec=0;
			min++;
			if(min==60)
			{
				min=0;
				hour++;
			}
		}


		string eventID = "家园停留时间";
		Dictionary<string, object> eventData = new Dictionary<string, object >();
		eventData.Add("玩家ID", PersistentMode.instance.Guid);
		eventData.Add("离开时间",System.DateTime.Now.ToString());
		eventData.Add("滞留时间", durtation);


		TalkingDataGA.OnEvent(eventID, eventData);

		if (homeController.isGuide)
		{
			GuideMaskManager.Instance.HideFinger ();
			GuideUIManager.Instance.SetCurGuideIDToFile (true);
		}
		SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN3);
		SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHANSHI_TINGZHI);

		// The panel and controller are destroyed first. Then the saved mode and table flag go back
		// into PersistentMode, so the camera switch below uses them.
		homeCom.Dispose ();
		homeController.DestroyObj();
		//恢复场景1中的所有参数
		PersistentMode.instance.gameMode=InitMode;
		PersistentMode.instance.IsOnTable=InitIsTable;
		Scene scene1=SceneManager.GetSceneByBuildIndex(1);
		SceneManager.SetActiveScene(scene1);
		CameraController.Instance.SwitchCamera(PersistentMode.instance.gameMode, scene1.name);
		// Each light is looked up by name and skipped when missing. The home light's first child
		// is turned off and the hatch house light's first child is turned on.
		if(GameObject.Find("HomeLight")!=null){
			GameObject.Find("HomeLight").transform.GetChild(0).gameObject.SetActive(false);
		}
		if(GameObject.Find("HatchHouseLight")!=null){
			GameObject.Find("HatchHouseLight").transform.GetChild(0).gameObject.SetActive(true);
		}
		MachineManager.ActiveInstance.ShowMachine();
		if (GameManager.instance.backgroundTrans != null) {
			GameManager.instance.backgroundTrans.gameObject.SetActive (true);
		}
		MainUI.Instance.Load();
		MainUI.Instance.HideHint();
		switch (WareOrHatchHouse) {
		case "wareHouse":
			WareHouseUIManager.Instance.InitWarehouse();
			break;
		case "hatchHouse":
			HatchHouseUIManager.Instance.ShowPanel();
			break;
		}
	}

	public void HomeARMode(bool isTable)
	{
		// Hides the doll tips before switching, then passes on the table flag given by the switch
		// button.
		if(dollTipsCom != null && dollTipsCom.visible)
		{
			dollTipsCom.visible = false;
		}
		homeController.ClickARMode(isTable);
	}

	public void HomeNormalMode()
	{
		homeController.ClickNormalMode();
	}

	/// <summary>
	/// 如果手机不支持陀螺仪提示不支持切换AR模式
	/// </summary>
	private void ShowDeviceNoSupportInfo()
	{
		string str = "您当前的设备不支持切换为AR模式";
		Debug.Log(str);
	}

}
