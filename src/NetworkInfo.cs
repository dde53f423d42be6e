/// <summary>
/// Game server port, plus its address: the setting DOLLMACHINE_SERVER, else the dotted IPv4 default.
/// </summary>
public class NetworkInfo
{
    public static readonly int PORT = 7852;
    public static readonly string REMOTE = System.Environment.GetEnvironmentVariable("DOLLMACHINE_SERVER") ?? "203.0.113.10";
}
