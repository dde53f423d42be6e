/*
 * A lazy singleton that forwards named analytics events and their key-value data to
 * TalkingDataGA.OnEvent.
 */
using System.Collections.Generic;

/// <summary>
/// 统计事件的封装，交给 TalkingDataGA
/// </summary>
public class TalkingDataManager
{
    private static TalkingDataManager instance;

    public static TalkingDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TalkingDataManager();
            }
            return instance;
        }
    }

    public void SendCustomEvent(string eventId, Dictionary<string, object> eventData)
    {
        TalkingDataGA.OnEvent(eventId, eventData);
    }

    /// <summary>
    /// 每个喜欢的娃娃发一次事件
    /// </summary>
    public void SendLikeDollListEvent(List<string> likeDollNames)
    {
        // An empty list sends nothing. Each event reads the login file again through Guid, so
        // three names send three events and read the file three times.
        for (int i = 0; i < likeDollNames.Count; i++)
        {
            SendCustomEvent("喜欢的娃娃", new Dictionary<string, object>()
            {
                {"玩家ID", PersistentMode.instance.Guid },
                {"娃娃名称", likeDollNames[i] }
            });
        }
    }
}
