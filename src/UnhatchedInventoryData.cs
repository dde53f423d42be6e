/*
 * Holds the unhatched dolls as groups, one UnhatchedDollData per doll name. The server string
 * rebuilds all groups sorted by name. PutDollGOToUnhatchedInventory and RemovePlayerDoll then
 * adjust one group at a time, and a group is dropped once it empties.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnhatchedInventoryData
{
    private List<UnhatchedDollData> unhatchedPlayerDolls;

    public UnhatchedInventoryData()
    {
        unhatchedPlayerDolls = new List<UnhatchedDollData>();
    }

    /// <summary>
    /// Field 0 is not read; after it come triples of doll name, count and new flag, where "0" means
    /// not new and any other text means new. Example: "u,A,2,1" gives (4 - 1) / 3 = 1 triple, which
    /// becomes group A with two entries, marked new.
    /// </summary>
    public void RefreshUnhatchedDollDataFromServer(string item)
    {
        unhatchedPlayerDolls.Clear();
        string[] playerDolls = item.Trim().Split(',');
        int playerDollLength = 3;
        int collectStrStartIndex = 1;
        int playerDollCount = (playerDolls.Length - collectStrStartIndex) / playerDollLength;

        List<UnhatchedDollData> newDatas = new List<UnhatchedDollData>();

        for (int i = 0; i < playerDollCount; i++)
        {
            string dollName = playerDolls[i * playerDollLength + collectStrStartIndex];
            int count = int.Parse(playerDolls[i * playerDollLength + collectStrStartIndex + 1]);
            bool isNew = playerDolls[i * playerDollLength + collectStrStartIndex + 2] == "0" ? false : true;
            DollData doll = PersistentMode.instance.AllDollsData.GetDollDataByName(dollName).CopySelf();

            UnhatchedDollData playerDoll = new UnhatchedDollData();
            // Order matters here: Count creates the entries, DollData then gives all of them this
            // one copy, and IsNew writes to that copy.
            playerDoll.Count = count;
            playerDoll.DollData = doll;
            playerDoll.IsNew = isNew;

            newDatas.Add(playerDoll);
        }

        // Groups added later by PutDollToUnhatchedInventory are appended, so only this refresh
        // sorts the groups by name.
        unhatchedPlayerDolls = newDatas.OrderBy(x => x.DollName).ToList();
    }

    public void RemovePlayerDoll(PlayerDollData playerDoll)
    {
        UnhatchedDollData unhatchedDollData = unhatchedPlayerDolls.Find(x => x.DollData.name == playerDoll.dollData.name);
        if (unhatchedDollData != null)
        {
            unhatchedDollData.RemovePlayerDoll(playerDoll.dollData.name);
            if (unhatchedDollData.Count == 0)
            {
                unhatchedPlayerDolls.Remove(unhatchedDollData);
            }
        }
    }

    public List<UnhatchedDollData> FindUnhatchedDollDatasWithTheme(string themeStr)
    {
        return unhatchedPlayerDolls.Where(x => x.DollData.theme == themeStr).ToList();
    }

    public void PutDollGOToUnhatchedInventory(GameObject doll)
    {
        // Expects the DollManager under the object's first child; GetChild(0) throws if the object
        // has no children.
        DollData dollData = doll.transform.GetChild(0).GetComponentInChildren<DollManager>().PlayerDoll.dollData;
        PutDollToUnhatchedInventory(dollData);
    }

    private void PutDollToUnhatchedInventory(DollData dollData)
    {
        PlayerDollData playerDoll = new PlayerDollData(-1);
        // Stores a copy, so changes to this entry's plain fields stay apart from the scene doll's
        // DollData.
        playerDoll.dollData = dollData.CopySelf();

        UnhatchedDollData unhatchedPlayerDoll = unhatchedPlayerDolls.Find(x => x.DollName == dollData.name);
        if (unhatchedPlayerDoll == null)
        {
            unhatchedPlayerDoll = new UnhatchedDollData();
            unhatchedPlayerDoll.Count = 1;
            unhatchedPlayerDoll.DollData = playerDoll.dollData;
            unhatchedPlayerDolls.Add(unhatchedPlayerDoll);
        }
        else
        {
            unhatchedPlayerDoll.AddPlayerDoll(playerDoll);
        }

        // In both branches this marks entry 0's doll as new, which makes the group report IsNew.
        unhatchedPlayerDoll.IsNew = true;
    }

    public UnhatchedDollData GetUnhatchedPlayerDollByName(string dollName)
    {
        return unhatchedPlayerDolls.Find(x => x.DollData.name == dollName);
    }
}
