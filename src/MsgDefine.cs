/// <summary>
/// Holds one message id constant, 1003, kept apart from MessageId.
/// </summary>
public enum MsgDefine
{
    MSG_ID_REQ_LIKE_DOLL = 1003
}
