/*
 * Runs the hatchery panel: it builds the panel once from a UI package, fills a list of unhatched
 * dolls and a list of hatchery slots from player data, and ticks every second to update slot
 * countdowns and progress rings. Finishing a hatch and opening a new doll each take a server round
 * trip: a request goes out with dwID 1009 or 1021 and the handler registered for 1010 or 1022
 * applies the result. The hatchery id clicked last is kept in a field between a finish request and
 * its reply. The panel fields are filled only when HatchCom is first read, which ShowPanel does
 * before anything else uses them. All events except the accelerate-click one are set back to null
 * after they fire, so each subscription fires once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dollmachine;
using FairyGUI;
using DG.Tweening;

public class HatchHouseUIManager
{

				/// <summary>
				/// Fires with the slot component when its countdown reaches zero, from
				/// UpdateHatchLeftTime or ShowHatcheryDoll. It is then cleared, so a subscriber
				/// hears only the first slot to finish.
				/// </summary>
				public	event Action<GComponent> OnHatchTimeEnd;
				/// <summary>
				/// Fires from the movie clip's end callback set in ShowHatchedDoll, then is
				/// cleared.
				/// </summary>
				public event Action<GComponent> OnHatchAnimEnd;
				/// <summary>
				/// Unlike the other events, this one is not cleared after ClickAccButton fires it;
				/// it stays until ClearEvent.
				/// </summary>
				public event Action OnClickAccButtonInHatchery;
				/// <summary>
				/// Fires once from ShowWarehouseScaleAnim, then is cleared.
				/// </summary>
				public event Action OnHatchEndDollArrvieWarehouse;
				/// <summary>
				/// Fires once from a one-shot 0.2 second timer that ShowPanel starts.
				/// </summary>
				public event Action OnHatcheryPanelShowed;

				List<GameObject> dollPool = new List<GameObject>();

				/// <summary>
				/// Lazily created on first access to Instance; creating it runs the constructor,
				/// which registers the two response handlers, so replies are handled only after
				/// Instance has been read once.
				/// </summary>
				private static HatchHouseUIManager instance;
				public static HatchHouseUIManager Instance {
								get {
												if (instance == null) {
																instance = new HatchHouseUIManager();
												}
												return instance;
								}
				}

				/// <summary>
				/// Null until the HatchCom getter runs; that getter also assigns hatcheryList,
				/// dollList, homeCom, warehouseCom and returnButton, so those stay null until then.
				/// </summary>
				private GComponent hatchCom;
				public GList dollList;
				private GList hatcheryList;
				public GComponent warehouseCom;
				public GComponent homeCom;
				public GComponent returnButton;

				/// <summary>
				/// Gates read by separate handlers: this one by ShowDollInfoPanelFromHatchery, the
				/// next by ClickAccButton, then ClickDollAtUnhatchedDolls (only the doll at list
				/// index 0 reacts), and the last is copied into dollList.touchable in ShowPanel.
				/// </summary>
				public bool disableClickDollInHatcheryWhenGuide;
				public bool disableClickAccButton;
				public bool disableClickDollExceptFirstOne;
				public bool disableAllDollList;

				/// <summary>
				/// Written by the touch-begin handler and read by the touch-end handler;
				/// ScrollSlightly installs these for both lists, and they share this one field.
				/// </summary>
				private float touchBeginX;

				public GList HatcheryList {
								get {
												return hatcheryList;
								}
				}

				public GComponent HatchCom {
								get { 

												if (hatchCom == null) {

																// Builds the panel, fits it to the screen, caches
																// the named children, then detaches it from GRoot;
																// ShowPanel attaches it and ClosePanel detaches it
																// again.
																hatchCom = UIPackage.CreateObject ("娃娃机", "孵化仓").asCom;
																UIUtility.AdjustScreenSize (hatchCom, true);

																hatcheryList = hatchCom.GetChild ("n37").asList;
																dollList = hatchCom.GetChild ("dollList").asList;
																homeCom = hatchCom.GetChild ("n20").asCom;
																warehouseCom = hatchCom.GetChild ("n21").asCom;
																returnButton = hatchCom.GetChild ("returnButton").asCom;
																GRoot.inst.RemoveChild (hatchCom);
												}
												return hatchCom;
								}

				}

				public int AllHatcheryNum {
								get {
												// Total number of slots in player data; used as the
												// denominator of the "hatching/total" label.
												return PersistentMode.instance.PlayerData.hatcheryInventoryData.Count;  
								}
				}

				//能否载入回家动画资源
				private bool isLoadHomeScene = false;
				public bool IsLoadHomeScene {
								get {
												return isLoadHomeScene;
								}
								set {
												isLoadHomeScene = value;
								}
				}

				private HatchHouseUIManager ()
				{
								// Responses 1010 and 1022 answer the requests sent with dwID 1009
								// in ClickFinishButton and dwID 1021 in ClickDollAtUnhatchedDolls.
								NetworkManager.Instance.RegisterMessageProcessor (1010, OnMsgResHatchEndReceived);
								NetworkManager.Instance.RegisterMessageProcessor (1022, OnMsgResClickDollAtHatcheryReceived);
				}

				public void ShowHomeButton (bool visible)
				{
								// homeCom is set by the HatchCom getter, so this needs the panel
								// to have been built first.
								homeCom.visible = visible;
				}

				public void ShowWarehouseButton (bool visible)
				{
								// Same precondition as ShowHomeButton: warehouseCom exists only
								// after HatchCom has been read.
								warehouseCom.visible = visible;
				}

				public GComponent GetHatcheryCom (int id)
				{

								// Scans the slot children for one whose data equals the id.
								// Padding items and unassigned slots have null data and are
								// skipped. Returns null when nothing matches.
								for (int i = 0; i < hatcheryList.numChildren; i++) {
												GComponent child = hatcheryList.GetChildAt (i).asCom;

												if (child.data == null) {
																continue;
												}

												if ((int)child.data == id) {
																return child;
												}
								}
								return null;
				}

				public bool GetFirstHatcheryComWithDoll (out GComponent hatcheryComp)
				{
								// On each pass the out value is overwritten with the child being
								// checked. When the result is false it holds the last child
								// scanned, or null if the list is empty, so callers should use it
								// only when true.
								hatcheryComp = null;

								for (int i = 0; i < hatcheryList.numChildren; i++) {
												hatcheryComp = hatcheryList.GetChildAt (i).asCom;

												if (hatcheryComp.data == null) {
																continue;
												}

												if (PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData ((int)hatcheryComp.data).currentPlayerDoll != null) {
																return true;
												}
								}
								return false;
				}

				public void ClearEvent ()
				{
								// Removes every subscriber of the five events; OnClickWareHouseBtn
								// calls this before leaving the panel.
								OnHatchTimeEnd = null;
								OnHatchEndDollArrvieWarehouse = null;
								OnHatchAnimEnd = null;
								OnClickAccButtonInHatchery = null;
								OnHatcheryPanelShowed = null;
				}

				/// <summary>
				/// One list item's width in pixels; used both as the scroll step and as the item
				/// width passed to AdjustList.
				/// </summary>
				private readonly float itemWidth = 339;

				private void ScrollSlightly (GList gList)
				{
								// Set replaces any earlier handler, so calling this on each
								// ShowPanel does not stack handlers.
								gList.onTouchBegin.Set ((EventContext context) => {
												touchBeginX = context.inputEvent.position.x;
								});
								gList.onTouchEnd.Set ((EventContext context) => {
												float touchEndX = context.inputEvent.position.x;

												// A swipe longer than 8 px but shorter than one item
												// turns into a one-item scroll. For example, begin
												// at x=500 and end at 400 gives a distance of 100,
												// the end is left of the start, so the list scrolls
												// right by one step of 339. Moves of 8 px or less
												// count as taps, and moves of 339 or more are left
												// to normal dragging.
												if (Mathf.Abs (touchEndX - touchBeginX) < itemWidth && Mathf.Abs (touchEndX - touchBeginX) > 8) {
																gList.scrollPane.scrollStep = itemWidth;

																if (touchEndX < touchBeginX) {
																				gList.scrollPane.ScrollRight (1, true);
																} else {
																				gList.scrollPane.ScrollLeft (1, true);
																}
												}

								});
				}

				public void ShowPanel ()
				{
								// The scene is set first because the click handlers ignore input
								// unless CurrentGameScene is HatcheryScene.
								GameManager.instance.CurrentGameScene = GameScene.HatcheryScene;
								PlayBGM ();

								// Reading HatchCom here builds the panel and its cached fields if
								// needed, so every later line in this method can rely on them.
								GRoot.inst.AddChild (HatchCom);
				
								returnButton.touchable = !TaskState.Instance.disableRetrunButton;

								HatchCom.GetController ("dollInfoController").selectedIndex = 1;
								HatchCom.GetController ("maskController").selectedIndex = 1;

								// Fires OnHatcheryPanelShowed once, 0.2 seconds after the panel is
								// added.
								Timers.inst.Add (0.2f, 1, (x) => {
												if (OnHatcheryPanelShowed != null) {
																OnHatcheryPanelShowed ();
																OnHatcheryPanelShowed = null;
												}
								});

								UIUtility.AdjustList (dollList, (int)itemWidth, -34);

								ScrollSlightly (dollList);
								ScrollSlightly (hatcheryList);

								homeCom.visible = !TaskState.Instance.hideHomeInHatchery;
								homeCom.touchable = !TaskState.Instance.disableHomeAndWarehouseButtonInHatchery;

								// Both lists are rebuilt before ScrollToFinishedHatchery, which
								// needs the slot items to exist in order to scroll to one.
								RefreshDollList ();
								RefreshHatcheryList ();
								PersistentMode.instance.taskManager.EnterPanel (CurrentPanelState.HatchHouse);

								ScrollToFinishedHatchery ();

								AddAllListener ();

								// A mask of 0 makes the main camera render no layers while the
								// panel is open; ClosePanel restores GameManager.cameraLayer.
								Camera.main.cullingMask = 0;

								dollList.touchable = !disableAllDollList;

								// Repeats every timeInterval (1 s) with an effectively unlimited
								// count; it stops only when ClosePanel removes
								// UpdateHatchLeftTime.
								Timers.inst.Add (timeInterval, int.MaxValue, UpdateHatchLeftTime);

								warehouseCom.visible = !TaskState.Instance.hideWarehouseInHatchery;
								warehouseCom.touchable = !TaskState.Instance.disableHomeAndWarehouseButtonInHatchery;

								Debug.LogFormat ("hideWarehouseInHatchery : {0}", TaskState.Instance.hideWarehouseInHatchery);
								Debug.LogFormat ("warehouse visible {0}", warehouseCom.visible);
				}

				public void UpdateHatchLeftTime (object param)
				{
								for (int i = 0; i < hatcheryList.numItems; i++) {					
												// Updates only slots that have a "time" child and
												// whose c1 controller is at index 1.
												// ShowFinishedButton moves c1 to 2, so a finished
												// slot drops out of later ticks.
												if (hatcheryList.GetChildAt (i).asCom.GetChild ("time") != null && hatcheryList.GetChildAt (i).asCom.GetController ("c1").selectedIndex == 1) { //found time text field
																GComponent hatchery = hatcheryList.GetChildAt (i).asCom;
																GTextField time = hatchery.GetChild ("time").asTextField;

																if (hatchery.data != null) {
																				HatcheryData hatcheryData = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData ((int)hatchery.data);
																				int leftTime = hatcheryData.LeftTime;

																				if (hatcheryData.currentPlayerDoll == null) {
																								continue;
																				}
																
																				// Progress from 0 to 1. The remaining time is
																				// clamped at 0 so progress cannot pass 1. For
																				// example, a total of 3600 s with 900 s left gives
																				// (3600-900)/3600 = 0.75.
																				float factor = (float)(hatcheryData.currentPlayerDoll.dollData.totalHatchTimeInSecond - Mathf.Max (0, hatcheryData.LeftTime)) / (float)(hatcheryData.currentPlayerDoll.dollData.totalHatchTimeInSecond);
																				// The rings run from 0.05 to 0.95 rather than from 0
																				// to 1. With a factor of 0.75 the fill is 0.05 +
																				// 0.9*0.75 = 0.725, and the rotation goes from -162
																				// to 162, giving -162 + 324*0.75 = 81 degrees.
																				float startEndFillAmount = 0.05f;
																
																				// At zero or below, progress is forced to full, the
																				// one-shot event fires, and the slot switches to its
																				// finished state.
																				if (leftTime <= 0) {
																								factor = 1f;
																			
																								if (OnHatchTimeEnd != null) {
																												OnHatchTimeEnd (hatcheryList.GetChildAt (i).asCom);
																												OnHatchTimeEnd = null;
																								}

																								ShowFinishedButton (hatcheryList.GetChildAt (i).asCom);
																				}
																
																				UIUtility.ShowTime (time, UIUtility.GetTime (leftTime));
																				hatchery.GetChild ("n2").asImage.fillAmount = ChangeFactorToFillAmount (factor, startEndFillAmount, 1f - startEndFillAmount);
																				hatchery.GetChild ("n21").asImage.rotation = ChangeFactorToFillAmount (factor, -180f + startEndFillAmount * 360f, -180f + (1f - startEndFillAmount) * 360f);
																				hatchery.GetChild ("n15").asCom.GetChild ("n19").asImage.fillAmount = ChangeFactorToFillAmount (factor, startEndFillAmount, 1f - startEndFillAmount);
																}
												}
								}
				}

				/// <summary>
				/// Linear interpolation with no clamping: a factor of 0 returns startAmount, 1
				/// returns endAmount, and 0.5 over 0.05..0.95 returns 0.5.
				/// </summary>
				private float ChangeFactorToFillAmount (float factor, float startAmount, float endAmount)
				{
								return startAmount + (endAmount - startAmount) * factor;
				}

				private void ShowFinishedButton (GComponent hatcheryCom)
				{
								// Moving c1 to index 2 takes the slot out of the per-second
								// update. The hasFinished flag makes ClickDollAtHatchery go to
								// ClickFinishButton instead of the info panel.
								hatcheryCom.GetController ("c1").selectedIndex = 2;	
								PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData ((int)hatcheryCom.data).hasFinished = true;
								hatcheryCom.GetChild ("n17").onClick.Set (ClickFinishButton);
				}

				/// <summary>
				/// The slot whose finish request is pending. It is set by ClickFinishButton or
				/// SetHatcheryID and read by OnMsgResHatchEndReceived, because the reply is matched
				/// to a slot only through this field.
				/// </summary>
				int hatcheryID;

				public void SetHatcheryID (GObject hatcheryCom)
				{
								hatcheryID = (int)hatcheryCom.data;
				}

				/// <summary>
				/// The button is a child of the slot component, so the slot id comes from the
				/// sender's parent data. A request is sent only if player data says the slot has
				/// finished, and the waiting panel it opens is closed by the 1010 handler.
				/// </summary>
				private void ClickFinishButton (EventContext context)
				{
								if (GameManager.instance.CurrentGameScene != GameScene.HatcheryScene) {
												return;
								}
				
								Debug.LogFormat ("click finish button!");
								GuideMaskManager.Instance.HideFinger ();
				
								hatcheryID = (int)(context.sender as GObject).parent.data;
								if (PersistentMode.instance.PlayerData.hatcheryInventoryData.isHatcheryFinished (hatcheryID)) {
												MessageWaitingUIManager.Instance.ShowPanel (true);
												MsgReqHatchEnd message = new MsgReqHatchEnd ();
												message.Uid = PersistentMode.instance.Guid;
												message.DollName = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData (hatcheryID).currentPlayerDoll.dollData.name;
												message.DollID = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData (hatcheryID).currentPlayerDoll.identifier;
												NetworkManager.Instance.SendMessage<MsgReqHatchEnd> (new HeadStruct (){ cFlag = (int)MagicCode.MC_DOLL, cCate = (int)AppCode.CATE_0, dwID = 1009}, message);
								}
				}
				//孵化完成的回包处理
				private void OnMsgResHatchEndReceived (int id, byte[] sequence, int offset)
				{
								// On Errcode 0 it builds a new doll with its own copy of the
								// catalog doll data, marked new. The end panel gets the slot's
								// current doll before the new doll is added to the warehouse and
								// the slot list is rebuilt. The waiting panel closes whatever the
								// error code.
								Debug.LogFormat ("孵化完成receive! message id: {0}", id);
								MsgResHatchEnd message = NetworkManager.Instance.ParseMessage<MsgResHatchEnd> (sequence);
				
								if (message.Errcode == 0) {
												PlayerDollData playerDoll = new PlayerDollData (message.DollID);
					
												// CopySelf gives this doll its own DollData, so
												// setting isNew below changes only this copy.
												playerDoll.dollData = PersistentMode.instance.AllDollsData.GetDollDataByName (message.DollName).CopySelf ();
												playerDoll.dollData.isNew = true;
												PersistentMode.instance.taskManager.DispatchEvent (TaskEventType.LobbyEvent, new object[] {"hatchEnd"});
												
												SoundManager.Instance.PlaySfxEvent (SoundInfo.FUHUA_CHENGGONG);
												
												HatcheryData hatcheryData = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData (hatcheryID);
												
												ShowHatchEndPanel (hatcheryData, warehouseCom);
												
												PersistentMode.instance.PlayerData.AddPlayerDollFromHatcheryToWarehouse (playerDoll);
												
												RefreshHatcheryList ();
								}
								
								MessageWaitingUIManager.Instance.ClosePanel ();
				}

				private void OnMsgResClickDollAtHatcheryReceived (int id, byte[] sequence, int offset)
				{
								// On success the doll's new flag is cleared before the list is
								// rebuilt, so the rebuilt item no longer shows its "isNew" marker.
								// The info panel and task event then follow as in the not-new
								// click path, and the waiting panel closes either way.
								Debug.LogFormat ("点击孵化仓外娃娃receive! message id: {0}", id);
								MsgResClickDollAtHatchery message = NetworkManager.Instance.ParseMessage<MsgResClickDollAtHatchery> (sequence);
				
								if (message.Errcode == 0) {
												UnhatchedDollData unhatchedDoll = PersistentMode.instance.PlayerData.unhatchedInventoryData.GetUnhatchedPlayerDollByName (message.DollName);
												unhatchedDoll.IsNew = false;
					
												RefreshDollList ();
				
												ShowDollInfoPanelFromDolls (unhatchedDoll.PlayerDollData);
												PersistentMode.instance.taskManager.DispatchEvent (TaskEventType.LobbyEvent, new object[] {"clickDoll"});
								}
								
								MessageWaitingUIManager.Instance.ClosePanel ();
				}

				private void ShowHatchEndPanel (HatcheryData hatcheryData, GObject warehouseObj)
				{
								HatchEndUImanager.Instance.ShowPanel (hatcheryData.currentPlayerDoll, warehouseObj);
				}

				private void ScrollToFinishedHatchery ()
				{
								// Finds the first finished slot in data order and scrolls the slot
								// list to that index. A value of -1 means no slot has finished,
								// and the list is left where it is.
								int hatchIndex = -1;

								for (int i = 0; i < PersistentMode.instance.PlayerData.hatcheryInventoryData.Count; i++) {
												if (PersistentMode.instance.PlayerData.hatcheryInventoryData.isHatcheryFinished (i)) {
																hatchIndex = i;
																break;
												}
								}
				
								if (hatchIndex >= 0) {
												hatcheryList.ScrollToView (hatchIndex, true, true);
								}
				}

				private void OnClickWareHouseBtn ()
				{

								// Ignored while a tip panel is open or a server reply is pending,
								// as are the home and return buttons.
								if (TipUIManager.Instance.HasActivePanel || MessageWaitingUIManager.Instance.IsWaiting) {
												return;
								}

								GameManager.instance.CurrentGameScene = GameScene.WarehouseScene;

								PersistentMode.instance.taskManager.DispatchEvent (TaskEventType.LobbyEvent, new object[] {"clickWarehouse"});
								SoundManager.Instance.PlaySfxEvent (SoundInfo.UI_ANJIAN3);

								// Subscribers are dropped before the panel closes, so one-shot
								// events set for the hatchery cannot fire after the switch to the
								// warehouse.
								ClearEvent ();
								ClosePanel ();
								WareHouseUIManager.Instance.InitWarehouse ();
				}

				public void OnClickHomeBtn ()
				{
								if (TipUIManager.Instance.HasActivePanel || MessageWaitingUIManager.Instance.IsWaiting) {
												return;
								}

								GameManager.instance.CurrentGameScene = GameScene.HomelandScene;

								SoundManager.Instance.PlaySfxEvent (SoundInfo.UI_ANJIAN3);
								EnterHome ("hatchHouse");
				}

				public void EnterHome (string houseName)
				{
								// Switches the lights: the first child of HomeLight is turned on
								// and the first child of HatchHouseLight is turned off, each only
								// if that object exists.
								if (GameObject.Find ("HomeLight") != null) {
												GameObject.Find ("HomeLight").transform.GetChild (0).gameObject.SetActive (true);
								}
								
								if (GameObject.Find ("HatchHouseLight") != null) {
												GameObject.Find ("HatchHouseLight").transform.GetChild (0).gameObject.SetActive (false);
								}			
								
				
								MachineManager.ActiveInstance.HideMachine ();
				
								if (GameManager.instance.backgroundTrans != null) {
												GameManager.instance.backgroundTrans.gameObject.SetActive (false);
								}

								MainUI.Instance.Unload ();
								ClosePanel ();
								// SetActiveScene works only on a loaded scene, so the scene at
								// build index 5 must already be loaded when this runs.
								UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByBuildIndex (5);
								
								UnityEngine.SceneManagement.SceneManager.SetActiveScene (scene); 
				
								HomeUIManager.Instance.Init (houseName);
				}

				public void RefreshDollList ()
				{
								dollList.RemoveChildrenToPool ();
								// Controller 0 chooses the theme tab. Index 0 and 1 each load one
								// theme, and any other index leaves the list empty after the clear
								// above.
								switch (HatchCom.GetControllerAt (0).selectedIndex) {
								case 0:
												RefreshDollListOfTheme ("森林");
												break;
								case 1:
												RefreshDollListOfTheme ("其他");
												break;
								}
				}

				public void RefreshHatcheryList ()
				{
								hatcheryList.RemoveChildrenToPool ();
								// Invisible padding items go at both ends, so the real slots start
								// at child index offset (1). For example, 3 slots give 5 children,
								// with the slots at indices 1 to 3.
								hatcheryList.AddItemFromPool ().visible = false;
								PersistentMode.instance.PlayerData.hatcheryInventoryData.AddHatcheryUI (hatcheryList);
								hatcheryList.AddItemFromPool ().visible = false;
								GTextField hatcheryIndex = HatchCom.GetChild ("hatcheryIndex").asTextField;
								// Shown as "hatching/total"; for example, 2 busy slots out of 5
								// reads "2/5".
								hatcheryIndex.text = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatchingHatcheryCount () + "/" + AllHatcheryNum;
				}

				/// <summary>
				/// Shift from a slot's data index to its child index in hatcheryList, which allows
				/// for the leading padding item that RefreshHatcheryList adds.
				/// </summary>
				public static readonly int offset = 1;
				private readonly float timeInterval = 1f;


				/// <summary>
				/// Display diameter for doll models in the doll list items and in ShowHatcheryDoll.
				/// </summary>
				private static readonly float DIAMETER_IN_PIXEL = 229;

				private void RefreshDollListOfTheme (string themeStr)
				{
								List<UnhatchedDollData> unhatchedDolls = PersistentMode.instance.PlayerData.unhatchedInventoryData.FindUnhatchedDollDatasWithTheme (themeStr);
				
								for (int i = 0; i < unhatchedDolls.Count; i++) {
												DollData item = unhatchedDolls [i].DollData;
				            
												GComponent wfh = dollList.AddItemFromPool ("ui://娃娃机/wfh").asCom;
												// A new model is created for every item on each
												// refresh, loaded by assetName from the Resources
												// folder.
												GameObject character = UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/Role/Charactar/" + item.assetName)) as GameObject;
				                
												DollUtility.ShowDollInUIFromCenterToBottom (character, DIAMETER_IN_PIXEL, wfh.GetChild ("holder").asGraph, item, 1000f);
				                
												// The click handler reads this UnhatchedDollData
												// back from the item.
												wfh.data = unhatchedDolls [i];
												
												GTextField dollName = wfh.GetChild ("name").asTextField;
												dollName.text = item.name;
				                
												GTextField time = wfh.GetChild ("time").asTextField;
												CustomTime customTime = UIUtility.GetTime (item.totalHatchTimeInSecond);
				                
												// Times under 60 hours are shown as hh:mm:ss;
												// otherwise only the hour count and its unit are
												// shown. For example, 2 h 5 m 9 s reads 02:05:09.
												if (customTime.hour < 60) {
																time.text = customTime.hour.ToString ("00") + ":" + customTime.minute.ToString ("00") + ":" + customTime.second.ToString ("00");
												} else {
																time.text = customTime.hour + "小时";
												}
				                
												GTextField count = wfh.GetChild ("count").asTextField;
												count.text = unhatchedDolls [i].Count.ToString ();
				                
												GComponent rarity = wfh.GetChild ("rarity").asCom;
				            
												Controller c1 = rarity.GetController ("c1");
				                
												c1.selectedIndex = item.rarity;
				                
												wfh.GetChild ("isNew").visible = unhatchedDolls [i].IsNew;
								}
				
								// Set keeps a single click handler however often the list is
								// rebuilt.
								dollList.onClickItem.Set (ClickDollAtUnhatchedDolls);
				}

				private void AddAllListener ()
				{
								// Changing the theme tab plays a sound and rebuilds the doll list.
								// Set replaces any earlier handlers, so repeated ShowPanel calls
								// keep one handler per control.
								HatchCom.GetControllerAt (0).onChanged.Set (() => {
												SoundManager.Instance.PlaySfxEvent (SoundInfo.UI_ANJIAN2);
												RefreshDollList ();
								});

								returnButton.onClick.Set (ReturnToGame);
								homeCom.onClick.Set (OnClickHomeBtn);
								warehouseCom.onClick.Set (OnClickWareHouseBtn);
				}
				//回到游戏场景
				public void ReturnToGame ()
				{
								// Input is ignored while a tip panel is open or a reply is
								// pending. Otherwise it stops the hatchery music, starts the
								// catch-scene music, reloads MainUI and closes the panel.
								if (TipUIManager.Instance.HasActivePanel || MessageWaitingUIManager.Instance.IsWaiting) {
												return;
								}

								GameManager.instance.CurrentGameScene = GameScene.CatchScene;
								StopBGM ();
				
				
								PersistentMode.instance.taskManager.DispatchEvent (TaskEventType.ReturnEvent, new object[] {"clickReturnInHatchery"});
								SoundManager.Instance.PlaySfxEvent (SoundInfo.UI_ANJIAN3);
								GameManager.instance.PlayCatchSceneMusic ();
								MainUI.Instance.Load ();
								ClosePanel ();
				}

				public void AddHatchery ()
				{
				}

				//关闭孵化仓显示面板
				public void ClosePanel ()
				{
								// Stops the per-second tick that ShowPanel started.
								Timers.inst.Remove (UpdateHatchLeftTime);

								if (GameManager.instance != null) {
												Camera.main.cullingMask = (int)GameManager.instance.cameraLayer;
								}
								
								// Detaches the panel only if it is attached, so a second call
								// changes nothing.
								if (HatchCom.parent == GRoot.inst) {
												GRoot.inst.RemoveChild (HatchCom);
								}

								Debug.Log ("关闭孵化仓Panel");
				}

				//点击孵化仓外娃娃
				private void ClickDollAtUnhatchedDolls (EventContext context)
				{
								// The click is ignored outside the hatchery scene or when the
								// guide says input can't be handled. With
								// disableClickDollExceptFirstOne set, only the first item
								// responds.
								if (GameManager.instance.CurrentGameScene != GameScene.HatcheryScene) {
												return;
								}
								if (!GuideUIManager.Instance.CanHandle) {
												return;
								}

				
								if (disableClickDollExceptFirstOne && dollList.GetChildIndex (context.data as GObject) != 0) {
												return;
								}

				
								SoundManager.Instance.PlaySfxEvent (SoundInfo.SELECT_PAOPAO);
								UnhatchedDollData doll = (context.data as GObject).data as UnhatchedDollData;
				
								// A new doll first needs the server to clear its flag, and the
								// 1022 handler then does the refresh and opens the info panel. A
								// doll that is already seen goes straight to those steps.
								if (doll.IsNew) {
												MessageWaitingUIManager.Instance.ShowPanel (true);
												MsgReqClickDollAtHatchery message = new MsgReqClickDollAtHatchery ();
												message.Uid = PersistentMode.instance.Guid;
												message.DollName = doll.DollName;
												NetworkManager.Instance.SendMessage<MsgReqClickDollAtHatchery> (new HeadStruct (){ cFlag = (int)MagicCode.MC_DOLL, cCate = (int)AppCode.CATE_0, dwID = 1021}, message);
								} else {
												RefreshDollList ();
												ShowDollInfoPanelFromDolls (doll.PlayerDollData);
												PersistentMode.instance.taskManager.DispatchEvent (TaskEventType.LobbyEvent, new object[] {"clickDoll"});
								}
				}

				private void ClickDollAtHatchery (EventContext context)
				{
								if (GameManager.instance.CurrentGameScene != GameScene.HatcheryScene) {
												return;
								}

				
								SoundManager.Instance.PlaySfxEvent (SoundInfo.SELECT_PAOPAO);
								// This local id shadows the field, so the field is not changed
								// here; ClickFinishButton sets it from the same sender when it is
								// called.
								int hatcheryID = (int)(context.sender as GObject).parent.data;
								HatcheryData hatcheryData = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData (hatcheryID);
								if (!hatcheryData.hasFinished) {
												ShowDollInfoPanelFromHatchery (hatcheryData.id);
								} else {
												// Passing the same context works because
												// ClickFinishButton also takes the id from the
												// sender's parent data.
												ClickFinishButton (context);
								}
				}

				//在孵化仓外点击显示信息
				void ShowDollInfoPanelFromDolls (PlayerDollData playerDoll)
				{
								// The last argument, 0, marks the doll-list source;
								// ShowDollInfoPanelFromHatchery passes 1 with a hatchery id
								// instead.
								TipUIManager.Instance.ShowSubPanel (false, PanelType.DollInfo, this, playerDoll, 0);
				}
				//在孵化仓里点击显示信息
				void ShowDollInfoPanelFromHatchery (int hatcheryID)
				{
								Debug.LogFormat ("disableClickDollInHatcheryWhenGuide: {0}", disableClickDollInHatcheryWhenGuide);
				
				
								if (disableClickDollInHatcheryWhenGuide) {
												return;
								}
								GuideMaskManager.Instance.HideFinger ();
				
								TipUIManager.Instance.ShowSubPanel (false, PanelType.DollInfo, this, hatcheryID, 1);
				}

				void CloseDollInfoPanel ()
				{
								// Puts both controllers back at index 1, the same values ShowPanel
								// sets.
								HatchCom.GetController ("dollInfoController").selectedIndex = 1;
								HatchCom.GetController ("maskController").selectedIndex = 1;
				}

				#region 孵化出来娃娃动画，播放，之后展示娃娃信息

				//把已经孵化出来的娃娃，显示在孵化仓里
				public void ShowHatchedDoll (GameObject currentDoll, int hatcheryID, PlayerDollData playerDoll, GoWrapper currentWrapper)
				{
								// The slot is looked up by its data, so that data must already
								// hold this id. It is set again further down.
								GComponent hatcheryCom = GetHatcheryCom (hatcheryID);

								RefreshDollList ();
								
								GTextField hatcheryIndex = HatchCom.GetChild ("hatcheryIndex").asTextField;
				
								hatcheryIndex.text = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatchingHatcheryCount () + "/" + AllHatcheryNum;
				
								// Moves the existing doll out of its old parent at unit scale and
								// empties the old wrapper, so the doll can be shown in this slot's
								// holder.
								currentDoll.transform.parent = null;
								currentDoll.transform.localScale = Vector3.one;
				
								currentWrapper.supportStencil = false;
								currentWrapper.wrapTarget = null; //Destroy wrapper
				
								Debug.LogFormat ("hatcheryID: {0}, hatcheryCom: {1}", hatcheryID, hatchCom);
				
								hatcheryCom.GetChild ("anim").asMovieClip.visible = true;
				
								hatcheryCom.GetChild ("anim").asMovieClip.playing = false;
								hatcheryCom.GetChild ("anim").asMovieClip.frame = 0;
								// Plays the hatch clip once from its first frame; the end callback
								// fires OnHatchAnimEnd a single time.
								hatcheryCom.GetChild ("anim").asMovieClip.SetPlaySettings (0, -1, 1, -1);
								hatcheryCom.GetChild ("anim").asMovieClip.playing = true;
								hatcheryCom.GetChild ("anim").asMovieClip.onPlayEnd.Set (() => {
												if (OnHatchAnimEnd != null) {
																OnHatchAnimEnd (hatcheryCom);
																OnHatchAnimEnd = null;
												}
								});
				
								SkinnedMeshRenderer[] skins = DollUtility.FindSkinnedMeshRenderers (currentDoll);
				
								GGraph holder = hatcheryCom.GetChild ("dollBall").asCom.GetChild ("holder").asGraph;
				
								int index = DollUtility.ShowDollInUI (currentDoll, DollInfoPanelController.DIAMETER_OF_DOLL_INFO_BALL, holder, playerDoll.dollData, 1000);
				
								// Moves the model so its mesh bounds centre sits where its root
								// was. For example, root at (0,0,0) and centre at (0,0.5,0) give
								// an offset of (0,-0.5,0), and the centre ends at the origin.
								Vector3 offSet = currentDoll.transform.position - skins [index].bounds.center;
				
								currentDoll.transform.position += offSet;
				
								currentDoll = null;
				
								CloseDollInfoPanel ();
				
								// Both slot controllers go to index 1, the occupied state,
								// matching ShowHatchery and ShowHatcheryDoll for a slot with a
								// doll.
								hatcheryCom.GetControllerAt (0).selectedIndex = 1;
								hatcheryCom.GetControllerAt (1).selectedIndex = 1;
				
								hatcheryCom.GetChild ("name").asTextField.text = playerDoll.dollData.name;
				
								CustomTime customTime = UIUtility.GetTime (playerDoll.dollData.totalHatchTimeInSecond);
								// Shows the full hatch time as hh:mm:ss; the next tick replaces it
								// with the time left.
								hatcheryCom.GetChild ("time").asTextField.text = customTime.hour.ToString ("00") + ":" + customTime.minute.ToString ("00") + ":" + customTime.second.ToString ("00");
				
								hatcheryCom.data = hatcheryID;

								hatcheryCom.GetChild ("n5").onClick.Set (ClickAccButton);
								hatcheryCom.GetChild ("dollBall").onClick.Set (ClickDollAtHatchery);

								hatcheryCom.GetChild ("rarity").asCom.GetControllerAt (0).selectedIndex = playerDoll.dollData.rarity;

								SoundManager.Instance.PlaySfxEvent (SoundInfo.FUHUA_UP);
				}

				private int CheckAvailableHatcherNearBy ()
				{
								int hatcheryIndex = -1;
								for (int i = 0; i < PersistentMode.instance.PlayerData.hatcheryInventoryData.Count; i++) {
												GObject child = hatcheryList.GetChildAt (i + offset);
												if (child.position.x - child.width * 0.5f > hatcheryList.scrollPane.scrollingPosX) {
																if (child.position.x + child.width * 0.5f < hatcheryList.scrollPane.scrollingPosX + hatcheryList.width) {
																				if (PersistentMode.instance.PlayerData.hatcheryInventoryData.IsHatcheryAvailable (i)) {
																								hatcheryIndex = i;
																								return hatcheryIndex;
																				}
																}
												}
								}
								return hatcheryIndex;
				}

				public void ShowHatchery (int id, GComponent hatcheryCom)
				{
								// Stores the slot id in data; GetHatcheryCom, the click handlers
								// and the timer all read it from there.
								hatcheryCom.data = id;
								hatcheryCom.GetChild ("n32").visible = false;

								// Clicking n0 shows n32 and plays transition t5 only while
								// controller c2 is at index 0.
								hatcheryCom.GetChild ("n0").onClick.Set (() => {
												if (hatcheryCom.GetController ("c2").selectedIndex == 0) {
																hatcheryCom.GetChild ("n32").visible = true;
																hatcheryCom.GetTransition ("t5").Play ();
												}
								});

				
								// A free slot gets both controllers set to 0. An occupied slot
								// gets controller 0 set to 1 and shows its doll.
								if (PersistentMode.instance.PlayerData.hatcheryInventoryData.IsHatcheryAvailable (id)) {
												hatcheryCom.GetControllerAt (0).selectedIndex = 0;
												hatcheryCom.GetControllerAt (1).selectedIndex = 0;
								} else {
												hatcheryCom.GetControllerAt (0).selectedIndex = 1;
												ShowHatcheryDoll (id, hatcheryCom);
								}
				}

				private void ShowHatcheryDoll (int id, GComponent hatcheryCom)
				{
								hatcheryCom.GetChild ("n32").visible = false;
								hatcheryCom.GetControllerAt (1).selectedIndex = 1;
								HatcheryData hatcheryData = PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData (id);
								DollData doll = hatcheryData.currentPlayerDoll.dollData;
								// Loads the doll prefab by assetName, fits it into the slot's ball
								// holder, then recentres it the same way ShowHatchedDoll does.
								GameObject character = UnityEngine.Object.Instantiate (Resources.Load (ResourcePathInfo.CHARACTAR_PREFAB_PATH + doll.assetName)) as GameObject;
				
								SkinnedMeshRenderer[] skins = DollUtility.FindSkinnedMeshRenderers (character);
				
								GGraph holder = hatcheryCom.GetChild ("dollBall").asCom.GetChild ("holder").asGraph;
				
								int index = DollUtility.ShowDollInUI (character, DIAMETER_IN_PIXEL, holder, doll, 1000);
				
								Vector3 offSet = character.transform.position - skins [index].bounds.center;
				
								character.transform.position += offSet;
				
								hatcheryCom.GetChild ("anim").asMovieClip.visible = false;
								
								hatcheryCom.GetChild ("name").asTextField.text = doll.name;

								UIUtility.ShowTime (hatcheryCom.GetChild ("time").asTextField, UIUtility.GetTime (PersistentMode.instance.PlayerData.hatcheryInventoryData.GetHatcheryData ((int)hatcheryCom.data).LeftTime));

								hatcheryCom.GetChild ("rarity").asCom.GetControllerAt (0).selectedIndex = doll.rarity;

								(hatcheryCom.GetChild ("n5").asCom).onClick.Set (ClickAccButton);
								hatcheryCom.GetChild ("dollBall").onClick.Set (ClickDollAtHatchery);

								// Same progress formula and 0.05..0.95 ring range as
								// UpdateHatchLeftTime, so the slot is correct before the first
								// tick. Here the time left is not clamped at 0.
								float factor = (float)(doll.totalHatchTimeInSecond - hatcheryData.LeftTime) / (float)(doll.totalHatchTimeInSecond);
								float startEndFillAmount = 0.05f;

								hatcheryCom.GetChild ("n2").asImage.fillAmount = ChangeFactorToFillAmount (factor, startEndFillAmount, 1f - startEndFillAmount);
								hatcheryCom.GetChild ("n21").asImage.rotation = ChangeFactorToFillAmount (factor, -180f + startEndFillAmount * 360f, -180f + (1f - startEndFillAmount) * 360f);
								hatcheryCom.GetChild ("n15").asCom.GetChild ("n19").asImage.fillAmount = ChangeFactorToFillAmount (factor, startEndFillAmount, 1f - startEndFillAmount);

								// A slot that is already finished when shown fires the one-shot
								// event and switches to its finished state at once, without
								// waiting for a tick.
								if (PersistentMode.instance.PlayerData.hatcheryInventoryData.isHatcheryFinished (hatcheryData)) {
												if (OnHatchTimeEnd != null) {
																OnHatchTimeEnd (hatcheryCom);
																OnHatchTimeEnd = null;
												}

												ShowFinishedButton (hatcheryCom);
								}
				}

				//点击了加速道具时，在孵化仓界面上要展示的内容
				public void ClickAccButton (EventContext context)
				{
								// The slot id comes from the button's parent. It is passed to the
								// accelerate sub-panel together with two zero arguments.
								if (disableClickAccButton) {
												return;
								}

								int hatcheryID = (int)(context.sender as GObject).parent.data;
				
								TipUIManager.Instance.ShowSubPanel (false, PanelType.Accelerate, 0, 0, hatcheryID);
								
				
								if (OnClickAccButtonInHatchery != null) {
												OnClickAccButtonInHatchery ();
								}
				}

				public void ShowWarehouseScaleAnim ()
				{
								if (OnHatchEndDollArrvieWarehouse != null) {
												OnHatchEndDollArrvieWarehouse ();
												OnHatchEndDollArrvieWarehouse = null;
								}

								// Scales to 1.3 over 0.2 s, and the two yoyo loops bring it back
								// to its starting scale.
								warehouseCom.TweenScale (new Vector2 (1.3f, 1.3f), 0.2f).SetLoops (2, LoopType.Yoyo);
				}

				#endregion
				/// <summary>
				/// True while the hatchery music is on. PlayBGM and StopBGM send a sound event only
				/// when this changes, so opening the panel again does not restart the music.
				/// </summary>
				public bool isPlaying = false;

				private void PlayBGM ()
				{
								if (isPlaying) {
												return;
								}

								isPlaying = true;
								SoundManager.Instance.PlaySfxEvent (SoundInfo.PEI_YUE3_BOFANG);
				}
				
				private void StopBGM ()
				{
								if (isPlaying) {
												isPlaying = false;
												SoundManager.Instance.PlaySfxEvent (SoundInfo.PEI_YUE3_STOP);
								}
				}
}
