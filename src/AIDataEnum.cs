/// <summary>
/// AIData 表的列
/// </summary>
public enum AIDataEnum
{
    /// <summary>
    /// Each member name must equal its AIData header text; CsvDictionaries looks columns up by
    /// ToString.
    /// </summary>
    MoveSpeed,
    AngularSpeed,
    IdleTime,
    WalkTIme,
    RestTime,
    IdlePercent,
    WalkPercent,
    RestPercent,
    Radius,
    Height,
    AvoidRadius,
    WanderRadius,
    ShowDollInfoDistanceAR,
    RestAvoidRadius
}
