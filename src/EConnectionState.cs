/// <summary>
/// Status bytes that NetworkManager hands to its status processor.
/// </summary>
public enum EConnectionState : byte
{
    CONNECTED = 1,
    // 连接失败或断开（网络错误）
    NEED_RECONNECT = 2,
    // 服务器关闭了会话
    NEED_RELOGIN = 3
}
