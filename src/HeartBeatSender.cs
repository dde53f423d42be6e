/*
 * Sends a heartbeat message about every ten seconds and counts unscaled time, so changes to
 * Time.timeScale do not delay it.
 */
using UnityEngine;

public class HeartBeatSender : MonoBehaviour
{
    float elapsedTime = 0f;
    float interval = 10f;

    private void Awake()
    {
        NetworkManager.Instance.RegisterMessageProcessor((int)MessageId.RES_HEART_BEAT, HeartBeatCallBack);
    }

    void HeartBeatCallBack(int id, byte[] sequence, int offset)
    {

    }

    void Update()
    {
        // The message goes out on the frame after the counter passes the interval, and resetting
        // to zero drops any overshoot.
        if (elapsedTime < interval)
        {
            elapsedTime += Time.unscaledDeltaTime;
        }

        else
        {
            NetworkManager.Instance.SendHeartBeatMessage(new HeadStruct() { cFlag = (int)MagicCode.MC_DOLL, cCate = 1, dwID = (int)MessageId.REQ_HEART_BEAT });
            elapsedTime = 0f;
        }
    }
}
