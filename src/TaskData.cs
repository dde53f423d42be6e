/*
 * Holds one task's fixed ID, its step descriptions and the ID of the next task, plus a progress
 * index; LastProcessIndex is the number of descriptions.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskData
{
    public readonly int taskID;
    public readonly List<string> descriptions;
    public readonly int nextTaskID;

    public int currentProcessIndex;

    public TaskData(int taskID, List<string> descriptions, int nextTaskID, int currentProcessIndex)
    {
        this.taskID = taskID;
        this.descriptions = descriptions;
        this.nextTaskID = nextTaskID;
        this.currentProcessIndex = currentProcessIndex;
    }

    public int LastProcessIndex
    {
        get { return descriptions.Count; }
    }
}
