/// <summary>
/// HomeData 表的列
/// </summary>
public enum HomeDataEnum
{
    /// <summary>
    /// Values run from 0 for HomeName up to 12 for ZoomSpeed, following declaration order.
    /// </summary>
    HomeName,
    HomePrefabPath,
    CameraInitialPosition,
    CameraInitialEulerAngles,
    HomeInitialPosition,
    HomeInitialEulerAngles,
    DollMaxCount,
    DollInteractionCameraMoveTime,
    HomeInitialFov,
    Zoom,
    HorizontalSlid,
    VerticalSlid,
    ZoomSpeed
}
