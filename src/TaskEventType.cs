/// <summary>
/// 孵化仓界面派发的引导任务id
/// </summary>
public static class TaskEventType
{
    public const int LobbyEvent = 3;
    public const int ReturnEvent = 9;
}
