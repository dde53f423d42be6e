/// <summary>
/// The value 47 goes into cFlag, which Send writes as the first byte of each outgoing frame.
/// </summary>
public enum MagicCode
{
    MC_DOLL = 47
}
