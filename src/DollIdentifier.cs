/// <summary>
/// 玩家娃娃的唯一id
/// </summary>
public class DollIdentifier
{
    public int identifier;

    /// <summary>
    /// Stores the given id unchanged; nothing here checks uniqueness.
    /// </summary>
    public DollIdentifier(int identifier)
    {
        this.identifier = identifier;
    }
}
