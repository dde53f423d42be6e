/*
 * Keeps the dolls placed at home in a dictionary keyed by each doll's identifier, with no order
 * kept.
 */
using System.Collections.Generic;

public class HomelandInventoryData
{
    private Dictionary<int, PlayerDollData> homeDollDict;

    public HomelandInventoryData()
    {
        homeDollDict = new Dictionary<int, PlayerDollData>();
    }

    /// <summary>
    /// Exposes the live dictionary; setting it replaces the store outright.
    /// </summary>
    public Dictionary<int, PlayerDollData> GetHomeDollDict
    {
        get
        {
            return homeDollDict;
        }

        set
        {
            homeDollDict = value;
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if a doll with this identifier is already present.
    /// </summary>
    public void AddPlayerDoll(PlayerDollData playerDoll)
    {
        homeDollDict.Add(playerDoll.identifier, playerDoll);
    }

    public void RemovePlayerDoll(PlayerDollData playerDoll)
    {
        if (homeDollDict.ContainsKey(playerDoll.identifier))
        {
            homeDollDict.Remove(playerDoll.identifier);
        }
        else
        {
            UnityEngine.Debug.LogWarningFormat("Remove player doll at homeland failed! Because has no player id key");
        }
    }
}
