/*
 * Serializable containers for a list of timed effect entries. Each entry names an asset, its start
 * time and lifetime, its start position and Euler rotation, and a parent path.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TimeBasedEffectsData
{
    //从玩家开始点击投币的时刻开始计算的特效表现 如按键音 爆裂等
    public List<TimeBasedEffectData> timeBasedEffectsData;

    public TimeBasedEffectsData()
    {
        // The list is created here, so a freshly built instance never holds a null list.
        timeBasedEffectsData = new List<TimeBasedEffectData>();
    }
}

[System.Serializable]
public class TimeBasedEffectData
{
    public string assetName;
    public float startTime;
    public float lifeTime;
    public Vector3 startPos;
    public Vector3 startRotEuler;
    public string parentPath;

    public TimeBasedEffectData()
    {
        // The parent path defaults to empty rather than null.
        parentPath = string.Empty;
    }
}
