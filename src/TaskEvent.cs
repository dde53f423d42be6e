/// <summary>
/// 抓取界面派发的引导任务id
/// </summary>
public static class TaskEvent
{
    public const int GetDoll = 2;
}
