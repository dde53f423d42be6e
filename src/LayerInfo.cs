/// <summary>
/// 层的编号（娃娃泡泡固定在第 8 层）
/// </summary>
public static class LayerInfo
{
    /// <summary>
    /// These are consecutive Unity layer indices 9 to 12, inside Unity's range of 0 to 31.
    /// </summary>
    public const int ZHUA_ZI_LAYER = 9;
    public const int MACHINE_LAYER = 10;
    public const int EFFECT_LAYER = 11;
    public const int ONLY_FOR_OCCLUDE_LAYER = 12;
}
