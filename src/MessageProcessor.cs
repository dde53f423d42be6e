/// <summary>
/// Handles a reply; sequence is the protobuf payload, starting at offset.
/// </summary>
public delegate void MessageProcessor(int id, byte[] sequence, int offset);
