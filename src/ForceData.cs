/*
 * Serializable tier holding a happenChance weight and a minForces to maxForces range.
 */
using System;

/// <summary>
/// 一档抓力：出现的权重与弹簧力的范围
/// </summary>
[Serializable]
public class ForceData
{
    public float happenChance;
    public float minForces;
    public float maxForces;
}
