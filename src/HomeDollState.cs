/// <summary>
/// Five named states, Idle through Select, valued 0 to 4 in order.
/// </summary>
public enum HomeDollState
{
    Idle,
    Walk,
    Rest,
    Show,
    Select
}
