/*
 * Serializable holder for two integer lists: task IDs and process indexes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TaskFileData
{
    // taskData
    public List<int> taskIDs = new List<int>();
    public List<int> taskProcessIndexes = new List<int>();

}
