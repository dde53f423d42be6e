/// <summary>
/// 家园的显示模式
/// </summary>
public enum HomeModeState
{
    Normal,
    ARTabel,
    ARGround
}
