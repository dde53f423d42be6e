/*
 * Lazily built waiting overlay held as a singleton. ShowPanel attaches it directly to the Stage
 * and shows or hides its inner loading part; IsWaiting reports whether it is attached, and
 * ClosePanel detaches it.
 */
using UnityEngine;
using FairyGUI;
public class MessageWaitingUIManager {
	private static MessageWaitingUIManager instance;
	private GComponent waitingComp;
	private GComponent loadingComp;

	private MessageWaitingUIManager(){
	}
	public static MessageWaitingUIManager Instance{
		get {
			if (instance == null) {
				instance = new MessageWaitingUIManager ();
			}
			return instance;
		}
	}

	public GComponent WaitingComp{
		get{
			if (waitingComp == null) {
				waitingComp = UIPackage.CreateObject ("娃娃机", "加载中").asCom;
				loadingComp = waitingComp.GetChild ("n2").asCom;
			}
			// Screen size is reapplied on every access, not only at creation.
			UIUtility.AdjustScreenSize (waitingComp,false);
			return waitingComp;
		}
	}
	public bool IsWaiting{
		get{ return Stage.inst.Contains (WaitingComp.displayObject);}
	}
	public void ShowPanel(bool showLoadingComp=true){
		Stage.inst.AddChild(WaitingComp.displayObject);
		// loadingComp is set only when the component is created; the WaitingComp access on the
		// line above makes sure it exists.
		loadingComp.visible = showLoadingComp;
	}
	public void ClosePanel(){
		// The guard makes closing a panel that isn't shown do nothing.
		if (Stage.inst.Contains (WaitingComp.displayObject)) {
			Stage.inst.RemoveChild (WaitingComp.displayObject);
		}
	}

}
