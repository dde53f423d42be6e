/*
 * Tracks one hatchery slot's doll and countdown, storing an absolute end time so the remaining
 * seconds are recomputed from the clock on each read.
 */
using UnityEngine;

public class HatcheryData
{
    public int                     id;
    public PlayerDollData          currentPlayerDoll;
    public bool                    hasFinished;
    private System.DateTime        hatchEndTime;

    public HatcheryData(int id)
    {
        this.id = id;
    }

    public int LeftTime
    {
        // Truncates toward zero and never goes below 0; for example, an end time 2.7 s away reads
        // as 2.
        get { return Mathf.Max(0, (int)hatchEndTime.Subtract(System.DateTime.Now).TotalSeconds); }
    }

    public void SetHatchEndTime(int leftTime)
    {
        hatchEndTime = System.DateTime.Now.AddSeconds(leftTime);
    }

    public void ClearData()
    {
        currentPlayerDoll = null;
        hasFinished = false;
        hatchEndTime = System.DateTime.MaxValue;
    }
}
