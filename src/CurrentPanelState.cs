/// <summary>
/// 当前打开的界面，引导任务按它决定是否显示
/// </summary>
public enum CurrentPanelState
{
    LikePanel,
    Main,
    Machine,
    HatchHouse,
    WareHouse,
    Home
}
