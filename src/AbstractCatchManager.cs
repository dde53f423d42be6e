using UnityEngine;

/// <summary>
/// 抓取管理器的基类
/// </summary>
public abstract class AbstractCatchManager : MonoBehaviour
{
    public CatchState currentState = CatchState.Idle;

    /// <summary>
    /// 玩家能否操作爪子
    /// </summary>
    public bool IsHandleable { get; set; }
}
