using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动画显示游戏物体的数据
/// </summary>
public class AnimationItemData
{
    /// <summary>
    /// 动画的名字
    /// </summary>
    public string animationName;
    /// <summary>
    /// 控制物体的名字列表
    /// </summary>
    public List<string> itemNames;
    /// <summary>
    /// 新显示物体的时间点
    /// </summary>
    public List<float> activeTime;
    /// <summary>
    /// 消失物体的时间点
    /// </summary>
    public List<float> deactiveTime;
    /// <summary>
    /// All lists start empty and never null, so readers can iterate at once.
    /// </summary>
    public AnimationItemData()
    {
        itemNames = new List<string>();
        activeTime = new List<float>();
        deactiveTime = new List<float>();
    }
}
