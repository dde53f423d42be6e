/*
 * Holds a list of animator state names and reports whether a given state info matches any of them;
 * an empty list matches none.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 只在指定动画中显示的特效
/// </summary>
public class AnimationEffect : MonoBehaviour
{
    public List<string> animationNames = new List<string>();

    public bool HasStateName(AnimatorStateInfo stateInfo)
    {
        return animationNames.Exists(x => stateInfo.IsName(x));
    }
}
