/// <summary>
/// 引导任务事件的任务id
/// </summary>
public enum EventType
{
    又来了三次事件 = 1
}
