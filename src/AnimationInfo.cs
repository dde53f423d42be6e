/*
 * Holds two animation names as shared static strings.
 */
using UnityEngine;

public class AnimationInfo
{
    public static readonly string IDLE_ACT = "展示";      //待机动画名字
    public static readonly string SHOW = "待机表演";      //演示动画名字
}
