/// <summary>
/// 5242880 = 5 × 1024 × 1024 bytes. The client limit of 2048 is 2 KiB.
/// </summary>
public class ProtoPackageLength
{
    /// <summary>
    /// 服务端包的最大长度5M
    /// </summary>
    public const int MAX_PACKAGE_LENGTH = 5242880;
    /// <summary>
    /// 客户端包的最大长度
    /// </summary>
    public const int MAX_CLIENT_PACKET_LENGTH = 2048;
}
