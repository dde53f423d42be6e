/*
 * A plain serializable record of claw-machine settings. PersistentMode fills it with
 * JsonUtility.FromJson, so each public field name must match a key in the JSON text, and fields
 * with no matching key keep their default values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 娃娃机的配置信息（Config/createrole/MachineData，JSON）。位置均为机器的本地坐标
/// </summary>
[Serializable]
public class MachineData
{
    public Vector3 cameraPos;
    public Vector3 cameraRotationEuler;
    /// <summary>
    /// 抓力，影响抓取成功的概率
    /// </summary>
    public float CatchChance;
    public CatcherData catcherData;
    /// <summary>
    /// 爪子的起点（绳子顶端）
    /// </summary>
    public Vector3 startEndPos;
    /// <summary>
    /// Chooses which bound applies to the claw: moveRange for Rectangle, radius for Circle.
    /// </summary>
    public RangeType rangeType;
    /// <summary>
    /// 矩形活动范围的宽（x）与深（z）
    /// </summary>
    public Vector2 moveRange;
    /// <summary>
    /// 圆形活动范围的半径
    /// </summary>
    public float radius;
    public float ropeInitialLength;
    public float ropeExtensibleLength;
    /// <summary>
    /// 爪子放下娃娃的位置（x、z）
    /// </summary>
    public Vector2 dropDollPos;
    public Vector3 spawnPos;
    public Vector3 getDollPos;
    public float holeRadius;
    /// <summary>
    /// 抓不住时在上升、顶部、返回三个阶段松开的权重
    /// </summary>
    public List<float> loosePhaseChances;
    public Vector3 occludeCenterPos;
    public string patchAssetName;
    public Vector3 patchPosition;
    public Vector3 patchScale;
    /// <summary>
    /// PersistentMode loads one effect prefab for each entry of the inner list, by that entry's
    /// assetName.
    /// </summary>
    public TimeBasedEffectsData timeBasedEffectsData;
}
