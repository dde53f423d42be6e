// Stand-in for the game server: one player's data, and the login lists in the formats the client parses.
using System;
using System.Collections.Generic;
using System.Linq;

internal class Player
{
    public const int HatcheryCount = 3;

    // The like list and the machine list are the client's own strings, kept and returned (less the dolls caught).
    public string Likelist;
    public string MachineDollList = "";
    public readonly List<Doll> Unhatched = new List<Doll>();
    public readonly List<Doll> Hatching = new List<Doll>();
    public readonly List<Doll> Warehouse = new List<Doll>();
    public readonly List<Doll> Home = new List<Doll>();

    /// <summary>
    /// "0,hatcheryCount[,name,id,leftSeconds]*;1[,name,count,isNew]*", e.g. "0,3,A,7,60;1,B,2,1".
    /// </summary>
    public string HatcheryDollList()
    {
        string hatcheries = "0," + HatcheryCount + string.Concat(Hatching.Select(d =>
            "," + d.Name + "," + d.Id + "," + Math.Max(0, (int)(d.HatchEnd - DateTime.Now).TotalSeconds)));
        return hatcheries + ";1" + string.Concat(Stacks(Unhatched).Select(s => "," + s));
    }

    /// <summary>
    /// "name,count,isNew" per doll name, joined by commas, e.g. "A,2,1,B,1,0".
    /// </summary>
    public string WarehouseDollList()
    {
        return string.Join(",", Stacks(Warehouse));
    }

    /// <summary>
    /// "name,id" per doll, joined by semicolons, e.g. "A,7;B,9".
    /// </summary>
    public string HomeDollList()
    {
        return string.Join(";", Home.Select(d => d.Name + "," + d.Id));
    }

    private static IEnumerable<string> Stacks(List<Doll> dolls)
    {
        return dolls.GroupBy(d => d.Name).Select(g => g.Key + "," + g.Count() + "," + (g.Any(d => d.IsNew) ? 1 : 0));
    }
}
