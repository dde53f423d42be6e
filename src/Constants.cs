public static class Constants
{
    /// <summary>
    /// 爪子中心到机器内壁的距离，减去爪子的活动半径即为碰壁检测的长度
    /// </summary>
    public const float CATCHER_RADIUS = 0.5f;
}
