/// <summary>
/// Enumerates three game types, numbered 0 for Standard, 1 for Single and 2 for Multi.
/// </summary>
public enum GameType
{
    Standard,
    Single,
    Multi
}
