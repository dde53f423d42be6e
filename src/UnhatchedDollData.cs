/*
 * Groups the unhatched player dolls of one kind and exposes the group's data and new flag through
 * its first entry. Set Count before DollData, because the DollData setter only fills entries that
 * already exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnhatchedDollData
{
    private List<PlayerDollData> playerDolls;

    public UnhatchedDollData(List<PlayerDollData> playerDolls)
    {
        this.playerDolls = playerDolls;
    }

    public UnhatchedDollData()
    {
        playerDolls = new List<PlayerDollData>();
    }


    /// <summary>
    /// Setting clears the group and adds that many entries with identifier -1; zero or a negative
    /// value leaves the group empty.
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
    /// The setter gives one object to every entry, so they all share it. The getter reads entry 0
    /// and throws on an empty group.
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

    public PlayerDollData PlayerDollData
    {
        get { return this.playerDolls[0]; }
    }

    /// <summary>
    /// The getter is true if any entry's doll is new. Setting true marks only entry 0, while
    /// setting false clears every entry.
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

    public string DollName
    {
        get
        {
            string name = string.Empty;
            if (playerDolls != null && playerDolls.Count > 0)
            {
                name = playerDolls[0].dollData.name;
            }

            return name;
        }
    }

    public void AddPlayerDoll(PlayerDollData playerDoll)
    {
        playerDolls.Add(playerDoll);
    }

    /// <summary>
    /// Removes the first entry with that name; if none matches, Remove receives null and nothing
    /// changes.
    /// </summary>
    public void RemovePlayerDoll(string name)
    {
        playerDolls.Remove(playerDolls.Find(x => x.dollData.name == name));
    }

}
