/*
 * Turns a ball that enters this trigger into a catch the server must confirm. When catching is
 * allowed it sends a catch request and shows a waiting panel; otherwise it drops the ball back at
 * the spawn point. The reply handler, registered only while this component is enabled, moves a
 * confirmed doll into the player's unhatched inventory, strips the ball down to its doll and hands
 * it to the caught UI. The ball field links a request to its reply, so a second ball that arrives
 * before the reply replaces the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dollmachine;

public class GetDollController : MonoBehaviour
{
    /// <summary>
    /// Holds the ball that is waiting for a reply. It is set when a request is sent and cleared
    /// only by an error reply.
    /// </summary>
    GameObject ball;
   
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)   //娃娃ball
        {
            GetDoll(other.gameObject);
        }
    }
    private void OnEnable()
    {
        NetworkManager.Instance.RegisterMessageProcessor((int)MessageId.RES_CATCH_DOLL, OnMsgResCatchDollReceived);

    }
    private void OnDisable()
    {
        NetworkManager.Instance.UnregisterMessageProcessor((int)MessageId.RES_CATCH_DOLL, OnMsgResCatchDollReceived);
    }

    /// <summary>
    /// Runs for both outcomes. Afterwards, if the active machine manages no dolls, control moves to
    /// the catcher-based roof controller.
    /// </summary>
    void GetDoll(GameObject ball)
    {
        if (GameManager.instance.CanGetDoll)
        {
            
            this.ball = ball;
            MsgReqCatchDoll msg = new MsgReqCatchDoll();
            msg.Uid = PersistentMode.instance.Guid;
            msg.Flag = true;
            // The doll name is read through the ball's BallAppearance, so a ball without one
            // throws here.
            msg.Name = ball.GetComponent<BallAppearance>().SelfDoll.PlayerDoll.dollData.name;

            TalkingDataGA.OnEvent("抓取娃娃成功",new Dictionary<string, object>()
            {
                {"玩家ID", PersistentMode.instance.Guid },
                {"娃娃名称",msg.Name }
            });

            NetworkManager.Instance.SendMessage(new HeadStruct() { cFlag = (int)MagicCode.MC_DOLL, cCate = (int)AppCode.CATE_0, dwID = (int)MessageId.REQ_CATCH_DOLL }, msg);
            MessageWaitingUIManager.Instance.ShowPanel(true);
        }
        else   //放下娃娃
        {
            ball.transform.localPosition = MachineManager.ActiveInstance.MachineD.spawnPos;
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        if (MachineManager.ActiveInstance.GetManagedDollsNum() == 0)
        {
            //移动相机
            MachineManager.ActiveInstance.SwitchToCatcherBasedRoofController();
        }
    }

    /// <summary>
    /// Errcode 0 with Flag true collects the doll, and Errcode 0 with Flag false leaves the ball as
    /// it is. Any other code returns the ball to the spawn point. The waiting panel closes in every
    /// case.
    /// </summary>
    private void OnMsgResCatchDollReceived(int id, byte[] sequence, int offset)
    {
        Debug.LogFormat("抓取娃娃receive! message id: {0}", id);
        MsgResCatchDoll resCatchDoll = NetworkManager.Instance.ParseMessage<MsgResCatchDoll>(sequence);
        if (resCatchDoll.Errcode == 0)
        {
            if (resCatchDoll.Flag)
            {
                TalkingDataGA.OnEvent("获得娃娃", new Dictionary<string, object>()
                {
                    {"玩家ID", PersistentMode.instance.Guid },
                    {"娃娃名称",resCatchDoll.DollName }
                });



                //talkingdata埋点
                TalkingDataManager.Instance.SendCustomEvent("抓取结果统计", new Dictionary<string, object>()
                {
                    { "娃娃名称",resCatchDoll.DollName}
                });

                Debug.LogFormat("抓取娃娃成功！");
                PersistentMode.instance.taskManager.DispatchEvent(TaskEvent.GetDoll, "getDoll");
                PersistentMode.instance.reservedDollsManager.RemoveReservedDolls(ball.transform.GetChild(0).GetComponentInChildren<DollManager>().PlayerDoll.dollData.name);
                ball.transform.GetChild(0).GetComponentInChildren<DollManager>().RemoveFromGameManager();
                PersistentMode.instance.PlayerData.unhatchedInventoryData.PutDollGOToUnhatchedInventory(ball);
                BallAppearance ballAppearance = ball.GetComponent<BallAppearance>();
                ballAppearance.BallEffect.SetActive(false);
                Destroy(ballAppearance);
                Destroy(ball.GetComponent<MeshFilter>());
                Destroy(ball.GetComponent<SphereCollider>());
                Destroy(ball.GetComponent<Rigidbody>());
                Destroy(ball.GetComponent<MeshRenderer>());
                Destroy(ball.GetComponent<BallEffectController>());
                // The loop starts at 1 to keep the first child, which holds the doll. Destroy is
                // deferred to the end of the frame, so childCount stays fixed during the loop.
                for (int i = 1; i < ball.transform.childCount; i++)
                {
                    Destroy(ball.transform.GetChild(i).gameObject);
                }
                CaughtUI.Instance.AddCommand(ball);
            }

        }
        else
        {
            if(ball != null)
            {
                ball.transform.localPosition = MachineManager.ActiveInstance.MachineD.spawnPos;
                ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
                ball = null;
            }

            Debug.LogErrorFormat("抓取娃娃结果未获得！");
        }
        MessageWaitingUIManager.Instance.ClosePanel();
    }
}
