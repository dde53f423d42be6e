/*
 * Logs the player in through a lazily created singleton. The login button connects to the server
 * and queues Login to run on connection. Login sends a request with the stored or a freshly
 * generated guid and shows a waiting panel. The reply reaches OnLoginMessageReceived, which on
 * success saves the guid, closes the screen, enters the game and loads every doll list from the
 * response.
 */
using System;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class LoginUIManager
{
	private static LoginUIManager instance;

	/// <summary>
	/// Set by Login and read by the reply handler, so a newly generated guid reaches PersistentMode
	/// only after the server accepts it.
	/// </summary>
	private string guid;

	private GComponent loginUIComp;

	private GComponent loginButton;

	private GTextField versionText;

	private LoginUIManager()
	{
		// Runs once, because the private constructor is reached only through Instance; replies for
		// message id 3 go to the handler.
		NetworkManager.Instance.RegisterMessageProcessor(3, OnLoginMessageReceived);
	}

	public static LoginUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LoginUIManager();
			}
			return instance;
		}
	}

	private void OnLoginMessageReceived(int id, byte[] sequence, int offset)
	{
		Debug.LogFormat("登录消息receive! message id: {0}", id);
		Dollmachine.MsgResPlayerLogin msgRes = NetworkManager.Instance.ParseMessage<Dollmachine.MsgResPlayerLogin>(sequence);
		// Errcode 0 means success. Any other value only logs an error and leaves the login screen
		// open.
		if (msgRes.Errcode == 0)
		{
			Debug.LogFormat("注册成功！guid: {0}", guid);

			//将返回来的数据匹配到本地
			if(PersistentMode.instance.Guid!=guid)
			{
				PersistentMode.instance.Guid = guid;
			}
			TalkingDataManager.Instance.SendCustomEvent("日启动", new System.Collections.Generic.Dictionary<string, object>(){{"玩家ID",guid}});
 
			ClosePanel();
			 
			PersistentMode.instance.gameMode = GameMode.Normal;
			PersistentMode.instance.EnterGame();
			/// 已经选过娃娃，不需要调出喜欢UI界面
			if (msgRes.Flag)
			{
				Debug.LogFormat("已经选过娃娃");

				Debug.LogFormat("选择过的喜欢的娃娃：{0}", msgRes.Likelist);
				PersistentMode.instance.FavourDolls.ParseLikedDollNamesBy(msgRes.Likelist);
			}
			else
			{
				Debug.LogFormat("没有选过娃娃");
			}

			// Mirrors Flag; when Flag is false, FavourDolls is left unchanged.
			PersistentMode.instance.HasSelectedLikeList = msgRes.Flag;

			NetworkMessageParser.Instance.UpdateMachineDollList(
				PersistentMode.instance.reservedDollsManager, msgRes.MachineDollList);
			NetworkMessageParser.Instance.UpdateHatcheryDollList(
				PersistentMode.instance.PlayerData, msgRes.HatcheryDollList);
			NetworkMessageParser.Instance.UpdateWarehouseDollList(msgRes.WarehouseDollList);
			NetworkMessageParser.Instance.UpdateHomeDollList(msgRes.HomeDollList);

			// NetworkStatusManager already closed the waiting panel that Login opened, right after Login ran.
			MessageWaitingUIManager.Instance.ClosePanel();
		}
		else
		{
			Debug.LogErrorFormat("注册失败！");
		}
	
		// Runs after both success and failure, so Login is removed from the connection callbacks
		// either way.
		NetworkStatusManager.instance.UnRegisterOnNetworkConnected(Login);
	}

	public void ShowPanel()
	{
		loginUIComp = UIPackage.CreateObject("娃娃机", "登录").asCom;
		UIUtility.AdjustScreenSize(loginUIComp, true);

		loginButton = loginUIComp.GetChild("n1").asCom;
		loginButton.onClick.Set(ClickLoginButton);

		versionText = loginUIComp.GetChild("n4").asTextField;
		// Prefixes the Unity player version, so for example "1.0.3" shows as "v1.0.3".
		versionText.text = "v" + Application.version;
	}

	public void ClosePanel()
	{
		if (loginUIComp == null)
		{
			return;
		}
		loginUIComp.Dispose();
		loginUIComp = null;
	}

	public void ClickLoginButton()
	{
		SoundManager.Instance.PlaySfxEvent(SoundInfo.XUAN_ZE);

		NetworkManager.Instance.Connect(NetworkInfo.REMOTE, NetworkInfo.PORT, string.Empty, string.Empty);
		NetworkStatusManager.instance.RegisterOnNetworkConnectedOnce(Login);
	}

	private void Login()
	{
		Debug.LogFormat("Enter Login");
		guid = PersistentMode.instance.Guid;
		// A null or empty stored guid marks a new player and gets a fresh GUID string. Both
		// branches then send the same request with header dwID 22.
		if (guid == null || guid == string.Empty)
		{
			Debug.LogFormat("未注册！");
			guid = Guid.NewGuid().ToString(); 

			Dollmachine.MsgReqPlayerLogin msgReq = new Dollmachine.MsgReqPlayerLogin();
			msgReq.ChannelId = 0;
			msgReq.PlatformId = 0;
			msgReq.LoginType = 1;
			msgReq.Version = 0;
			msgReq.Uid = guid;
			msgReq.Pwd = string.Empty;

			HeadStruct headStruct = new HeadStruct() {cFlag = (int)MagicCode.MC_DOLL, cCate = (int)AppCode.CATE_0, dwID = 22};
			Debug.LogFormat("Send Message...");
			NetworkManager.Instance.SendMessage(headStruct, msgReq);
		}
		else
		{
			Debug.LogFormat("已注册！");
			Dollmachine.MsgReqPlayerLogin msgReq = new Dollmachine.MsgReqPlayerLogin();
			msgReq.ChannelId = 0;
			msgReq.PlatformId = 0;
			msgReq.LoginType = 1;
			msgReq.Version = 0;
			msgReq.Uid = guid;
			msgReq.Pwd = string.Empty;

			HeadStruct headStruct = new HeadStruct() {cFlag = (int)MagicCode.MC_DOLL, cCate = (int)AppCode.CATE_0, dwID = 22};
			Debug.LogFormat("Send Message...");
			NetworkManager.Instance.SendMessage(headStruct, msgReq);
		}
		MessageWaitingUIManager.Instance.ShowPanel(true);
	}

}
