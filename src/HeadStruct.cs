/// <summary>
/// 消息头：cFlag (1 byte), cCate (1 byte), dwID (4 bytes little-endian) in the frame.
/// </summary>
public struct HeadStruct
{
    public int cFlag;
    public int cCate;
    public int dwID;
}
