/// <summary>
/// An enumeration with one member, CATE_0, whose value is zero.
/// </summary>
public enum AppCode
{
    CATE_0 = 0
}
