/// <summary>
/// 时分秒
/// </summary>
public class CustomTime
{
    public int hour;
    public int minute;
    public int second;

    /// <summary>
    /// Stores the three values as given, with no range checks or normalisation.
    /// </summary>
    public CustomTime(int hour, int minute, int second)
    {
        this.hour = hour;
        this.minute = minute;
        this.second = second;
    }
}
