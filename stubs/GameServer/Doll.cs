// Stand-in for the game server: one doll a player owns (unhatched, hatching, in the warehouse or at home).
using System;

internal class Doll
{
    public string Name;
    public int Id = -1;
    public bool IsNew = true;
    public DateTime HatchEnd;

    public Doll(string name)
    {
        Name = name;
    }

    /// <summary>
    /// The client names copies it loaded from a login list by id -1 (those lists carry no ids), so
    /// a negative id matches any copy of that name.
    /// </summary>
    public bool Is(string name, int id)
    {
        return Name == name && (Id == id || id < 0);
    }
}
