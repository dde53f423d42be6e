/*
 * Holds the warehouse dolls that share one name, each with its own identifier and DollData copy.
 * ParsePlayerDollsStr rebuilds the list from a server string, and the add and remove calls then
 * change it one doll at a time, with removal matching by identifier. NeedSyncData starts true and
 * is only stored here, for callers to read and reset.
 */
using System.Collections.Generic;

public class WarehouseDollData
{
    private List<PlayerDollData> playerDolls;
    public WarehouseDollData()
    {
        playerDolls = new List<PlayerDollData>();
        NeedSyncData = true;
    }

    public List<PlayerDollData> PlayerDolls { get { return playerDolls; } }

    public bool NeedSyncData { get; set; }

    /// <summary>
    /// Setting clears the list and adds that many entries with identifier -1, none of which has
    /// DollData until the DollData setter runs.
    /// </summary>
    public int Count
    {
        set
        {
            if (playerDolls == null)
            {
                playerDolls = new List<PlayerDollData>();
            }

            playerDolls.Clear();

            if (value > 0)
            {
                for (int i = 0; i < value; i++)
                {
                    playerDolls.Add(new PlayerDollData(-1));
                }
            }
        }

        get { return this.playerDolls.Count; }
    }

    /// <summary>
    /// The setter shares one object across all entries. The getter, like PlayerDoll, reads entry 0
    /// and throws when the list is empty.
    /// </summary>
    public DollData DollData
    {
        set
        {
            for (int i = 0; i < playerDolls.Count; i++)
            {
                playerDolls[i].dollData = value;
            }
        }

        get { return this.playerDolls[0].dollData; }
    }

    public PlayerDollData PlayerDoll
    {
        get { return this.playerDolls[0]; }
    }

    /// <summary>
    /// The getter is true if any doll is new. Setting true marks only the first doll, while setting
    /// false clears all of them.
    /// </summary>
    public bool IsNew
    {
        get { return playerDolls.Find(x => x.dollData.isNew) != null; }

        set
        {
            if (value == false)
            {
                for (int i = 0; i < playerDolls.Count; i++)
                {
                    playerDolls[i].dollData.isNew = false;
                }
            }
            else
            {
                if (playerDolls.Count > 0)
                {
                    playerDolls[0].dollData.isNew = true;
                }
            }
        }
    }

    public void AddPlayerDoll(PlayerDollData playerDoll)
    {
        playerDolls.Add(playerDoll);
    }

    public void RemovePlayerDoll(PlayerDollData playerDoll)
    {
        // 要使用ID判断
        playerDolls.Remove(playerDolls.Find(x => x.identifier == playerDoll.identifier));
    }

    /// <summary>
    /// 解析服务器发来的PlayerDollStr
    /// </summary>
    /// <param name="playerDollsStr">返回的字符串格式: 300,300,3</param>
    public void ParsePlayerDollsStr(string playerDollsStr)
    {
        // Expects the doll name first, then pairs of identifier and new flag. Example:
        // "A,300,1,301,0" gives (5 - 1) / 2 = 2 dolls, with 300 new and 301 not; a trailing
        // unpaired field is ignored.
        playerDolls.Clear();

        int tupleSize = 2;
        int separatorsSize = 1;

        string[] playerDollStrs = playerDollsStr.Split(',');

        if (playerDollStrs != null)
        {
            string playerDollName = playerDollStrs[0];
            int iterations = (playerDollStrs.Length - separatorsSize) / tupleSize;
            for (int i = 0; i < iterations; i++)
            {
                int identifier = int.Parse(playerDollStrs[i * tupleSize + separatorsSize]);
                // The flag must be an integer, because int.Parse throws otherwise; any non-zero
                // value means new.
                bool isNew = int.Parse(playerDollStrs[i * tupleSize + separatorsSize + 1]) == 0 ? false : true;
                PlayerDollData playerDoll = new PlayerDollData(identifier);
                // Each doll gets its own CopySelf, so setting isNew on the next line touches only
                // this entry.
                playerDoll.dollData = PersistentMode.instance.AllDollsData.GetDollDataByName(playerDollName).CopySelf();
                playerDoll.dollData.isNew = isNew;
                playerDolls.Add(playerDoll);
            }
        }
    }
}
