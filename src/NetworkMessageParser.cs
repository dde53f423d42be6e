/*
 * Parses comma- and semicolon-delimited server strings into the player's doll collections through
 * a lazily created singleton. Machine and hatchery lists are handed to their managers after
 * splitting, while warehouse and home lists are built into dictionaries here from the persistent
 * game state. Each update method replaces or refreshes its target collection rather than merging
 * into it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetworkMessageParser
{
    //单例模式
    static NetworkMessageParser instance;

    private NetworkMessageParser()
    {
    }

    public static NetworkMessageParser Instance
    {
        get
        {
            // The instance is created on first access and reused afterwards.
            if (instance == null)
            {
                instance = new NetworkMessageParser();
            }
            return instance;
        }
    }

    public void UpdateMachineDollList(ReservedDollsManager reservedDollsManager, string machineDollList)
    {
        string[] list = machineDollList.Trim().Split(',');
        // Clearing first means the parsed list replaces the old reserved dolls instead of adding
        // to them.
        reservedDollsManager.ClearReservedDolls();
        reservedDollsManager.ParseReservedDolls(list);

    }
    public void UpdateHatcheryDollList(PlayerData playerData, string hatcheryDollList)
    {
        // Each semicolon entry is routed by its first character, with 0 going to the hatchery and
        // 1 to unhatched dolls; any other start is ignored. The whole entry, flag included, is
        // passed on.
        string[] hatcheryDollListArr = hatcheryDollList.Trim().Split(';');
        for (int i = 0; i < hatcheryDollListArr.Length; i++)
        {
            if (hatcheryDollListArr[i].StartsWith("0"))
            {
                UpdateHatcheryDollListByFlag(playerData,0, hatcheryDollListArr[i]);
            }
            else if (hatcheryDollListArr[i].StartsWith("1"))
            {
                UpdateHatcheryDollListByFlag(playerData,1, hatcheryDollListArr[i]);
            }
        }
    }
    private void UpdateHatcheryDollListByFlag(PlayerData playerData,int flag, string item) {
        if (flag == 0)
        {
            playerData.hatcheryInventoryData.RefreshHatcheryDataFromServer(item);
        }
        else if (flag == 1)
        {
            playerData.unhatchedInventoryData.RefreshUnhatchedDollDataFromServer(item);
        }
    }
    public void UpdateWarehouseDollList(string warehouseDollList)
    {
        // Warehouse data is cleared even when the incoming list is empty, which leaves the
        // warehouse empty.
        PersistentMode.instance.PlayerData.warehouseInventoryData.ClearData();
        Dictionary<string, WarehouseDollData> warehouseDollDict = new Dictionary<string, WarehouseDollData>();
        if (!string.IsNullOrEmpty(warehouseDollList))
        {
            string[] warehouseDollListArr = warehouseDollList.Split(',');
            //三元一组表示一种萌物：名称、数量、是否为新
            int fieldsPerDoll = 3;
            int warehouseStartIndex = 0;
            // Integer division drops trailing fields that do not make a full triple, so seven
            // fields give two dolls and the seventh is ignored.
            int count = (warehouseDollListArr.Length - warehouseStartIndex) / fieldsPerDoll;
            for (int i = 0; i < count; i++)
            {
                string dollName = warehouseDollListArr[i * fieldsPerDoll + warehouseStartIndex].Trim();
                int dollCount = Convert.ToInt32(warehouseDollListArr[i * fieldsPerDoll + warehouseStartIndex + 1]);
                // Zero means not new; any other integer, such as 1 or 2, means new.
                bool isNew = (int.Parse(warehouseDollListArr[i * fieldsPerDoll + warehouseStartIndex + 2])) == 0 ? false : true;
                var data = new WarehouseDollData();
                data.Count = dollCount;
                data.DollData = PersistentMode.instance.AllDollsData.GetDollDataByName(dollName).CopySelf();
                data.IsNew = isNew;
                // Add throws if the same doll name appears twice in the list.
                warehouseDollDict.Add(dollName, data);
            }
            PersistentMode.instance.PlayerData.warehouseInventoryData.InitWarehouseDollDict(warehouseDollDict);

        }
        
    }
    public void UpdateHomeDollList(string homeDollList)
    {
        // The returned dictionary is cleared in place and then refilled with the parsed entries.
        Dictionary<int, PlayerDollData> dictHomeDoll = PersistentMode.instance.PlayerData.homelandInventoryData.GetHomeDollDict;
        dictHomeDoll.Clear();
        if(!string.IsNullOrEmpty(homeDollList))
        {
            string[] homeDollListArr = homeDollList.Split(';');
            for (int i = 0; i < homeDollListArr.Length; i++)
            {
                // Each entry needs at least a name and a numeric unique id, in that order.
                string[] fields = homeDollListArr[i].Split(',');
                string dollName = fields[0];
                int uniqueId = Convert.ToInt32(fields[1]);
                var homeDollData = new PlayerDollData(uniqueId);
                homeDollData.dollData = PersistentMode.instance.AllDollsData.GetDollDataByName(dollName).CopySelf();
                if(dictHomeDoll !=null)
                {
                    // For a repeated id, the first entry is kept and later ones are only logged.
                    if (!dictHomeDoll.ContainsKey(uniqueId))
                    {
                        dictHomeDoll.Add(uniqueId, homeDollData);
                    }
                    else
                    {
                        Debug.Log("萌物ID 重复");
                    }
                }
                
            }
        }
    }

}
