/*
 * Drives a wandering pet on a NavMesh with a small timed state machine. Init caches the
 * NavMeshAgent, Animator and BoxCollider, and Update then runs the current state each frame. Once
 * timer passes wanderTimer, InitActive rolls a new state and duration. Walking alternates between
 * two phases. First a DOTween turn toward a random point runs with the agent disabled. Then the
 * agent moves, and a new point is picked on arrival, on a partial or stalled path, or when a doll
 * or the main camera is ahead. Show and Select freeze the timer until an outside call starts a
 * walk or rolls a new state.
 */
using System;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class DollBehaviourController : MonoBehaviour
{
    /// <summary>
    /// Seconds spent in the current roaming state; compared against wanderTimer and reset whenever
    /// the state expires or WalkActive runs.
    /// </summary>
    private float timer;
    /// <summary>
    /// False while the body is turning toward a new point; DoWalk does nothing until the turn's
    /// OnComplete sets it.
    /// </summary>
    private bool isCompleteRotate;
    private Vector3 destinationPosition;
    /// <summary>
    /// 圆心
    /// </summary>
    private Transform center;

    /// <summary>
    /// Animator的参数id
    /// </summary>
    private int isWalkId = Animator.StringToHash("CanWalk");
    private int isIdelId = Animator.StringToHash("CanIdle");
    private int isRestId = Animator.StringToHash("CanRest"); 
    private int canShowId = Animator.StringToHash("CanShow");
    public Animator anim;
    private NavMeshAgent agent;

    //记录怪物的游戏信息、状态等
    public PlayerDollData pdd;
    /// <summary>
    /// 碰撞体
    /// </summary>
    BoxCollider bocCollider;

    /// <summary>
    /// 怪物当前状态
    /// </summary>
    public HomeDollState curDollState;
    /// <summary>
    /// 转向的动画
    /// </summary>
    private Tweener rotateTweener;
    private Tweener cameraRotateTweener;
    private Tweener cameraMoveTweener;

    // 上摄像机记录的状态
    private Vector3 lastCameraPosition;
    private Vector3 lastCameraEulerAngles;
    /// <summary>
    /// Duration in seconds of the current state, redrawn from the matching aiData range each time a
    /// state is chosen.
    /// </summary>
    public float wanderTimer = 10f;

    /// <summary>
    /// Largest distance NavMesh.SamplePosition may search from a random wander point to find the
    /// mesh.
    /// </summary>
    private float sampleRadius = 2f;


    /// <summary>
    /// 由娃娃管理类（DollManager）初始化
    /// </summary>
    public void Init(Transform wanderCenter,PlayerDollData pdd)
    {
        // Every state method relies on pdd and the three components cached here, so Init has to
        // run before the first state change or walk.
        this.pdd = pdd;
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        bocCollider = GetComponent<BoxCollider>();

        //初始化AI类的数据
        agent.speed = pdd.dollData.aiData.moveSpeed;
        agent.radius = pdd.dollData.aiData.radius;
        agent.height = pdd.dollData.aiData.height;

        center = wanderCenter;

        anim.SetBool(canShowId,false);
    }
    void Update()
    {
        DoCurrentState();
    }
    public void WalkActive()
    {
        // Stops any turn in progress so its OnComplete cannot restart the agent toward the old
        // point, then begins a fresh walk whose point must not lie under the main camera.
        KillRotateTweener();
        //重置计时器
        timer = 0f;
        curDollState = HomeDollState.Walk;
        wanderTimer = UnityEngine.Random.Range(pdd.dollData.aiData.walkTime.x, pdd.dollData.aiData.walkTime.y);
        StartCoroutine(CrossFadeWalk(true));
    }
    public void IdelActive()
    {
        // Enters Show, which DoCurrentState skips, so the doll stays halted in the idle animation
        // until another activation call.
        KillRotateTweener();
        curDollState = HomeDollState.Show;
        if(agent.enabled)
        {
            agent.isStopped = true;
            agent.enabled = false;
        }
        anim.SetBool(isWalkId, false);
        anim.SetBool(isRestId, false);
        anim.SetBool(isIdelId, true);
    }
    public void InitActive()
    {
        // The state is rolled first because the duration range depends on it.
        SetCurrentHomeDollState();
        SetCurrentStateContinueTime();

        switch (curDollState)
        {
            case HomeDollState.Idle:
                //更改碰撞体
                bocCollider.size = pdd.dollData.boxColliderSize;
                bocCollider.center = pdd.dollData.boxColliderCenter;
                KillRotateTweener();
                if (agent.enabled)
                {
                    agent.isStopped = true;
                    agent.enabled = false;
                }
                anim.SetBool(isWalkId, false);
                anim.SetBool(isRestId, false);
                anim.SetBool(isIdelId, true);
                break;
            case HomeDollState.Rest:
                //更改碰撞体
                bocCollider.size = pdd.dollData.restBoxColliderSize;
                bocCollider.center = pdd.dollData.restBoxColliderCenter;
                KillRotateTweener();
                if (agent.enabled)
                {
                    agent.isStopped = true;
                    agent.enabled = false;
                }
                anim.SetBool(isWalkId, false);
                anim.SetBool(isRestId, true);
                anim.SetBool(isIdelId, false);
                break;
            case HomeDollState.Walk:
                //更改碰撞体
                bocCollider.size = pdd.dollData.boxColliderSize;
                bocCollider.center = pdd.dollData.boxColliderCenter;
                // Walking keeps the normal collider shape and turns toward a point without the
                // camera check.
                StartCoroutine(CrossFadeWalk(false));
                break;
        }
    }
    IEnumerator CrossFadeWalk(bool isJudgePos)
    {
        anim.SetBool(isWalkId, true);
        anim.SetBool(isRestId, false);
        anim.SetBool(isIdelId, false);
        anim.CrossFade("走路", 0f);
        // Waits a quarter second so the walk animation is playing before the turn toward the new
        // point starts; a pet selected, shown, resting or idle by then stays where it is.
        yield return new WaitForSeconds(0.25f);
        if (curDollState == HomeDollState.Walk)
        {
            GetNextRandomPos(isJudgePos);
        }
    }
    /// <summary>
    /// 选择宠物的状态
    /// </summary>
    void SetCurrentHomeDollState()
    {
        //获取随机的值
        float roll = UnityEngine.Random.Range(0.0f, 1.0f);
        // The ranges stack: with walkP 0.5 and restP 0.3, a roll of 0.2 walks, 0.6 rests and 0.9
        // idles, so idle gets whatever lies above walkP + restP.
        if(roll < pdd.dollData.aiData.walkP)
        {
            //走路状态
            curDollState = HomeDollState.Walk;
        }
        else if(roll < pdd.dollData.aiData.walkP + pdd.dollData.aiData.restP)
        {
            //判断周边是不是有娃娃
            var list = HomeController.Instance.dollObjList;
            for (int i = 0; i < list.Count; i++)
            {
                // Dolls are told apart by GameObject name, so any other doll sharing this name is
                // skipped as well as this one.
                if(list[i].name != name)
                {
                    float dis = Vector3.Distance(transform.position, list[i].transform.position);

                    if(dis < pdd.dollData.aiData.restAvoidRaduis)
                    {
                        Debug.Log("娃娃不能休息，因为周边有娃娃");
                        curDollState = HomeDollState.Idle;
                        // Returning here skips the start log below.
                        return;
                    }
                }
            }
            //休息状态
            curDollState = HomeDollState.Rest;
        }
        else
        {
            //空闲状态
            curDollState = HomeDollState.Idle;
        }
        Debug.Log("宠物 " + name + " 开始 [" + curDollState + "] ");
    }
    /// <summary>
    /// 该方法设置 当前状态将会持续多久
    /// </summary>
    void SetCurrentStateContinueTime()
    {
        // Random.Range on floats can return either end, so x is the shortest and y the longest
        // duration.
        switch (curDollState)
        {
            case HomeDollState.Idle:
                wanderTimer = UnityEngine.Random.Range(pdd.dollData.aiData.idleTime.x, pdd.dollData.aiData.idleTime.y);
                break;
            case HomeDollState.Rest:
                wanderTimer = UnityEngine.Random.Range(pdd.dollData.aiData.restTime.x, pdd.dollData.aiData.restTime.y);
                break;
            case HomeDollState.Walk:
                wanderTimer = UnityEngine.Random.Range(pdd.dollData.aiData.walkTime.x, pdd.dollData.aiData.walkTime.y);
                break;
        }
    }


    /// <summary>
    /// 执行当前状态
    /// </summary>
    private void DoCurrentState()
    {

        switch (curDollState)
        {
            case HomeDollState.Idle:
                DoIdle();
                break;
            case HomeDollState.Rest:
                DoRest();
                break;
            case HomeDollState.Walk:
                DoWalk();
                break;
            // Show and Select return before the timer advances, so they last until an outside call
            // changes the state.
            case HomeDollState.Show:
                return;
            case HomeDollState.Select:
                return;
        }
        timer += Time.deltaTime;
        // When the state expires, InitActive rolls again, which may pick the same state.
        if(timer > wanderTimer)
        {
            timer = 0;
            InitActive();
        }
    }
    private void DoWalk()
    {   
        // Obstacle checks wait for the turn, since the agent is disabled while turning.
        if(!isCompleteRotate)
        {
            return;
        }

        RaycastHit hit;
        // The box has the collider's size, is raised to its center height, is rotated with the
        // body and sweeps forward up to avoidRadius.
        bool blockedAhead = Physics.BoxCast(transform.position + new Vector3(0,bocCollider.center.y,0),bocCollider.size/2 , transform.forward, out hit,transform.rotation,pdd.dollData.aiData.avoidRadius);
        if(blockedAhead)
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Doll"))
            {
                GetNextRandomPos();
            }
            if(hit.transform.CompareTag("MainCamera"))
            {
                GetNextRandomPos();
            }
        }

        // 路径不完整
        if (agent.pathStatus == NavMeshPathStatus.PathPartial)
        {
            GetNextRandomPos();
        }
        // 卡墙上那里了
        if (agent.enabled && agent.remainingDistance > agent.stoppingDistance && agent.isStopped)
        {
            GetNextRandomPos();
        }

        // pathPending is checked so a path still being computed, whose remainingDistance is not
        // yet valid, is not taken as arrival.
        if (agent.enabled && !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
        {
            // 到达目的地附近
            GetNextRandomPos();
        }
    }

    private void DoRest()
    {
    }

    private void DoIdle()
    {
    }

    public void GetNextRandomPos()
    {
        GetNextRandomPos(false);
    }
    public void GetNextRandomPos(bool isJudgePos)
    {
        // The agent is disabled so it cannot move or steer while the body is tweened toward the
        // new point.
        if(agent.enabled)
        {
            agent.isStopped = true;
            agent.enabled = false;
        }
        isCompleteRotate = false;
        //获取随机的一个目标点,并保证镜头看不到这个目标点
        while (!GetTargetPos(out destinationPosition,isJudgePos)) ;

        Vector3 toDestination = destinationPosition - transform.position;

        // Moving the offset into local space lets Atan2(x, z) give the signed yaw from the current
        // facing; a point at local (1, 0, 1) gives 45 degrees, and with angularSpeed 90 the turn
        // takes 0.5 s.
        Vector3 localTarget = Quaternion.Inverse(transform.rotation) * toDestination;

        // The result lies between -180 and 180, so the body turns the shorter way around.
        float angle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;

        float rotateDuration = Mathf.Abs(angle / pdd.dollData.aiData.angularSpeed);

        Vector3 targetAngle = transform.eulerAngles + Vector3.up * angle;

        rotateTweener = transform.DORotate(targetAngle, rotateDuration);
        // DOTween's Kill does not fire OnComplete by default, so a killed turn leaves the agent
        // off and isCompleteRotate false until a new point is chosen.
        rotateTweener.OnComplete(()=> {
            isCompleteRotate = true;
            agent.enabled = true;
            agent.isStopped = false;
            agent.SetDestination(destinationPosition);
            rotateTweener.Kill();
        });
    }
    bool GetTargetPos(out Vector3 pos, bool isJudgePos)
    {
        //在圆上随机一个点
        Vector2 randomPoint = UnityEngine.Random.insideUnitCircle * pdd.dollData.aiData.wanderRadius;

        // The point is uniform inside a disc of wanderRadius around center, raised by
        // aiData.height above the center's y.
        Vector3 destination = new Vector3(randomPoint.x, pdd.dollData.aiData.height, randomPoint.y) + center.position;
        //该目标点在Navmesh上的位置
        NavMeshHit hit;

        //采样Navmesh上的位置
        if (NavMesh.SamplePosition(destination, out hit, sampleRadius, NavMesh.AllAreas))
        {
            pos = hit.position;
        }
        else
        {
            // With no NavMesh within sampleRadius, the raw point is kept.
            pos = destination;
        }
        if(!isJudgePos)
        {
            return true;
        }
        // The ray starts 10 units above pos and goes straight up with no layer mask; if the first
        // thing it meets is tagged MainCamera, the point is rejected and the caller's loop draws
        // another.
        Vector3 rayOrigin = pos - new Vector3(0, -10, 0);
        RaycastHit upHit;
        Ray ray = new Ray(rayOrigin, Vector3.up);
        bool isSee =Physics.Raycast(ray,out upHit,Mathf.Infinity);
        if (isSee)
        {
            if (upHit.transform.CompareTag("MainCamera"))
                return false;
        }
        return true;
    }

    /// <summary>
    /// 杀死旋转的Tweener
    /// </summary>
    public void KillRotateTweener()
    {
        // Each tween is killed only if one was ever assigned; killing stops it where it is without
        // running its OnComplete.
        if (rotateTweener != null)
        {
            rotateTweener.Kill(); ;
        }
        if (cameraMoveTweener != null)
        {
            cameraMoveTweener.Kill();
        }
        if (cameraRotateTweener != null)
        {
            cameraRotateTweener.Kill();
        }
    }
    public void IsBeSelected()
    {
        // Setting Select first means a CrossFadeWalk coroutine still waiting will not pick a
        // point, so the doll holds its idle pose until an activation call.
        curDollState = HomeDollState.Select;
        KillRotateTweener();
        if (agent.enabled)
        {
            agent.isStopped = true;
            agent.enabled = false;
        }
        anim.SetBool(isWalkId, false);
        anim.SetBool(isRestId, false);
        anim.SetBool(isIdelId, true);
    }
}
