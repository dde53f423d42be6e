/// <summary>
/// DollsData 表的列
/// </summary>
public enum DollDataEnum
{
    /// <summary>
    /// Each member's name, spelled exactly as written, is the header text CsvDictionaries searches
    /// to find this column.
    /// </summary>
    Theme,
    Name,
    Description,
    AssetName,
    IconAssetName,
    AnimationItemAssetName,
    Rarity,
    EffectItemNames,
    TotalHatchTimeInSecond,
    Level,
    GrowthValue,
    CharmValue,
    RecycleValue,
    BoxColliderSize,
    BoxColliderCenter,
    LayerName,
    SoundDataNames,
    RestBoxColliderSize,
    RestBoxColliderCenter,
    AIDataName
}
