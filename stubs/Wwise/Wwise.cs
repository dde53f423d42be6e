// Audio stand-in for the Wwise Unity integration: banks load (by name), events and states are logged; no sound.
using UnityEngine;

public enum AKRESULT { AK_Fail = 2, AK_Success = 1 }

public class AkInitializer : MonoBehaviour
{
    public string basePath;
    public string language;
    public int defaultPoolSize;
}

public class AkAudioListener : MonoBehaviour { }

public class AkSoundEngine
{
    static uint nextPlayingId;

    public static AKRESULT LoadBank(string in_pszString, int in_memPoolId, out uint out_bankID)
    {
        out_bankID = 0;
        if (string.IsNullOrEmpty(in_pszString))
            return AKRESULT.AK_Fail;
        // No bank data is read here; only the name is hashed into an ID, while the real
        // integration loads the bank's contents.
        out_bankID = (uint)Animator.StringToHash(in_pszString);
        Debug.Log("Wwise bank loaded: " + in_pszString);
        return AKRESULT.AK_Success;
    }

    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        Debug.LogFormat("Wwise event {0} on {1}", in_pszEventName, in_gameObjectID == null ? "-" : in_gameObjectID.name);
        return ++nextPlayingId;
    }

    public static AKRESULT SetState(string in_pszStateGroup, string in_pszState)
    {
        Debug.LogFormat("Wwise state {0} = {1}", in_pszStateGroup, in_pszState);
        return AKRESULT.AK_Success;
    }
}
