/// <summary>
/// Seven panel kinds, TiShi through BillBoard, valued 0 to 6 in order.
/// </summary>
public enum PanelType
{
    TiShi,
    Accelerate,
    DollInfo,
    CreateRoom,
    WareHouseDollInfo,
    DollSkillInfo,
    BillBoard
}
