/*
 * Drives the main game screen. The FairyGUI component is built once, on first access to
 * MainUIComp, and its children are cached in fields. Clicks go to handlers that either raise the
 * public events or call the game managers directly. Other methods toggle visibility, touchability
 * and controller states as the game flow asks. Load attaches the screen and starts a timer; Unload
 * reports the minutes spent, detaches the screen and resets the pick/cut toggle. The skip flow
 * plays a transition, speeds up time and ends when the machine start animation finishes.
 */
using UnityEngine;
using System.Collections;
using FairyGUI;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class MainUI
{
	/// <summary>
	/// Time scale applied during a skip: game time runs twelve times faster than real time until
	/// the start animation ends and EndSkip runs.
	/// </summary>
	public static readonly float ACCELERATE_TIME_SCALE = 12f;
	private static MainUI instance;
	/// <summary>
	/// Last handle position set by the slider; the move handler reports the difference from it, so
	/// OnSliderChange listeners get deltas rather than absolute positions.
	/// </summary>
	private Vector2 sliderVal;
	private GComponent mainUI;
	public GComponent arrowUp,arrowDown,arrowLeft,arrowRight;
	public GButton pickBtn;
	public GButton hatcheryButton;
	private GObject arrow;
	private GObject hint;
	private GComponent dialog;
	public event System.Action<Vector2> OnTouch;
	public event System.Action OnTouchUp;
	public event System.Action OnPickBtnClick;
	public event System.Action OnCutBtnClick;
	public event System.Action OnBackBtnClick;
	public event System.Action OnResetBtnClick;
	public event System.Action<Vector2> OnSliderChange;
	/// <summary>
	/// OnStartAnimEnd, OnCatchButtonClicked and OnDollMoveArriveHatchery are set to null after
	/// firing, so subscribers must subscribe again for each round.
	/// </summary>
	public event System.Action OnStartAnimEnd;
	public event System.Action OnCatchButtonClicked;
	public event System.Action OnDollMoveToHatchery;
	public event System.Action OnDollMoveArriveHatchery;


	private MainUI(){}

	/// <summary>
	/// Lazy singleton: created on first access and never replaced.
	/// </summary>
	public static MainUI Instance{
		get {
			if (instance == null) {
				instance = new MainUI ();
			}
			return instance;
		}
	}

	private GMovieClip handleAnim;
	private GMovieClip idleAnim,winkAnim,wingAnim;
	private GMovieClip collapseAnim,elapseAnim;
	/// <summary>
	/// curBtn tracks which of pickBtn and cutBtn is current; MainUIComp sets it to pickBtn when
	/// building.
	/// </summary>
	private GButton cutBtn,curBtn,backBtn,skipButton;
	private GButton refreshButton;
	private GButton packUpButton;
	private GObject sliderHandle;
	private GImage scanLandImage;
	private GImage scanTableImage;
	private GImage backBtnBg;
	private GComponent scanLandCom;
	private GComponent slider;
	private GComponent putDownComp;
	private GComponent hintToTapComp;
	private GComponent switchModeCom;
	private GImage isScanningImage;
	private GGroup moveButtonGroup;
	private Controller packController;
	private Controller modeController;
	private Transition showLayoutTransition;
	private Transition scanningImageTransition;
	/// <summary>
	/// True from the start of a skip until the transition played by EndSkip completes.
	/// </summary>
	private bool isSkiping = false;
	public bool IsSkiping{
		set{ isSkiping = value; }
		get{ return isSkiping;}

	}

	private ColorFilter putDownImageFilter;
	private ColorFilter machineImageFilter;
	private GLoader machineLoader;
	private Camera stageCamera;
	/// <summary>
	/// Every child field is null until this getter first runs, so Load, Unload or another
	/// MainUIComp access must come before methods such as HideAll or ShowTip.
	/// </summary>
	public GComponent MainUIComp{
		get{
			if (mainUI == null) {
				mainUI = UIPackage.CreateObject ("娃娃机", "主界面").asCom;
				UIUtility.AdjustScreenSize (mainUI, true);
				arrowUp = mainUI.GetChild ("arrowUp").asCom;
				arrowDown = mainUI.GetChild ("arrowDown").asCom;
				arrowLeft = mainUI.GetChild ("arrowLeft").asCom;
				arrowRight = mainUI.GetChild ("arrowRight").asCom;
				moveButtonGroup = mainUI.GetChild ("n18").asGroup;
				pickBtn = mainUI.GetChild ("pickBtn").asButton;
				cutBtn = mainUI.GetChild ("cutBtn").asButton;
				backBtnBg = mainUI.GetChild ("n21").asImage;
				backBtn = mainUI.GetChild ("n22").asButton;
				slider = mainUI.GetChild ("slider").asCom;
				sliderHandle = slider.GetChild ("handle");
				hint = slider.GetChild ("hand");
				refreshButton = mainUI.GetChild ("n36").asButton;
				packUpButton = mainUI.GetChild ("n37").asButton;
				hatcheryButton = mainUI.GetChild ("n38").asButton;
				putDownComp = mainUI.GetChild ("n32").asCom;
				skipButton = mainUI.GetChild ("n24").asButton;
				scanLandImage = mainUI.GetChild ("n25").asImage;
				scanTableImage = mainUI.GetChild ("n26").asImage;
				hintToTapComp = mainUI.GetChild ("n27").asCom;
				isScanningImage = mainUI.GetChild ("n28").asImage;
				switchModeCom = mainUI.GetChild ("n39").asCom;
				showLayoutTransition = mainUI.GetTransition ("t1");
				scanningImageTransition = mainUI.GetTransition ("t2");
				packController = mainUI.GetController ("c1");
				modeController = mainUI.GetController ("c2");
				// Brightness filters come from the children "n32" and "n39" of putDownComp; "n39"
				// is also cached as the loader whose alpha ShowMachineImageAlpha sets.
				putDownImageFilter = putDownComp.GetChild("n32").filter as ColorFilter;
				machineImageFilter = putDownComp.GetChild ("n39").filter as ColorFilter;
				machineLoader = putDownComp.GetChild ("n39").asLoader;
				pickBtn.onClick.Add(OnPickBtnClickHandler);
				cutBtn.onClick.Add(OnCutBtnClickHandler);
				curBtn = pickBtn;
				backBtn.onClick.Add(OnBackBtnClickHandler);
				backBtn.visible = false;
				backBtnBg.visible = false;
				slider.onTouchBegin.Add(OnSliderTouchBegin);
				refreshButton.onClick.Add(OnResetBtnClickHandler);
				// Set replaces any earlier click handler, while the Add calls above append.
				hatcheryButton.onClick.Set (OnHatchButtonClick);
				packUpButton.onClick.Set (ClickPickUpButton);
				// Tapping puts the machine down at its current position, but only on a supported
				// device in AR mode; otherwise the tap does nothing.
				putDownComp.onClick.Set(() => {
					if(PersistentMode.instance.DeviceIsSupported && PersistentMode.instance.gameMode==GameMode.AR){
						MachineManager.ActiveInstance.PutDownMachine (MachineManager.ActiveInstance.transform.position);
					}
				});
				skipButton.onClick.Set (SkipToShowAnim);
			}
			return mainUI;
		}
	}
	/// <summary>
	/// Through Unload this builds the UI on first use, sends the time spent if Load ran before, and
	/// resets the pick/cut toggle.
	/// </summary>
	public void init(){
		Unload ();
	}

	#region 事件 
	/// <summary>
	/// Clears only the four flow callbacks; button and slider events keep their subscribers.
	/// </summary>
	public void ClearEvent(){
		OnStartAnimEnd = null;
		OnCatchButtonClicked = null;
		OnDollMoveToHatchery = null;
		OnDollMoveArriveHatchery = null;
	}
	#endregion



	#region UI操作

	/// <summary>
	/// AR layout uses mode index 0 and pack index 1; the normal layout uses 1 and 2, and
	/// ClickPickUpButton sets pack index 0.
	/// </summary>
	private void ChangeToARLayout(){
		modeController.selectedIndex = 0;
		packController.selectedIndex = 1;
	}
	private void ChangeToNormalLayout(){
		modeController.selectedIndex = 1;
		packController.selectedIndex = 2;
	}

	public void ChangeToPickUpButton(){
		packController.selectedIndex = 1;
	}

	/// <summary>
	/// The slider, cutBtn and hint are not changed here.
	/// </summary>
	public void HideAll(){
		moveButtonGroup.visible = false;
		pickBtn.visible = false;
        packUpButton.visible = false;
        refreshButton.visible = false;
		hatcheryButton.visible = false;
		putDownComp.visible = false;
		backBtnBg.visible = false;
		backBtn.visible = false;
		skipButton.visible = false;
		scanLandImage.visible = false;
		scanTableImage.visible = false;
		hintToTapComp.visible = false;
		isScanningImage.visible = false;
	}

	public void HideTips(){
		scanLandImage.visible = false;
		scanTableImage.visible = false;
		hintToTapComp.visible = false;
		isScanningImage.visible = false;
	}
	/// <summary>
	/// The scanning transition is set to auto-play with int.MaxValue repeats, so it keeps looping
	/// while the tip is shown.
	/// </summary>
	private void ShowScanLandTip(){
		scanLandImage.visible = true;
		scanTableImage.visible = false;
		isScanningImage.visible = true;
		scanningImageTransition.autoPlay = true;
		scanningImageTransition.autoPlayRepeat = int.MaxValue;
	}
	private void ShowScanTableTip(){
		scanLandImage.visible = false;
		scanTableImage.visible = true;
		isScanningImage.visible = true;
		scanningImageTransition.autoPlay = true;
		scanningImageTransition.autoPlayRepeat = int.MaxValue;
	}

	/// <summary>
	/// The hatchery panel opens before Unload detaches this screen and reports the time spent on
	/// it.
	/// </summary>
	private void OnHatchButtonClick(){
		SoundManager.Instance.PlaySfxEvent (SoundInfo.UI_ANJIAN4);
		PersistentMode.instance.taskManager.DispatchEvent (TaskEvent.GetDoll, "clickHatcheryButton");
		GameManager.instance.StopCatchSceneMusic ();
		HatchHouseUIManager.Instance.ShowPanel ();
		Unload ();
	}
	public void ToggleToTapTip(){
		scanLandImage.visible = false;
		scanTableImage.visible = false;
		isScanningImage.visible = false;
		hintToTapComp.visible = true;
	}

	/// <summary>
	/// The transition controller's view is moved to the front first; the table tip is shown when
	/// IsOnTable, otherwise the land tip.
	/// </summary>
	public void ShowTip(){
		TransitionAnimController.Instance.SetAsLastChild ();
		if (PersistentMode.instance.IsOnTable) {
			ShowScanTableTip ();
		} else {
			ShowScanLandTip();
		}
	
	}

	public void ShowSkipButton(){
		skipButton.visible = true;
	}

	public void HideSkipButton(){
		skipButton.visible = false;
	}

	/// <summary>
	/// Pack-up, refresh and put-down follow hideControlledButtonInMain; the hatchery button has its
	/// own flag.
	/// </summary>
	public void RefreshButtons(){
		packUpButton.visible = !TaskState.Instance.hideControlledButtonInMain;
		refreshButton.visible = !TaskState.Instance.hideControlledButtonInMain;
		hatcheryButton.visible = !TaskState.Instance.hideHatcheryButtonInMain;
		putDownComp.visible = !TaskState.Instance.hideControlledButtonInMain;
	}

	/// <summary>
	/// The layout follows GameManager's mode. The 1-second timer is independent of the transition's
	/// length and fires OnStartAnimEnd once, then clears it.
	/// </summary>
	public void ShowControlledButtons(PlayCompleteCallback onComplete = null){
		moveButtonGroup.visible = true;
		pickBtn.visible = true;
		RefreshButtons ();
		if (GameManager.instance.GMode == GameMode.AR) {
			ChangeToARLayout ();
		} else {
			ChangeToNormalLayout ();
		}
		if (onComplete == null) {
			showLayoutTransition.Play ();
		} else {
			showLayoutTransition.Play (onComplete);
		}

		Timers.inst.Add (1f, 1, (object x)=>{
			if(OnStartAnimEnd!=null){
				OnStartAnimEnd();
				OnStartAnimEnd=null;
			}
		});

	}


	/// <summary>
	/// Returns the pack-up button's centre in Unity screen coordinates: the local centre is made
	/// global (top-left origin), then y is flipped. For example, with Screen.height 1920, a global
	/// y of 1700 gives 220.
	/// </summary>
	public Vector2 GetPickUpButtonScreenPos(){
		Vector2 globalPos = MainUIComp.LocalToGlobal (new Vector2 (packUpButton.position.x + packUpButton.width / 2, packUpButton.position.y + packUpButton.height / 2));
		Vector2 screenPos = new Vector2 (globalPos.x, Screen.height - globalPos.y);
		return screenPos;
	}
	public void ShowBackButton(){
	
		backBtnBg.visible = true;
		backBtn.visible = true;

	}

	/// <summary>
	/// OnDollMoveToHatchery fires at once. The button then scales to 1.3 over 0.2 s and back (two
	/// yoyo loops, 0.4 s). On completion the machine resets if it manages no dolls, and
	/// OnDollMoveArriveHatchery fires once.
	/// </summary>
	public void PlayCapsuleAnim(){
		if(OnDollMoveToHatchery != null){
			OnDollMoveToHatchery ();
		}
		hatcheryButton.TweenScale (new Vector2(1.3f,1.3f),0.2f).SetLoops(2,LoopType.Yoyo).OnComplete(()=>{
			if(MachineManager.ActiveInstance.GetManagedDollsNum()==0){
				MachineManager.ActiveInstance.SelfCatcher.ClickResetButton();
			}
			if(OnDollMoveArriveHatchery!=null){
				OnDollMoveArriveHatchery();
				OnDollMoveArriveHatchery=null;
			}
		});
	}

	public void SetButtonTouchable(bool touchable){
		packUpButton.touchable = touchable;
		hatcheryButton.touchable = touchable;
	}

	public void SetTouchable(bool b){
		arrowUp.touchable = b;
		arrowRight.touchable = b;
		arrowDown.touchable = b;
		arrowLeft.touchable = b;
		pickBtn.touchable = b;
		cutBtn.touchable = b;
		curBtn.touchable = b;
		backBtn.touchable = b;
		sliderHandle.touchable = b;
		slider.touchable = b;
		packUpButton.touchable = b;
		refreshButton.touchable = b;
		hatcheryButton.touchable = b;
		putDownComp.touchable = b;
	}

	public void ShowHatcheryButton(bool show){
		hatcheryButton.visible = show;
	}

	public void SHowRefreshButton(bool show){
		refreshButton.visible = show;
	}
	//滑块操作
	public void OnSliderTouchBegin(EventContext context){
		// The clamped touch x maps linearly to theta, so the handle moves on an arc of radius 759
		// centred at (419, -611). At x = 0, theta is 0 and the handle sits at (419, 148), the rest
		// position restored on touch end.
		Vector2 touchPos = GetSliderTouchPos (new Vector2(context.inputEvent.x,context.inputEvent.y));
		double theta = 0.6021385872736573 * (touchPos.x / 419f);
		float x = 419f + (float)Math.Sin (theta) * 759f;
		float y = 148f - 759f * (1f - (float)Math.Cos (theta));
		sliderHandle.SetXY (x, y);
		sliderVal=new Vector2(x,y);
		// The move and end listeners go on the Stage, so the drag continues when the finger leaves
		// the slider; OnSliderTouchEnd removes both.
		Stage.inst.onTouchMove.Add (OnSliderTouchMove);
		Stage.inst.onTouchEnd.Add (OnSliderTouchEnd);
	}

	public void OnSliderTouchMove(EventContext context){
		Vector2 touchPos =  GetSliderTouchPos (new Vector2(context.inputEvent.x,context.inputEvent.y));
		double theta = 0.6021385872736573 * (touchPos.x / 419f);
		float x = 419f + (float)Math.Sin (theta) * 759f;
		float y = 148f - 759f * (1f - (float)Math.Cos (theta));
		Vector2 newSliderVal = new Vector2 (x, y);
		// Sends the change since the last position; for example, a move from rest to (x, y) sends
		// (x - 419, y - 148).
		OnSliderChange (newSliderVal - sliderVal);
		sliderVal = newSliderVal;
		sliderHandle.SetXY (x, y);
	}

	public void OnSliderTouchEnd(EventContext context){
		
		// Snaps back to rest without raising OnSliderChange, so listeners receive no delta for the
		// return.
		sliderHandle.SetXY (419, 148);
		Stage.inst.onTouchMove.Remove (OnSliderTouchMove);
		Stage.inst.onTouchEnd.Remove (OnSliderTouchEnd);

	}
	#endregion
	public void SkipToShowAnim(){
		HideSkipButton ();
		SoundManager.Instance.PlaySfxEvent (SoundInfo.WAWAJI_STOP);
		// MainUI is not a MonoBehaviour, so the coroutine runs on GameManager.
		GameManager.instance.StartCoroutine (SkipToShowAnimE ());
	}

	IEnumerator SkipToShowAnimE(){
		IsSkiping = true;
		// The start animation can end while the transition still plays; the skip then ends at once.
		bool startAnimEnded = false;
		System.Action onStartAnimEnd = () => startAnimEnded = true;
		// Temporary handler that records whether the start animation ends while the transition is
		// still playing.
		GameManager.instance.CurrentGameState.OnMachineStartAnimEnd += onStartAnimEnd;
		TransitionAnimController.Instance.ShowTransition ();
		while (TransitionAnimController.Instance.isPrevTransitionPlaying ()) {
			yield return null;
		}
		// Unsubscribed before the check, so the temporary handler does not outlive this coroutine.
		GameManager.instance.CurrentGameState.OnMachineStartAnimEnd -= onStartAnimEnd;
		if (startAnimEnded) {
			EndSkip ();
			yield break;
		}
		// The loading overlay appears only when reserved dolls remain.
		if(PersistentMode.instance.reservedDollsManager.Count>0){
			TransitionAnimController.Instance.SetLoadingCompVisible (true);
		}
		Time.timeScale = ACCELERATE_TIME_SCALE;
		// From here the skip ends when the machine's start animation finishes at the faster time
		// scale.
		GameManager.instance.CurrentGameState.OnMachineStartAnimEnd += EndSkip;
	}



	/// <summary>
	/// The skip flag clears and the controller is disposed only after the next transition finishes,
	/// not when EndSkip is called.
	/// </summary>
	private void EndSkip(){
		TransitionAnimController.Instance.SetLoadingCompVisible (false);
		TransitionAnimController.Instance.PlayNextTransition (delegate {
			IsSkiping = false;
			TransitionAnimController.Instance.Dispose ();
		});
	}


	#region 加载UI和取消 



	public void Load(){//加载场景ui
		GRoot.inst.AddChild (MainUIComp);
		SetTouchable (true);
		backBtn.touchable = !TaskState.Instance.disableRetrunButton;
		// Start time that Unload uses to work out the time spent.
		targetDateTime = DateTime.Now;
		// The Normal handler ignores the table flag; the AR handler passes isOnTable through to
		// SwitchGameMode.
		ChangeGameMode.Instance.RegisterSwitchBtnEvent (switchModeCom, ClickNormalButton, ClickARButton);
	}

	/// <summary>
	/// MinValue means Load has not run yet, so Unload sends no time report.
	/// </summary>
	private DateTime targetDateTime = DateTime.MinValue;
	public void ClickNormalButton(){
		GameManager.instance.SwitchGameMode (GameMode.Normal, false);
	}
	public void ClickARButton(bool isOnTable){
		GameManager.instance.SwitchGameMode (GameMode.AR, isOnTable);
	}


	private static EventCallback0 kn;
	public void Unload(){
		if (targetDateTime != DateTime.MinValue) {
			// Rounds to whole minutes, with 30 s or more rounding up: 95 s gives 1 minute plus 35
			// s, so 2; 89 s gives 1. A total of zero or less sends nothing.
			int totalSeconds = (int)(DateTime.Now.Subtract (targetDateTime).TotalSeconds);
			if (totalSeconds > 0) {
				int minute = totalSeconds / 60;
				if ((totalSeconds - minute * 60) >= 30) {
					minute = minute + 1;
				}
				TalkingDataManager.Instance.SendCustomEvent ("抓取停留时间", new Dictionary<string, object> { { "时间", minute + "分钟" } });
			}
		}
		// Removes only when attached to GRoot, so Unload before Load or twice in a row detaches
		// nothing.
		if(MainUIComp.parent == GRoot.inst){
			GRoot.inst.RemoveChild (MainUIComp);
		}
		Reset ();
	}
	#endregion

	#region 动画
	public IEnumerator test(){
		// Waits 5 seconds of scaled time before choosing a clip.
		yield return new WaitForSeconds (5f);
		RandomIdleAnim ();
	}
	#endregion


	#region 隐藏或者显示提示


	public void ShowHint(){
		hint.visible =  true;
	}
	public void HideHint(){
		hint.visible = false;
	}
	#endregion
	/// <summary>
	/// Swaps curBtn and flips the visibility of pick, cut and slider; exactly one of pick and cut
	/// shows only if they start in opposite states.
	/// </summary>
	public void switchBtn(){
		if (curBtn.Equals (pickBtn)) {
			curBtn = cutBtn;
		}
		else {
			curBtn = pickBtn;
		}
		pickBtn.visible = !pickBtn.visible;
		cutBtn.visible = !cutBtn.visible;
		slider.visible = !slider.visible;
	}

	/// <summary>
	/// One value drives both brightness filters and the machine image alpha.
	/// </summary>
	public void ShowBrightnessAndAlpha(float value){
		ShowPutDownButtonBrightness (value);
		ShowMachineImageAlpha (value);
		ShowMachineImageBrightness (value);
	}

	public void ShowBrightness(float value){
		ShowPutDownButtonBrightness (value);
		ShowMachineImageBrightness (value);
	}
	void ShowPutDownButtonBrightness(float value){
		// Reset first so the new brightness replaces the previous one instead of stacking on it.
		putDownImageFilter.Reset ();
		putDownImageFilter.AdjustBrightness (value);
	}
	void ShowMachineImageAlpha(float value){
		machineLoader.image.alpha = value;
	}
	void ShowMachineImageBrightness(float value){
		machineImageFilter.Reset ();
		machineImageFilter.AdjustBrightness (value);

	}
	#region UI事件
	private void OnBackBtnClickHandler(){
		// While returning is disabled, a click only makes the button untouchable and raises no
		// event.
		if (TaskState.Instance.disableRetrunButton) {
			backBtn.touchable = !TaskState.Instance.disableRetrunButton;
		} else {
			if (OnBackBtnClick != null) {
				OnBackBtnClick ();
			}
		}
	}

	private void OnPickBtnClickHandler(){
		if (OnPickBtnClick != null) {
			OnPickBtnClick ();
		}
		// OnPickBtnClick stays subscribed, while OnCatchButtonClicked fires once and is cleared.
		if (OnCatchButtonClicked != null) {
			OnCatchButtonClicked ();
			OnCatchButtonClicked = null;
		}
	}

	private void RandomIdleAnim(){
		handleAnim.visible = false;
		collapseAnim.visible = false;
		elapseAnim.visible = false;
		// Random.value picks idle for values up to 0.5, wink up to 0.75 and wing above that
		// (50/25/25); for example, 0.6 picks wink.
		float rValue = UnityEngine.Random.value;
		GMovieClip selectedClip = null;
		if (rValue <= 0.5f) {
			idleAnim.visible = true;
			winkAnim.visible = false;
			wingAnim.visible = false;
			selectedClip = idleAnim;
		} else if (rValue <= 0.75f) {
			idleAnim.visible = false;
			winkAnim.visible = true;
			wingAnim.visible = false;
			selectedClip = winkAnim;
		} else {
			idleAnim.visible = false;
			winkAnim.visible = false;
			wingAnim.visible = true;
			selectedClip = wingAnim;
		}
		selectedClip.SetPlaySettings (0, -1, 1, -1);
		selectedClip.playing = true;

	}


	/// <summary>
	/// Converts to slider-local coordinates and clamps x to [-419, 419]; y passes through
	/// unchanged. For example, local x 600 becomes 419 and -500 becomes -419.
	/// </summary>
	private Vector2 GetSliderTouchPos(Vector2 globalPos){
		Vector2 touchPos = slider.GlobalToLocal(globalPos);
		if (Math.Abs (touchPos.x) > 419f) {
			touchPos.x = Math.Sign (touchPos.x) * 419;
		}
		return touchPos;
	}

	private void OnCutBtnClickHandler(EventContext context){
		if (OnCutBtnClick != null) {
			OnCutBtnClick ();
		}
	}



	private void ClickPickUpButton(){
		// Only on supported AR devices: picks the machine up and switches to pack index 0.
		if (PersistentMode.instance.DeviceIsSupported && PersistentMode.instance.gameMode==GameMode.AR) {
			SoundManager.Instance.PlaySfxEvent (SoundInfo.UI_ANJIAN4);
			MachineManager.ActiveInstance.PickUpMachine ();
			packController.selectedIndex = 0;
			GLoader machineLoader = putDownComp.GetChild ("n39").asLoader; 
			machineLoader.url = ResourcePathInfo.ICON_PREFAB_PATH + "icon_senlinwawaji_001";
			// The icon loads with alpha 0 and stays invisible until ShowBrightnessAndAlpha or
			// ShowMachineImageAlpha raises it.
			machineLoader.image.alpha = 0f;
		}
	}

	private void OnResetBtnClickHandler(EventContext context){
		SoundManager.Instance.PlaySfxEvent (SoundInfo.UI_ANJIAN4);
		if (OnResetBtnClick != null) {
			OnResetBtnClick ();
		}
	}

	public void Reset(){
		// One switchBtn call returns from the cut state to the pick state; in the pick state
		// nothing changes.
		if (curBtn.Equals (cutBtn)) {
			switchBtn ();
		}
	}
	#endregion
}
