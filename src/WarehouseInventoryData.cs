/*
 * Indexes warehouse dolls by name, with one WarehouseDollData group per name. Adding or removing a
 * doll updates its group, creating a group for a new name or dropping one that empties. Every
 * change, including a full replace, hands the dictionary to WareHouseUIManager.
 */
using System.Collections.Generic;
using System.Linq;

public class WarehouseInventoryData
{
    private Dictionary<string, WarehouseDollData> warehouseDollDict;

    public WarehouseInventoryData()
    {
        warehouseDollDict = new Dictionary<string, WarehouseDollData>();
    }

    /// <summary>
    /// Returns a new list of the current names, so later changes to the dictionary do not alter it.
    /// </summary>
    public List<string> DollNameList { get { return warehouseDollDict.Keys.ToList(); } }

    public int Count { get { return warehouseDollDict.Count; } }

    public void ClearData()
    {
        warehouseDollDict.Clear();
    }

    public void AddPlayerDoll(PlayerDollData playerDoll)
    {
        if (warehouseDollDict != null)
        {
            string dollName = playerDoll.dollData.name;

            if (warehouseDollDict.ContainsKey(dollName))
            {
                warehouseDollDict[dollName].AddPlayerDoll(playerDoll);
            }
            else
            {
                WarehouseDollData nextDollData = new WarehouseDollData();

                nextDollData.AddPlayerDoll(playerDoll);
                warehouseDollDict.Add(dollName, nextDollData);
            }
        }

        WareHouseUIManager.Instance.SetWarehouseDollDict(warehouseDollDict);
    }

    public void RemovePlayerDoll(PlayerDollData playerDoll)
    {
        if (warehouseDollDict != null)
        {
            string dollName = playerDoll.dollData.name;

            if (warehouseDollDict.ContainsKey(dollName))
            {
                warehouseDollDict[dollName].RemovePlayerDoll(playerDoll);

                if (warehouseDollDict[dollName].Count == 0)
                {
                    warehouseDollDict.Remove(dollName);
                }
            }
        }

        WareHouseUIManager.Instance.SetWarehouseDollDict(warehouseDollDict);
    }

    /// <summary>
    /// 从服务器初始化WarehouseInventory数据，将会覆盖之前的数据
    /// </summary>
    public void InitWarehouseDollDict(Dictionary<string, WarehouseDollData> warehouseDollDict)
    {
        // Keeps the caller's dictionary itself, so later adds and removes also change that object.
        this.warehouseDollDict = warehouseDollDict;
        WareHouseUIManager.Instance.SetWarehouseDollDict(warehouseDollDict);
    }

    /// <summary>
    /// Throws KeyNotFoundException when no group has that name, and returns null when the group has
    /// no doll with that id.
    /// </summary>
    public PlayerDollData GetPlayerDollBy(string dollName, int dollID)
    {
        return this.warehouseDollDict[dollName].PlayerDolls.Find(x => x.identifier == dollID);
    }
}
