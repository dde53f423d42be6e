/// <summary>
/// 爪子移动区域的形状
/// </summary>
public enum RangeType
{
    Rectangle,
    Circle
}
