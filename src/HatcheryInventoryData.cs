/*
 * Tracks hatchery slots, each of which may hold a player doll until its hatch time runs out. The
 * server string rebuilds the whole slot list. AddPlayerDoll, RemovePlayerDoll and the availability
 * checks then act on slots found by id or by the held doll's identifier. Slot order is list order,
 * which decides both the slot GetAvailableHatchery picks and the order of the UI items
 * AddHatcheryUI creates.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class HatcheryInventoryData
{
    private List<HatcheryData> hatcheryDatas;

    public HatcheryInventoryData()
    {
        hatcheryDatas = new List<HatcheryData>();
    }

    public int Count { get { return hatcheryDatas.Count; } }

    public int GetHatchingHatcheryCount()
    {
        int count = 0;
        for (int i = 0; i < hatcheryDatas.Count; i++)
        {
            if (hatcheryDatas[i].currentPlayerDoll != null)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Expects comma-separated fields: field 0 is not read, field 1 is the slot count, and then
    /// come triples of doll name, identifier and hatch time. Example: "s,3,A,7,120" makes three
    /// slots, and (5 - 2) / 3 = 1 triple puts doll A with id 7 in slot 0 via SetHatchEndTime(120).
    /// Triples fill the slots in order, so there must be no more triples than slots; a trailing
    /// partial triple is dropped by the integer division.
    /// </summary>
    public void RefreshHatcheryDataFromServer(string item)
    {
        hatcheryDatas.Clear();
        string[] playerDolls = item.Trim().Split(',');
        int playerDollLength = 3;
        int hatchStrStartIndex = 2;
        int playerDollCount = (playerDolls.Length - hatchStrStartIndex) / playerDollLength;
        int hatchCount = int.Parse(playerDolls[1]);
        List<HatcheryData> newDatas = new List<HatcheryData>();

        for (int i = 0; i < hatchCount; i++)
        {
            // Each slot is constructed with its index and emptied before any doll is placed.
            HatcheryData data = new HatcheryData(i);
            data.ClearData();
            newDatas.Add(data);
        }

        for (int i = 0; i < playerDollCount; i++)
        {
            string dollName = playerDolls[i * playerDollLength + hatchStrStartIndex];
            int identifier = int.Parse(playerDolls[i * playerDollLength + hatchStrStartIndex + 1]);
            int hatchTime = int.Parse(playerDolls[i * playerDollLength + hatchStrStartIndex + 2]);

            // Each hatching doll gets its own CopySelf of the loaded definition, so its
            // per-instance flags stay out of AllDollsData.
            DollData doll = PersistentMode.instance.AllDollsData.GetDollDataByName(dollName).CopySelf();
            PlayerDollData playerDoll = new PlayerDollData(identifier);
            playerDoll.dollData = doll;
            newDatas[i].currentPlayerDoll = playerDoll;
            newDatas[i].SetHatchEndTime(hatchTime);
        }

        // The list is swapped in only after every triple has parsed. A parse failure throws before
        // this point, leaving hatcheryDatas empty because it was cleared at the start.
        hatcheryDatas = newDatas;
    }
    /// <summary>
    /// The slot id must exist. Hatch time comes from the doll's definition here, whereas the server
    /// refresh uses the time sent in the string.
    /// </summary>
    public void AddPlayerDoll(int hatcheryID, PlayerDollData playerDoll)
    {
        HatcheryData hatch = hatcheryDatas.Find(x => x.id == hatcheryID);
        hatch.currentPlayerDoll = playerDoll;
        hatch.SetHatchEndTime(playerDoll.dollData.totalHatchTimeInSecond);
    }

    public void RemovePlayerDoll(PlayerDollData playerDoll)
    {
        // Matches on identifier rather than reference, so a different PlayerDollData object with
        // the same id clears the same slot.
        HatcheryData refreshData = hatcheryDatas.Find(x => x.currentPlayerDoll != null && x.currentPlayerDoll.identifier == playerDoll.identifier);
        refreshData.ClearData();
    }

    public HatcheryData GetHatcheryData(int id)
    {
        return hatcheryDatas.Find(x => x.id == id);
    }

    public bool IsHatcheryAvailable(int id)
    {
        HatcheryData data = hatcheryDatas.Find(x => x.id == id);
        return data.currentPlayerDoll == null ? true : false;
    }

    /// <summary>
    /// A slot is finished only when it holds a doll and LeftTime is zero or below; an empty slot is
    /// never finished.
    /// </summary>
    public bool isHatcheryFinished(int id)
    {
        HatcheryData data = hatcheryDatas.Find(x => x.id == id);

        if (data.currentPlayerDoll == null) return false;
        if (data.LeftTime <= 0)
            return true;

        return false;
    }

    public bool isHatcheryFinished(HatcheryData hatcheryData)
    {
        if (hatcheryData.currentPlayerDoll == null) return false;
        if (hatcheryData.LeftTime <= 0)
            return true;

        return false;
    }

    public void AddHatcheryData(HatcheryData data)
    {
        hatcheryDatas.Add(data);
    }

    public void AddHatcheryUI(GList hatcheryList)
    {
        // UI适配
        for (int i = 0; i < hatcheryDatas.Count; i++)
        {
            GComponent hatcheryUIObj = hatcheryList.AddItemFromPool().asCom;
            HatchHouseUIManager.Instance.ShowHatchery(hatcheryDatas[i].id, hatcheryUIObj);
        }
    }

    public HatcheryData GetAvailableHatchery()
    {
        for (int i = 0; i < Count; i++)
        {
            if (hatcheryDatas[i].currentPlayerDoll == null)
                return hatcheryDatas[i];
        }

        return null;
    }
}
