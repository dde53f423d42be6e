/*
 * Keeps the list of dolls reserved for the active machine. RefreshDolls refills it with spawnedNum
 * random favoured dolls and sends their comma-joined names to the server as message 1019. It also
 * logs an analytics event, shows a waiting panel and spawns the dolls without waiting for a reply.
 * The reply handler only logs the result and closes the panel. Init must run first, because only
 * Count creates the list on demand.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReservedDollsManager
{
    private readonly PersistentMode persistentMode;
    private List<DollData> reservedDolls;
    /// <summary>
    /// The list is created lazily here so that Count can be read even before Init.
    /// </summary>
    public int Count
    {
        get
        {
            if (reservedDolls == null)
            {
                reservedDolls = new List<DollData>();
            }
            return reservedDolls.Count;
        }
    }
    public ReservedDollsManager(PersistentMode persistentMode)
    {
        this.persistentMode = persistentMode;
    }
    public void Init()
    {
        reservedDolls = new List<DollData>();
    }
    public void ClearToGetRandomDolls()
    {
        reservedDolls.Clear();
        // This replaces the contents; a spawnedNum of 0 leaves the list empty.
        for (int i = 0; i < persistentMode.spawnedNum; ++i)
        {
            reservedDolls.Add(persistentMode.FavourDolls.GetRandomDollData());
        }
    }
    public void AddReservedDolls(DollData dollData)
    {
        reservedDolls.Add(dollData);
    }
    public void RemoveReservedDolls(string dollName)
    {
        // Only the first doll whose name matches is removed.
        reservedDolls.Remove(reservedDolls.Find(x =>
        {
            return x.name == dollName;
        }));
    }
    public void ClearReservedDolls()
    {
        reservedDolls.Clear();
    }
    public void RefreshDolls()
    {
        ClearToGetRandomDolls();

        Dollmachine.MsgReqRefreshMachineDoll msg = new Dollmachine.MsgReqRefreshMachineDoll();
        msg.Uid = persistentMode.Guid;
        
        var dollNameStr = string.Empty;
        // The names are joined with a trailing comma that is then cut off, so dolls A and B give
        // "A,B,", then "A,B"; an empty list sends an empty string.
        for (int i = 0; i < reservedDolls.Count; ++i)
        {
            dollNameStr += reservedDolls[i].name + ",";
        }
        if (dollNameStr.Length > 0)
        {
            dollNameStr = dollNameStr.Substring(0, dollNameStr.Length - 1);
        }
        msg.DollList = dollNameStr;

        //统计重置娃娃的次数
        string eventName = "重置刷新娃娃";
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("玩家ID", PersistentMode.instance.Guid);
        eventData.Add("娃娃列表", dollNameStr);
        TalkingDataGA.OnEvent(eventName, eventData);

        NetworkManager.Instance.SendMessage(new HeadStruct()
        {
            cFlag = (int)MagicCode.MC_DOLL,
            cCate = (int)AppCode.CATE_0,
            dwID = 1019
        }, msg);

        MessageWaitingUIManager.Instance.ShowPanel(true);

        // Spawning starts at once from the local list, before the server has answered.
        SpawnDolls();
    }
    public void SpawnDolls()
    {
        MachineManager.ActiveInstance.StartCoroutine(MachineManager.ActiveInstance.SpawnDollsE(reservedDolls));
    }

    public void OnMsgResRefreshMachineDollReceived(int id, byte[] sequence, int offset)
    {
        Dollmachine.MsgResRefreshMachineDoll response = NetworkManager.Instance.ParseMessage<Dollmachine.MsgResRefreshMachineDoll>(sequence);
        // An Errcode of 0 means success; on either outcome the panel closes and the reserved list
        // is left as it is.
        if (response.Errcode == 0)
        {
            Debug.LogFormat("刷新娃娃成功");
        }
        else
        {
            Debug.LogFormat("刷新娃娃失败");
        }
        MessageWaitingUIManager.Instance.ClosePanel();
    }

    /// <summary>
    /// Names are appended to the current list without clearing it; a name unknown to AllDollsData
    /// is skipped.
    /// </summary>
    public void ParseReservedDolls(string[] dollStrs)
    {
        for (int i = 0; i < dollStrs.Length; ++i)
        {
            var dollData = persistentMode.AllDollsData.GetDollDataByName(dollStrs[i]);
            if (dollData != null)
            {
                reservedDolls.Add(dollData);
            }
        }
    }

    public bool HasDolls()
    {
        return reservedDolls.Count > 0;
    }
}
