/// <summary>
/// 抓取状态：Idle -> Catching -> Idle，特殊抓取为 Idle -> Shooting -> Scrolling -> Handling -> Idle
/// </summary>
public enum CatchState
{
    Idle,
    Catching,
    Shooting,
    Scrolling,
    Handling
}
