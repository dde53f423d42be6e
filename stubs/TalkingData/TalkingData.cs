// Analytics stand-in for the TalkingData Game Analytics SDK: events are logged, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.LogFormat("TalkingData event {0} {{{1}}}", actionId, args);
    }
}
