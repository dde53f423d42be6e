/// <summary>
/// Game server port, plus its address as a dotted IPv4 string.
/// </summary>
public class NetworkInfo
{
    public static readonly int PORT = 7852;
    public static readonly string REMOTE = "203.0.113.10";
}
