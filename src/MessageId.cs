/// <summary>
/// Ids for heartbeat and catch-doll requests; each reply id is its request id plus one.
/// </summary>
public enum MessageId
{
    REQ_HEART_BEAT = 1,
    RES_HEART_BEAT = 2,
    REQ_CATCH_DOLL = 1005,
    RES_CATCH_DOLL = 1006
}
