/*
 * Pairs an identifier, passed to the DollIdentifier base, with DollData.
 */
using UnityEngine;

public class PlayerDollData : DollIdentifier
{
    public DollData dollData;

    public PlayerDollData(int identifier) : base(identifier)
    {
    }
}
