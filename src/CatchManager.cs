/*
 * Drives a claw hanging from a rope inside a machine. Arrow buttons steer the carrier
 * (ZhuQintTingTrans) while a downward laser line highlights the object under the claw. A catch
 * press runs a chain of coroutines, Catch then RopeDown, Hold, RopeUp, MoveToOrigin, Loose and
 * DropDoll, which lowers, closes, raises, returns and reopens the claw; only DropDoll sets
 * currentState back to Idle. The claw parts are the HingeJoint children gathered in Awake, and
 * each phase swaps their JointSpring and Rigidbody mass to open, grip, slacken or release them.
 * Before each catch, a weighted draw picks the grip spring strength and the chance controller
 * decides success; on failure, a weighted loose phase (0 while rising, 1 at the top, 2 while
 * returning) picks when the grip goes slack. FixedUpdate watches joint force during a catch and
 * sets isCrashed, which cuts the chain short.
 */
using FairyGUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

/// <summary>
/// 抓取管理器
/// </summary>
public class CatchManager : AbstractCatchManager
{
    #region 参数

    /// <summary>
    /// 每个爪子被分为几段
    /// </summary>
    public int section = 3;

    /// <summary>
    /// 被选中的球
    /// </summary>
    public BallAppearance highlightedBall;

    /// <summary>
    /// Ball whose selection marker is hidden whenever a new ball gets highlighted in Update.
    /// </summary>
    public BallAppearance currentSelectedBall;

    /// <summary>
    /// 爪子的活动范围(角度制的)
    /// </summary>
    public Vector2 initialLimit;
    
    /// <summary>
    /// Hinge limits in degrees (x = min, y = max) applied by SetCatchLimit; initialLimit plays the
    /// same role for SetInitialLimit.
    /// </summary>
    public Vector2 catchLimit;

    /// <summary>
    /// 活动速度
    /// </summary>
    public float moveSpeed;

    /// <summary>
    /// 爪子张开或收拢所需的时间
    /// </summary>
    public float waitTime;

    /// <summary>
    /// 复位是的目标点
    /// </summary>
    public Transform originTrans;

    /// <summary>
    /// 绳子
    /// </summary>
    public UltimateRope rope;

    /// <summary>
    /// 被选中的球
    /// </summary>
    public BallAppearance curShootedBall;

    /// <summary>
    /// 爪子在没有运动时也连续检测
    /// </summary>
    public bool isShootingRay;
    #endregion

    /// <summary>
    /// Polled by MoveToOrigin, which holds off releasing the claw until IsRotating turns false.
    /// </summary>
    public CatcherRotateController catcherRotateController;
    /// <summary>
    /// Reach of RopeDown's stop ray along the claw's own down axis, in world units; OnDrawGizmos
    /// draws the same length.
    /// </summary>
    private float catchRayLength = 0.18f;
    /// <summary>
    /// Tilt in degrees between the claw's down axis and world down beyond which RopeDown stops
    /// lowering.
    /// </summary>
    private float slopAngle = 45f;
    /// <summary>
    /// Used twice: to size the rope's link count in InitRope and, times 1.1, as the stop tolerance
    /// in RopeDown.
    /// </summary>
    private float ropeSectionLength = 0.1f;
    private List<GameObject> catchers = new List<GameObject>();
    private ForcesData forcesData;
    /// <summary>
    /// Sum of every happenChance in forcesData; GetRandomForce draws in [0, totalChance], so
    /// GetTotalChance must run first.
    /// </summary>
    private float totalChance;
    /// <summary>
    /// idle holds the claw slightly open, loose opens it wide with low stiffness, crash opens it
    /// wide with high stiffness; targetJointSpring is the grip, rebuilt by GetRandomForce for each
    /// catch.
    /// </summary>
    private JointSpring idleJointSpring, looseJointSpring, targetJointSpring, crashJointSpring;
    /// <summary>
    /// Awake overwrites the serialized value with every layer except the effect and claw layers, so
    /// the laser ray passes through those.
    /// </summary>
    [SerializeField]
    private LayerMask shootLayer;
    private LineRenderer lineRenderer;
    private Vector2 currentInput;
    /// <summary>
    /// Multiplies the hole radius when MoveToOrigin works out how far it may travel before a
    /// phase-2 release.
    /// </summary>
    private float baseFactor = 1f;
    /// <summary>
    /// Compared squared against HingeJoint.currentForce in FixedUpdate, so the check needs no
    /// square root.
    /// </summary>
    private float limitForce = 1000f;
    private Transform currentCam;
    /// <summary>
    /// Index drawn by GetLoosePhase at catch time; 0, 1 and 2 pick the rising, top and returning
    /// release points used when the catch is set to fail.
    /// </summary>
    private int loosePhase;
    private List<float> forces = new List<float>();
    private CatcherData catcherData;
    private bool isTouchingMoveButton;
    /// <summary>
    /// Set by FixedUpdate when a joint force passes limitForce; it ends RopeDown early, takes the
    /// short path in Hold and is cleared in Loose.
    /// </summary>
    private bool isCrashed;
    private bool getDoll;
    private CatchChanceController currentCatchChanceController;
    /// <summary>
    /// First DollManager seen under the claw while rising; Loose reads its name for the failure
    /// report.
    /// </summary>
    private DollManager tendToCatchDoll;

    /// <summary>
    /// 是否正在轻触移动按钮
    /// </summary>
    public bool IsTouchingMoveButton
    {
        get { return isTouchingMoveButton; }
        private set { isTouchingMoveButton = value; }
    }

    /// <summary>
    /// 抓力，是影响概率的大变量
    /// </summary>
    public float CatchChance
    {
        // Read live from the active machine's data on every access rather than cached.
        get { return MachineManager.ActiveInstance.MachineD.CatchChance; }
    }

    /// <summary>
    /// 当前的手动输入
    /// </summary>
    public Vector2 CurrentInput
    {
        get { return currentInput; }
    }

    /// <summary>
    /// 朱庆亭的一整套关节
    /// </summary>
    private Transform ZhuQintTingTrans
    {
        // Looked up on the active MachineManager on every access, so a machine switch is followed
        // automatically.
        get { return MachineManager.ActiveInstance.ZhuQingTingTrans; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        // The controller receives the machine's catch chance here; Catch calls DoRandom on it, and
        // CanCatch is read throughout the chain.
        currentCatchChanceController = new CatchChanceController(this, MachineManager.ActiveInstance.MachineD.CatchChance);
        catcherData = GameManager.instance.CurrentMachineData.catcherData;
        // Builds a mask with the bits of the two named layers set and inverts it, so a raycast
        // with this mask hits every other layer.
        shootLayer = ~(1 << LayerInfo.EFFECT_LAYER | 1 << LayerInfo.ZHUA_ZI_LAYER);
        TextAsset textAsset = Resources.Load("Config/createrole/ForcesData") as TextAsset;
        forcesData = JsonUtility.FromJson<ForcesData>(textAsset.text);
        // Must precede GetRandomForce below, which draws within totalChance.
        GetTotalChance();

        // Every HingeJoint below this object becomes a claw part; the list is fixed here, so
        // joints added later are never driven.
        HingeJoint[] rigidbodyJoints = transform.GetComponentsInChildren<HingeJoint>();
        originTrans = transform.parent.Find("Origin");

        for (int i = 0; i < rigidbodyJoints.Length; i++)
        {
            catchers.Add(rigidbodyJoints[i].gameObject);
        }

        // JointSpring targetPosition on a hinge is in degrees, so idle aims at -5 and loose and
        // crash at -18, all inside the -35 to 3 limits set below.
        idleJointSpring = new JointSpring()
        {
            spring = 5f,
            damper = 0.5f,
            targetPosition = -5f
        };

        looseJointSpring = new JointSpring()
        {
            spring = 30,
            damper = 0.5f,
            targetPosition = -18f
        };

        crashJointSpring = new JointSpring()
        {
            spring = 1000f,
            damper = 0.5f,
            targetPosition = -18f
        };

        // Produces targetJointSpring before the loop below assigns it to each joint.
        GetRandomForce();

        GetComponent<Rigidbody>().centerOfMass = transform.GetChild(1).position - transform.position;

        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<HingeJoint>().massScale = 1f;
            catchers[i].GetComponent<HingeJoint>().connectedMassScale = 1f;
            catchers[i].GetComponent<HingeJoint>().useSpring = true;
            catchers[i].GetComponent<HingeJoint>().useLimits = true;
            catchers[i].GetComponent<HingeJoint>().spring = targetJointSpring;
            catchers[i].GetComponent<HingeJoint>().limits = new JointLimits()
            {
                min = -35f,
                max = 3f,
                bounciness = 0f,
                bounceMinVelocity = 0.2f
            };
            // Shifts each part's center of mass toward the first child of this object, using the
            // world-space offset from the part.
            catchers[i].GetComponent<Rigidbody>().centerOfMass = transform.GetChild(0).position - catchers[i].transform.position;
        }
        SetNormalMass();
        moveSpeed = 0.3f;
        waitTime = 1f;

        lineRenderer = GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            lineRenderer = gameObject.AddComponent<LineRenderer>();
        }

        lineRenderer.startWidth = 0.02f;
        lineRenderer.shadowCastingMode = ShadowCastingMode.Off;
        lineRenderer.receiveShadows = false;
        lineRenderer.material = Resources.Load<Material>("Materials/LaserM");
        lineRenderer.enabled = false;

        // Leaves every joint on the idle spring once Awake ends, whatever spring the first loop
        // set.
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<HingeJoint>().useSpring = true;
            catchers[i].GetComponent<HingeJoint>().spring = idleJointSpring;
        }

        // Cached once; ManualMove reads this camera's forward to turn arrow input into world
        // directions.
        currentCam = Camera.main.transform;

    }

    /// <summary>
    /// 暂停角色动画
    /// </summary>
    public void PauseAnimator()
    {
        ZhuQintTingTrans.GetComponent<Animator>().enabled = false;
        GetComponentInChildren<Animator>().enabled = false;
    }

    /// <summary>
    /// 恢复角色动画
    /// </summary>
    public void ResumeAnimator()
    { 
        ZhuQintTingTrans.GetComponent<Animator>().enabled = true;
        GetComponentInChildren<Animator>().enabled = true;
    }

    /// <summary>
    /// 调整爪子到Machine下，以免形变
    /// </summary>
    public void AdjustCatchersParent()
    {
        // Moves every hinge-joint object under the active machine. The catchers list still holds
        // the references collected in Awake, so later loops reach the parts even though they are
        // no longer children.
        HingeJoint[] rigidbodyJoints = transform.GetComponentsInChildren<HingeJoint>();

        List<GameObject> gameObjects = new List<GameObject>();

        for (int i = 0; i < rigidbodyJoints.Length; i++)
        {
            gameObjects.Add(rigidbodyJoints[i].gameObject);
        }

        for (int i = 0; i < gameObjects.Count; i++)
        {
            gameObjects[i].transform.SetParent(MachineManager.ActiveInstance.transform);
        }
    }

    /// <summary>
    /// 事件订阅
    /// </summary>
    private void OnEnable()
    {
        // Every subscription here is undone one-for-one in OnDisable; a handler added to one list
        // and not the other would stay attached after disabling or fire twice after re-enabling.
        GameManager.instance.onGameStart += OnGameStart;
        MainUI.Instance.OnPickBtnClick += HandlePickBtnClick;
        MainUI.Instance.OnTouchUp += HandleTouchUp;

        MainUI.Instance.arrowUp.onTouchBegin.Add(OnPressUp);
        MainUI.Instance.arrowDown.onTouchBegin.Add(OnPressDown);
        MainUI.Instance.arrowRight.onTouchBegin.Add(OnPressRight);
        MainUI.Instance.arrowLeft.onTouchBegin.Add(OnPressLeft);

        MainUI.Instance.arrowUp.onTouchEnd.Add(CancelPress);
        MainUI.Instance.arrowDown.onTouchEnd.Add(CancelPress);
        MainUI.Instance.arrowRight.onTouchEnd.Add(CancelPress);
        MainUI.Instance.arrowLeft.onTouchEnd.Add(CancelPress);

        MainUI.Instance.OnResetBtnClick += ClickResetButton;
    }

    /// <summary>
    /// 事件退订
    /// </summary>
    private void OnDisable()
    {
        GameManager.instance.onGameStart -= OnGameStart;
        MainUI.Instance.OnPickBtnClick -= HandlePickBtnClick;
        MainUI.Instance.OnTouchUp -= HandleTouchUp;

        MainUI.Instance.arrowUp.onTouchBegin.Remove(OnPressUp);
        MainUI.Instance.arrowDown.onTouchBegin.Remove(OnPressDown);
        MainUI.Instance.arrowRight.onTouchBegin.Remove(OnPressRight);
        MainUI.Instance.arrowLeft.onTouchBegin.Remove(OnPressLeft);

        MainUI.Instance.arrowUp.onTouchEnd.Remove(CancelPress);
        MainUI.Instance.arrowDown.onTouchEnd.Remove(CancelPress);
        MainUI.Instance.arrowRight.onTouchEnd.Remove(CancelPress);
        MainUI.Instance.arrowLeft.onTouchEnd.Remove(CancelPress);
        MainUI.Instance.OnResetBtnClick -= ClickResetButton;
    }

    /// <summary>
    /// 按下重置按钮
    /// </summary>
    public void ClickResetButton()
    {
        //爪子不能动，正在生成或爪子正在忙则取消按钮
        if (!IsHandleable || MachineManager.ActiveInstance.IsSpawning || currentState != CatchState.Idle)
        {
            return;
        }
        // Cleared here and set true again only in Loose, so Catch can tell the first catch after a
        // reset.
        GameManager.instance.CanGetDoll = false;
        StartCoroutine(RefreshDolls());
    }

    /// <summary>
    /// 重置娃娃
    /// </summary>
    private IEnumerator RefreshDolls()
    {
        IsHandleable = false;
        GameManager.instance.IsGameStart = false;
        float elapsedTime = 0f;

        // Target lies above the drop point: x and z come from dropDollPos (its y is used as world
        // z) and the height from startEndPos.y, converted from machine space to world space.
        Vector3 targetPos = MachineManager.ActiveInstance.transform.TransformPoint(new Vector3(GameManager.instance.CurrentMachineData.dropDollPos.x, GameManager.instance.CurrentMachineData.startEndPos.y, GameManager.instance.CurrentMachineData.dropDollPos.y));
        // MoveTowards lands exactly on the target once the remaining distance is under one step,
        // so this loop ends.
        while (((ZhuQintTingTrans.position - targetPos).sqrMagnitude > Mathf.Epsilon))
        {
            ZhuQintTingTrans.position = Vector3.MoveTowards(ZhuQintTingTrans.position, targetPos, moveSpeed * Time.deltaTime);
            yield return null;
        }

        //播放重置音效
        SoundManager.Instance.PlaySfxEvent(SoundInfo.CHONGZHI);

        MachineManager.ActiveInstance.RefreshSpawnDolls();

        // 等待朱庆亭回来
        yield return new WaitForSeconds(2f);
        // The two-second wait covers the respawn before input is allowed again; Update ignores all
        // input until IsHandleable is true.
        IsHandleable = true;
        GameManager.instance.IsGameStart = true;
    }

    /// <summary>
    /// 游戏正式开始
    /// </summary>
    private void OnGameStart()
    {
        IsHandleable = true;
    }

    /// <summary>
    /// 获取总概率
    /// </summary>
    private void GetTotalChance()
    {
        totalChance = 0f;
        for (int i = 0; i < forcesData.forces.Count; i++)
        {
            totalChance += forcesData.forces[i].happenChance;
        }
    }

    /// <summary>
    /// 随机决定爪子的力道
    /// </summary>
    private void GetRandomForce()
    {
        // Weighted pick. With happenChance values 2, 3 and 5, totalChance is 10; a draw of 4
        // passes cumulative 2, stops at 5 and picks index 1. If no entry matches, resultIndex
        // stays 0.
        float random = Random.Range(0, totalChance);
        float currentTotalChance = 0f;
        int resultIndex = 0;

        for (int i = 0; i < forcesData.forces.Count; i++)
        {
            currentTotalChance += forcesData.forces[i].happenChance;
            if (random <= currentTotalChance)
            {
                resultIndex = i;
                break;
            }
        }
        // The grip strength is uniform within the chosen entry's min and max and becomes the
        // spring constant of the grip spring.
        float result = Random.Range(forcesData.forces[resultIndex].minForces, forcesData.forces[resultIndex].maxForces);

        // targetPosition 2 sits just under the +3 upper limit, so the grip closes the claw almost
        // fully; Hold ramps toward this value.
        targetJointSpring = new JointSpring()
        {
            spring = result,
            damper = 0.4f,
            targetPosition = 2f
        };
    }

    /// <summary>
    /// 初始化绳子
    /// </summary>
    public void InitRope(GameObject startEnd, MachineData machineData)
    {
        // Builds a single-segment rope from startEnd down to this object and parents it here.
        GameObject ropeObject = new GameObject();
        ropeObject.name = "Rope";
        ropeObject.transform.SetParent(transform);
        UltimateRope ultimateRope = ropeObject.AddComponent<UltimateRope>();
        ultimateRope.RopeStart = startEnd;
        ultimateRope.RopeDiameter = 0.01f;
        ultimateRope.RopeNodes = new List<UltimateRope.RopeNode>();
        ultimateRope.RopeNodes.Add(new UltimateRope.RopeNode());
        ultimateRope.RopeNodes[0].goNode = gameObject;
        ultimateRope.RopeNodes[0].fLength = machineData.ropeInitialLength;
        // One link per 0.1 of length, rounded up, plus one: a length of 0.25 gives ceil(2.5) + 1 =
        // 4 links.
        ultimateRope.RopeNodes[0].nNumLinks = Mathf.CeilToInt(machineData.ropeInitialLength / ropeSectionLength) + 1;
        ultimateRope.RopeNodes[0].eColliderType = UltimateRope.EColliderType.None;
        ultimateRope.LinkSolverIterationCount = 30;
        ultimateRope.LinkJointAngularXLimit = 3;
        ultimateRope.LinkJointAngularYLimit = 3;
        ultimateRope.LinkJointAngularZLimit = 3;
        ultimateRope.LinkJointSpringValue = 100;
        ultimateRope.LinkJointDamperValue = 3;
        ultimateRope.LinkJointMaxForceValue = 1000;
        // Extensible so RopeDown and RopeUp can lengthen and shorten it through ExtendRope, up to
        // ExtensibleLength.
        ultimateRope.IsExtensible = true;
        ultimateRope.ExtensibleLength = machineData.ropeExtensibleLength;
        ultimateRope.RopeMaterial = ((GameObject)Resources.Load(ResourcePathInfo.NPC_PREFAB_PATH + "WWJ_zhuazi_002_rope")).GetComponent<MeshRenderer>().sharedMaterial;
        ultimateRope.RopeSectionMaterial = ((GameObject)Resources.Load(ResourcePathInfo.NPC_PREFAB_PATH + "WWJ_zhuazi_002_rope")).GetComponent<MeshRenderer>().sharedMaterial;
        ultimateRope.Regenerate(false);
        // Assigned before SetYDependentMaterial, which reads rope.RopeMaterial.
        rope = ultimateRope;

        SetYDependentMaterial();
    }

    /// <summary>
    /// 按抓取键
    /// </summary>
    private void HandlePickBtnClick()
    {
        PersistentMode.instance.taskManager.DispatchEvent(TaskEvent.GetDoll,

        new object[1]
        {
            "clickArrowOrCatchButton"
        });

        Catch();
    }

    /// <summary>
    /// 按上键
    /// </summary>
    private void OnPressUp()
    {

        PersistentMode.instance.taskManager.DispatchEvent(TaskEvent.GetDoll,

    new object[1]
    {
        "clickArrowOrCatchButton"
    });

        SoundManager.Instance.PlaySfxState(SoundInfo.ZHU_QING_TING, "go");
        // Each arrow sets a unit input that ManualMove reads every frame; it stays set until
        // CancelPress zeroes it on touch end.
        currentInput = Vector2.up;
        isShootingRay = true;
        IsTouchingMoveButton = true;
    }

    /// <summary>
    /// 按下键
    /// </summary>
    private void OnPressDown()
    {

        PersistentMode.instance.taskManager.DispatchEvent(TaskEvent.GetDoll,

    new object[1]
    {
        "clickArrowOrCatchButton"
    });


        SoundManager.Instance.PlaySfxState(SoundInfo.ZHU_QING_TING, "go");
        currentInput = Vector2.down;
        isShootingRay = true;
        IsTouchingMoveButton = true;
    }

    /// <summary>
    /// 按左键
    /// </summary>
    private void OnPressLeft()
    {

        PersistentMode.instance.taskManager.DispatchEvent(TaskEvent.GetDoll,

    new object[1]
    {
        "clickArrowOrCatchButton"
    });


        SoundManager.Instance.PlaySfxState(SoundInfo.ZHU_QING_TING, "go");
        currentInput = Vector2.left;
        isShootingRay = true;
        IsTouchingMoveButton = true;
    }

    /// <summary>
    /// 按右键
    /// </summary>
    private void OnPressRight()
    {

        PersistentMode.instance.taskManager.DispatchEvent(TaskEvent.GetDoll,

   new object[1]
   {
        "clickArrowOrCatchButton"
   });


        SoundManager.Instance.PlaySfxState(SoundInfo.ZHU_QING_TING, "go");
        currentInput = Vector2.right;
        isShootingRay = true;
        IsTouchingMoveButton = true;
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    private void CancelPress()
    {
        SoundManager.Instance.PlaySfxState(SoundInfo.ZHU_QING_TING, "stop");
        // Zeroing the input stops ManualMove; clearing isShootingRay makes Update hide the laser
        // and skip the ray.
        currentInput = Vector2.zero;
        isShootingRay = false;
        IsTouchingMoveButton = false;
    }

    private void HandleTouch(Vector2 input)
    {
        currentInput = input;
        isShootingRay = true;
    }

    /// <summary>
    /// 抬起鼠标
    /// </summary>
    private void HandleTouchUp()
    {
        // Only the ray flag is cleared; currentInput keeps its value.
        isShootingRay = false;
    }

    /// <summary>
    /// 处理杀最大力状态的切换
    /// </summary>
    private void FixedUpdate()
    {
        // Crash detection runs only during a catch, and only until the first crash, because
        // isCrashed blocks later passes.
        if (currentState == CatchState.Catching)
        {
            for (int i = 0; i < catchers.Count; i++)
            {
                if (!isCrashed && catchers[i].GetComponent<HingeJoint>().useSpring)
                {
                    // With limitForce 1000, a joint force of length 1000 or more (squared
                    // 1,000,000) counts as a crash.
                    if (catchers[i].GetComponent<HingeJoint>().currentForce.sqrMagnitude >= limitForce * limitForce)
                    {
                        print("crash");
                        isCrashed = true;
                        for (int j = 0; j < catchers.Count; j++)
                        {
                            catchers[j].GetComponent<HingeJoint>().useSpring = false;
                            catchers[j].GetComponent<HingeJoint>().useMotor = false;
                            catchers[j].GetComponent<HingeJoint>().motor = new JointMotor() { force = 1000f };
                            catchers[j].GetComponent<HingeJoint>().spring = crashJointSpring;
                            // Moves each part's first child off the claw layer; Loose puts it back
                            // on ZHUA_ZI_LAYER.
                            catchers[j].transform.GetChild(0).gameObject.layer = LayerInfo.MACHINE_LAYER;
                        }

                        break;
                    }
                }

            }
        }
    }

    private void HighlightBallAndHideSelectedBall()
    {

    }

    private void Update()
    {
        // No movement, laser or highlight work at all while handling is blocked, such as during a
        // reset or before the game starts.
        if (!IsHandleable)
        {
            return;
        }
        // The laser shows only while a move button or touch is active.
        if (isShootingRay == false)
        {
            lineRenderer.enabled = false;
            return;
        }

        if (lineRenderer.enabled)
        {
            // Scrolling the texture offset with time animates the laser material.
            lineRenderer.material.mainTextureOffset = new Vector2(-Time.time, 0);
        }

        if (currentState == CatchState.Idle)
        {
            // Movement and the ball check run only while Idle, so neither happens during a catch.
            ManualMove();
            RaycastHit rayHitManual = new RaycastHit();
            // First ray, against every layer except effect and claw, sets the laser's end point;
            // it reaches at most 10 units.
            if (Physics.Raycast(transform.position, Vector3.down, out rayHitManual, 10f, shootLayer))
            {
                if (!lineRenderer.enabled)
                {
                    lineRenderer.enabled = true;
                }
                lineRenderer.SetPosition(0, transform.position);
                lineRenderer.SetPosition(1, rayHitManual.point);

                // Second ray considers layer 8 alone. Three cases follow: no ball tracked yet, a
                // different ball than the tracked one, or the same ball that is not the recorded
                // highlightedBall.
                LayerMask ballLayer = 1 << 8;
                if (Physics.Raycast(transform.position, Vector3.down, out rayHitManual, 10f, ballLayer))
                {
                    // In each case a ball is highlighted only while input is non-zero and it is
                    // not already highlighted, and the previous selection marker is hidden.
                    if (curShootedBall==null)
                    {
                        curShootedBall = rayHitManual.collider.GetComponent<BallAppearance>();
                        if (currentInput != Vector2.zero&&!curShootedBall.IsHighlighted)
                        {
                            MachineManager.ActiveInstance.SelfCatcher.highlightedBall = curShootedBall;
                            curShootedBall.HighlightBall();
                            if (currentSelectedBall!=null)
                            {
                                currentSelectedBall.HideSelect();
                            }
                        }
                    }else if(curShootedBall != rayHitManual.collider.GetComponent<BallAppearance>())
                    {
                        curShootedBall.CancelHighlight();
                        curShootedBall = rayHitManual.collider.GetComponent<BallAppearance>();
                        if (currentInput != Vector2.zero && !curShootedBall.IsHighlighted)
                        {
                            MachineManager.ActiveInstance.SelfCatcher.highlightedBall = curShootedBall;
                            curShootedBall.HighlightBall();
                            if (currentSelectedBall != null)
                            {
                                currentSelectedBall.HideSelect();
                            }
                        }
                    }
                    else if(curShootedBall!=highlightedBall)
                    {
                        // Same ball as last frame but not the recorded highlight, for example
                        // after it was cleared elsewhere; it gets highlighted again on the same
                        // terms.
                        if(currentInput != Vector2.zero && !curShootedBall.IsHighlighted)
                        {
                            MachineManager.ActiveInstance.SelfCatcher.highlightedBall = curShootedBall;
                            curShootedBall.HighlightBall();
                            if (currentSelectedBall != null)
                            {
                                currentSelectedBall.HideSelect();
                            }
                        }
                    }
                }
                else
                {
                    // The downward ray no longer hits layer 8, so the tracked ball loses its
                    // highlight and tracking starts over.
                    if (curShootedBall!=null)
                    {
                        curShootedBall.CancelHighlight();                        
                        curShootedBall = null; 
                    }
                }
            }
            else
            {
                if (lineRenderer.enabled)
                {
                    lineRenderer.enabled = false;
                }
                if (curShootedBall!=null)
                {
                    curShootedBall.CancelHighlight();
                }
            }

        }
        else
        {
            if (lineRenderer.enabled)
            {
                lineRenderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// 关闭爪子上的碰撞体
    /// </summary>
    public void DisableCatchersCoillder()
    {
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置爪子上的碰撞体可用
    /// </summary>
    public void EnableCathcersCollider()   
    {
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 重置爪子的约束
    /// </summary>
    public void SetInitialLimit()
    {
        // JointLimits is a struct, so it is copied, edited and assigned back; editing
        // hingeJoint.limits in place would not compile.
        for (int i = 0; i < catchers.Count; i++)
        {
            HingeJoint hingeJoint = catchers[i].GetComponent<HingeJoint>();

            JointLimits jointLimits = hingeJoint.limits;
            jointLimits.min = initialLimit.x;
            jointLimits.max = initialLimit.y;

            hingeJoint.limits = jointLimits;
            hingeJoint.useLimits = true;
        }
    }

    /// <summary>
    /// 重置爪子的约束
    /// </summary>
    public void SetCatchLimit()
    {
        for (int i = 0; i < catchers.Count; i++)
        {
            HingeJoint hingeJoint = catchers[i].GetComponent<HingeJoint>();

            JointLimits jointLimits = hingeJoint.limits;
            jointLimits.min = catchLimit.x;
            jointLimits.max = catchLimit.y;

            hingeJoint.limits = jointLimits;
            hingeJoint.useLimits = true;
        }
    }



    /// <summary>
    /// 手动移动
    /// </summary>
    private void ManualMove()
    {
        if (!IsHandleable )
        {
            return;
        }

        // Projects the camera forward onto the horizontal plane so steering ignores camera pitch.
        Vector3 camForward = currentCam.forward;
        Vector3 camForwardInPlane = Vector3.ProjectOnPlane(camForward, Vector3.up).normalized;
        // Up crossed with the flat forward gives the camera's flat right: forward (0,0,1) yields
        // (1,0,0).
        Vector3 axis = Vector3.Cross(Vector3.up, camForwardInPlane).normalized;

        Vector3 lastPos = ZhuQintTingTrans.localPosition;
        // Input x moves along the camera's right and input y along its flat forward, so "up" moves
        // away from the viewer.
        Vector3 moveOffset = axis * currentInput.x + camForwardInPlane * currentInput.y;

        // Translate without a Space argument moves along the transform's own axes; lastPos is kept
        // so an out-of-range step can be undone.
        ZhuQintTingTrans.Translate(moveOffset * moveSpeed * Time.deltaTime);

        switch (MachineManager.ActiveInstance.MachineD.rangeType)
        {
            case RangeType.Rectangle:
                // The range is centered on the machine: a moveRange of (0.6, 0.4) allows local x
                // within ±0.3 and z within ±0.2.
                if (Mathf.Abs(ZhuQintTingTrans.localPosition.x) > MachineManager.ActiveInstance.MachineD.moveRange.x * 0.5f)
                {
                    ZhuQintTingTrans.localPosition = lastPos;

                    Vector3 normal = Vector3.zero;

                    if (ZhuQintTingTrans.localPosition.x > 0f)
                    {
                        normal = MachineManager.ActiveInstance.transform.rotation * Vector3.left;
                        // The double cross product keeps the wall normal's part that is
                        // perpendicular to the move, giving a slide direction along the wall.
                        // Moving straight into the wall makes it zero, so a random side is picked
                        // and a hit sound plays.
                        Vector3 inputTangent = Vector3.Normalize(Vector3.Cross(Vector3.Cross(moveOffset, normal).normalized, moveOffset));

                        if (inputTangent.sqrMagnitude < Mathf.Epsilon)
                        {
                            inputTangent = Random.Range(-1f, 1f) > 0f ? Vector3.forward : Vector3.back;
                            SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHUANG_BO_LI);
                        }
                        ZhuQintTingTrans.Translate(inputTangent * moveSpeed * Time.deltaTime);
                    }
                    else
                    {
                        normal = MachineManager.ActiveInstance.transform.rotation * Vector3.right;
                        Vector3 inputTangent = Vector3.Normalize(Vector3.Cross(Vector3.Cross(moveOffset, normal).normalized, moveOffset));
                        if (inputTangent.sqrMagnitude < Mathf.Epsilon)
                        {
                            inputTangent = Random.Range(-1f, 1f) > 0f ? Vector3.forward : Vector3.back;
                            SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHUANG_BO_LI);
                        }
                        ZhuQintTingTrans.Translate(inputTangent * moveSpeed * Time.deltaTime);
                    }
                }
                else if (Mathf.Abs(ZhuQintTingTrans.localPosition.z) > MachineManager.ActiveInstance.MachineD.moveRange.y * 0.5f)
                {
                    ZhuQintTingTrans.localPosition = lastPos;

                    Vector3 normal = Vector3.zero;

                    if (ZhuQintTingTrans.localPosition.z > 0f)
                    {
                        normal = MachineManager.ActiveInstance.transform.rotation * Vector3.back;
                        Vector3 inputTangent = Vector3.Cross(Vector3.Cross(moveOffset, normal), moveOffset).normalized;
                        if (inputTangent.sqrMagnitude < Mathf.Epsilon)
                        {
                            inputTangent = Random.Range(-1f, 1f) > 0f ? Vector3.right : Vector3.left;
                            SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHUANG_BO_LI);
                        }

                        ZhuQintTingTrans.Translate(inputTangent * moveSpeed * Time.deltaTime);
                    }
                    else
                    {
                        normal = MachineManager.ActiveInstance.transform.rotation * Vector3.forward;
                        Vector3 inputTangent = Vector3.Cross(Vector3.Cross(moveOffset, normal), moveOffset).normalized;
                        if (inputTangent.sqrMagnitude < Mathf.Epsilon)
                        {
                            inputTangent = Random.Range(-1f, 1f) > 0f ? Vector3.right : Vector3.left;
                            SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHUANG_BO_LI);
                        }
                        ZhuQintTingTrans.Translate(inputTangent * moveSpeed * Time.deltaTime);
                    }
                }
                // A slide is not checked against the other pair of walls, so in a corner it could leave the range.
                Vector2 range = MachineManager.ActiveInstance.MachineD.moveRange * 0.5f;
                ZhuQintTingTrans.localPosition = new Vector3(Mathf.Clamp(ZhuQintTingTrans.localPosition.x, -range.x, range.x), ZhuQintTingTrans.localPosition.y, Mathf.Clamp(ZhuQintTingTrans.localPosition.z, -range.y, range.y));
                break;
            case RangeType.Circle:
                // Circle mode compares x² + z² against radius² in the machine's local space, with
                // no square root.
                if (Mathf.Abs(ZhuQintTingTrans.localPosition.x) * Mathf.Abs(ZhuQintTingTrans.localPosition.x) + Mathf.Abs(ZhuQintTingTrans.localPosition.z) * Mathf.Abs(ZhuQintTingTrans.localPosition.z) > MachineManager.ActiveInstance.MachineD.radius * MachineManager.ActiveInstance.MachineD.radius)
                {
                    ZhuQintTingTrans.localPosition = lastPos;
                    // Normal points horizontally from the carrier toward the machine center; the
                    // slide is built from it the same way as in rectangle mode.
                    Vector3 normal = (new Vector3(MachineManager.ActiveInstance.transform.position.x, 0, MachineManager.ActiveInstance.transform.position.z) - new Vector3(ZhuQintTingTrans.position.x, 0, ZhuQintTingTrans.position.z)).normalized;
                    Vector3 inputTangent = Vector3.Cross(Vector3.Cross(moveOffset, normal), moveOffset).normalized;
                    SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHUANG_BO_LI);
                    ZhuQintTingTrans.Translate(inputTangent * moveSpeed * Time.deltaTime);
                }
                break;
        }
    }

    /// <summary>
    /// 抓取
    /// </summary>
    public void Catch()
    {
        // Only IsHandleable and the Catching state block a catch, and the state stays Catching
        // until DropDoll resets it, so repeat presses during the chain are ignored.
        if (!IsHandleable || currentState == CatchState.Catching)
        {
            return;
        }

        SoundManager.Instance.PlaySfxEvent(SoundInfo.SHENG_JIANG_JI);
        if (!GameManager.instance.CanGetDoll)
        {
            TalkingDataManager.Instance.SendCustomEvent("重置后第一次点击抓取娃娃", new Dictionary<string, object>()
            {
                    { "玩家ID", PersistentMode.instance.Guid},
                    { "点击时间", System.DateTime.Now.ToString()}
            });
        }
        //点击抓取上报接口
        TalkingDataManager.Instance.SendCustomEvent("点击抓取娃娃", new Dictionary<string, object>()
        {
                    { "玩家ID", PersistentMode.instance.Guid},
                    { "点击时间", System.DateTime.Now.ToString()}
        });
        TalkingDataManager.Instance.SendCustomEvent("抓取使用次数", new Dictionary<string, object>()
        {
            { "玩家ID", PersistentMode.instance.Guid}
        });

        // Set before the random draws and coroutines so FixedUpdate's crash watch starts with this
        // catch.
        currentState = CatchState.Catching;
        // Success and loose phase are both fixed here, before the claw moves; the later coroutines
        // only read them.
        currentCatchChanceController.DoRandom();
        loosePhase = GetLoosePhase();
        Debug.Log("canCatch: " + currentCatchChanceController.CanCatch + ", loosePhase: " + loosePhase);

        if (curShootedBall!=null)
        {
            curShootedBall.CancelHighlight();
        }

        GameManager.instance.GetComponent<DollAndMachineHandler>().CancelSelected();

        //改成松弛的弹性
        for (int i = 0; i < catchers.Count; i++)
        {
            // Opens the claw wide on the loose spring for the descent.
            catchers[i].GetComponent<HingeJoint>().useSpring = true; 
            catchers[i].GetComponent<HingeJoint>().spring = looseJointSpring;
        }

        // Starts the coroutine chain; each step starts the next one when it ends, so only RopeDown
        // is started here.
        StartCoroutine(RopeDown());
        StartCoroutine(GameManager.instance.CurrentGameState.ChangeToCloseup());
    }

    private int GetLoosePhase()
    {
        // Same weighted pick as GetRandomForce over the machine's loosePhaseChances. For 1, 1 and
        // 2, a draw of 1.5 passes 1, stops at 2 and returns phase 1; an empty list returns 0.
        List<float> phaseChances = MachineManager.ActiveInstance.MachineD.loosePhaseChances;
        float totalChance = 0;
        for (int i = 0; i < phaseChances.Count; i++)
        {
            totalChance += phaseChances[i];
        }
        int loosePhase = 0;
        float random = Random.Range(0, totalChance);
        float currentTotalChance = 0;

        for (int i = 0; i < phaseChances.Count; i++)
        {
            currentTotalChance += phaseChances[i];
            if (random <= currentTotalChance)
            {
                loosePhase = i;
                break;
            }
        }

        return loosePhase;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position - transform.up * catchRayLength);
    }

    /// <summary>
    /// 爪子往下走
    /// </summary>
    /// <returns></returns>
    private IEnumerator RopeDown()
    {
        LayerMask dollMask = 1 << 8;
        if (GameManager.instance.CurrentGameScene == GameScene.CatchScene)
        {
            SoundManager.Instance.PlaySfxState(SoundInfo.SHENG_JIANG_JI, "move");
        }

        // Lowering stops on any of four conditions: a crash, the extension coming within 0.11 (1.1
        // × section length) of ExtensibleLength, a layer-8 hit within catchRayLength along the
        // claw's down axis, or a tilt over slopAngle.
        while (!isCrashed && Mathf.Abs(rope.m_fCurrentExtension - rope.ExtensibleLength) > ropeSectionLength * 1.1f)
        {
            // Steps once per physics tick at moveSpeed units per second.
            rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, moveSpeed * Time.fixedDeltaTime);//rope下降
            RaycastHit hit;
            if (Physics.Raycast(transform.position, -transform.up, out hit, catchRayLength, dollMask))
            {
                break;
            }
            
            // The angle between two unit vectors is acos of their dot product: a claw tilted 60°
            // from vertical exceeds the 45° limit and stops.
            float slopAngle = Mathf.Acos(Vector3.Dot(-transform.up, Vector3.down)) * Mathf.Rad2Deg;
            if (slopAngle > this.slopAngle)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        SoundManager.Instance.PlaySfxState(SoundInfo.SHENG_JIANG_JI, "stop");

        StartCoroutine(Hold());

    }

    /// <summary>
    /// 目标手爪关闭的幅度
    /// </summary>
    /// <returns></returns>
    private IEnumerator Hold()
    {
        // Heavier parts (mass 1) for the grip phase.
        SetCatchMass();
        if (isCrashed)
        {
            // After a crash the claw waits twice waitTime, then rises with springs and motors off
            // instead of closing.
            yield return new WaitForSeconds(waitTime * 2);
            for (int i = 0; i < catchers.Count; i++)
            {
                catchers[i].GetComponent<HingeJoint>().spring = targetJointSpring;
                catchers[i].GetComponent<HingeJoint>().useMotor = false;
                catchers[i].GetComponent<HingeJoint>().useSpring = false;
            }
            StartCoroutine(RopeUp());
            yield break;
        }

        // Loops until the first joint's spring target equals the grip target; all joints share the
        // same spring, so the first one stands for all.
        while (Mathf.Abs(catchers[0].GetComponent<HingeJoint>().spring.targetPosition - targetJointSpring.targetPosition) > Mathf.Epsilon)
        {
            // Ramp rate is the loose-to-grip span divided by waitTime. From -18 to 2 with waitTime
            // 1 it is 20° per second, or 0.4° per 0.02 s tick, so closing takes about one second.
            JointSpring newHoldSpring = new JointSpring()
            {
                spring = targetJointSpring.spring,
                damper = targetJointSpring.damper,
                targetPosition = Mathf.MoveTowards(catchers[0].GetComponent<HingeJoint>().spring.targetPosition, targetJointSpring.targetPosition, (targetJointSpring.targetPosition - looseJointSpring.targetPosition) / waitTime * Time.fixedDeltaTime)
            };
            for (int i = 0; i < catchers.Count; i++)
            {
                catchers[i].GetComponent<HingeJoint>().spring = newHoldSpring;
            }
            yield return new WaitForFixedUpdate();
        }

        // Holds the closed grip for waitTime before lifting.
        yield return new WaitForSeconds(waitTime);

        StartCoroutine(RopeUp());
    }

    /// <summary>
    /// 爪子往上走
    /// </summary>
    /// <returns></returns>
    private IEnumerator RopeUp()
    {
        if (GameManager.instance.CurrentGameScene == GameScene.CatchScene)
        {
            SoundManager.Instance.PlaySfxState(SoundInfo.SHENG_JIANG_JI, "move");
        }
        float looseTime = 0f;
        float currentTime = 0f;

        // Phase 0 release time is drawn at random from up to the rise time minus one second:
        // ExtensibleLength 0.6 at speed 0.3 gives a 2 s rise and a 0–1 s window, clamped at 0 for
        // short ropes.
        if (!currentCatchChanceController.CanCatch && loosePhase == 0)
        {
            float totalTime = Mathf.Max(0f, rope.ExtensibleLength / moveSpeed - 1f);
            looseTime = Random.Range(0f, totalTime);
        }

        float maxDistance = 0.4f;
        LayerMask dollMask = 1 << 8;

        // Winds the rope in until the extension is within 0.04 of zero.
        while (Mathf.Abs(rope.m_fCurrentExtension) > 0.04f)
        {
            rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, -moveSpeed * Time.fixedDeltaTime);//rope上升
            RaycastHit hit;
            // The release timer advances only on ticks where a layer-8 object is within 0.4 below
            // the claw, so time spent empty does not count.
            if (Physics.Raycast(transform.position, Vector3.down, out hit, maxDistance, dollMask))
            {

                if (tendToCatchDoll == null)
                {
                    tendToCatchDoll = hit.collider.GetComponentInChildren<DollManager>();
                }

                if (!currentCatchChanceController.CanCatch && loosePhase == 0)
                {
                    // Release slackens the grip: spring 0 keeps the target but applies no torque,
                    // and mass drops to 0.1.
                    if (currentTime >= looseTime)
                    {
                        SetLooseMass();
                        for (int i = 0; i < catchers.Count; i++)
                        {
                            catchers[i].GetComponent<HingeJoint>().spring = new JointSpring()
                            {
                                targetPosition = targetJointSpring.targetPosition,
                                spring = 0f,
                                damper = 0.5f
                            };
                        }
                    }
                }

                currentTime += Time.fixedDeltaTime;
            }

            yield return new WaitForFixedUpdate();
        }

        RaycastHit topHit;
        // Phase 1 releases only at the top, and only if something is still under the claw then.
        if (Physics.Raycast(transform.position, Vector3.down, out topHit, maxDistance, dollMask))
        {
            if (!currentCatchChanceController.CanCatch && loosePhase == 1)
            {
                if (loosePhase == 1)
                {
                    SetLooseMass();
                }
                for (int i = 0; i < catchers.Count; i++)
                {
                    
                    catchers[i].GetComponent<HingeJoint>().spring = new JointSpring()
                    {
                        targetPosition = targetJointSpring.targetPosition,
                        spring = 0f,
                        damper = 0.5f
                    };
                }
            }

        }
        // After a crash, springs and motors stay off so the claw hangs free on the way back.
        if (isCrashed)
        {
            SetLooseMass();
            for (int i = 0; i < catchers.Count; i++)
            {
                catchers[i].GetComponent<HingeJoint>().useMotor = false;
                catchers[i].GetComponent<HingeJoint>().useSpring = false;
            }
        }

        SoundManager.Instance.PlaySfxState(SoundInfo.SHENG_JIANG_JI, "stop");

        yield return new WaitForSeconds(waitTime);

        // Waits waitTime at the top before the carrier moves home.
        StartCoroutine(MoveToOrigin());
    }

    /// <summary>
    /// 往回走
    /// </summary>
    /// <returns></returns>
    private IEnumerator MoveToOrigin()
    {
        SoundManager.Instance.PlaySfxState(SoundInfo.ZHU_QING_TING, "go");

        float maxDistance = 0.4f;
        LayerMask dollMask = 1 << 8;
        float looseTime = 0f;
        float currentTime = 0;

        if (!currentCatchChanceController.CanCatch && loosePhase == 2)
        {
            // Phase 2 travel budget is the distance home minus the hole radius times baseFactor.
            // With a distance of 0.5 and radius 0.1, 0.4 / 0.3 − 0.5 gives a release window of
            // about 0–0.83 s.
            float looseDistance = (ZhuQintTingTrans.position - originTrans.position).magnitude - MachineManager.ActiveInstance.MachineD.holeRadius * baseFactor;

            float totalTime = Mathf.Max(0f, looseDistance / moveSpeed-0.5f);
            looseTime = UnityEngine.Random.Range(0f, totalTime);
        }

        // Runs per frame with Time.deltaTime rather than per physics tick, and stops within 1e-5
        // units of the origin.
        while ((ZhuQintTingTrans.position - originTrans.position).sqrMagnitude > 0.0000000001f)
        {
            ZhuQintTingTrans.position = Vector3.MoveTowards(ZhuQintTingTrans.position, originTrans.position, moveSpeed * Time.deltaTime);

            RaycastHit hit;
            // As in RopeUp, the timer counts only frames where something is within 0.4 below the
            // claw.
            if (Physics.Raycast(transform.position, Vector3.down, out hit, maxDistance, dollMask))
            {
                if (!currentCatchChanceController.CanCatch && loosePhase == 2)
                {
                    if (currentTime >= looseTime)
                    {
                        SetLooseMass();
                        for (int i = 0; i < catchers.Count; i++)
                        {
                            catchers[i].GetComponent<HingeJoint>().spring = new JointSpring()
                            {
                                targetPosition = targetJointSpring.targetPosition,
                                spring = 0f,
                                damper = 0.5f
                            };
                        }
                    }
                }
                currentTime += Time.deltaTime;
            }

            yield return null;
        }

        SoundManager.Instance.PlaySfxState(SoundInfo.ZHU_QING_TING, "stop");

        float elapsedTime = 0;

        // Holds the release until the rotate controller finishes; elapsedTime only counts this
        // wait.
        while (catcherRotateController.IsRotating)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(waitTime * 0.5f);

        // Releasing happens only after the carrier is home, the rotation has finished and half of
        // waitTime has passed.
        Loose();
    }

    /// <summary>
    /// 爪子松开
    /// </summary>
    private void Loose()
    {
        //如果爪子下面没有抓到娃娃
        float checkDistance = 0.4f;
        LayerMask checkGiftBallLayer = 1 << 8;
        RaycastHit checkGiftBallHit = new RaycastHit();
        // Nothing within 0.4 below the claw means a miss: the report uses the doll seen while
        // rising, or a fixed label when none was seen.
        if (!Physics.Raycast(transform.position, Vector3.down, out checkGiftBallHit, checkDistance, checkGiftBallLayer))
        {
            string dollName = "没抓到";
            if (tendToCatchDoll != null)
            {
                dollName = tendToCatchDoll.PlayerDoll.dollData.name;
                tendToCatchDoll = null;
            }
            TalkingDataGA.OnEvent("抓取娃娃失败", new Dictionary<string, object>()
            {
                    { "玩家ID", PersistentMode.instance.Guid},
                    { "娃娃名称", dollName}
            });

            TalkingDataManager.Instance.SendCustomEvent("抓取结果统计", new Dictionary<string, object>()
            {
                    { "娃娃名称", dollName}
            });
        }
        // Marks that a catch has finished since the last reset, which Catch reads.
        GameManager.instance.CanGetDoll = true;
        //最后爪子松开弹性
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<HingeJoint>().useSpring = true;
            catchers[i].GetComponent<HingeJoint>().useMotor = false;
            catchers[i].GetComponent<HingeJoint>().spring = looseJointSpring;
            // Puts the parts back on the claw layer, undoing the crash change in FixedUpdate.
            catchers[i].transform.GetChild(0).gameObject.layer = LayerInfo.ZHUA_ZI_LAYER;
        }
        StartCoroutine(DropDoll());
        StartCoroutine(GameManager.instance.CurrentGameState.ChangeFromCloseup());
        // Draws the next catch's grip strength now, so it is ready before the next Catch.
        GetRandomForce();
        isCrashed = false;
    }

    private IEnumerator DropDoll()
    {
        // The short wait lets the opened claw move apart before the push.
        yield return new WaitForSeconds(0.1f);
        float checkDistance = 0.4f;
        LayerMask checkGiftBallLayer = 1 << 8;
        RaycastHit checkGiftBallHit = new RaycastHit();
        if (Physics.Raycast(transform.position, Vector3.down, out checkGiftBallHit, checkDistance, checkGiftBallLayer))
        {
            // Pushes whatever is still under the claw downward; AddForce with no mode applies a
            // force over one physics step.
            checkGiftBallHit.collider.GetComponent<Rigidbody>().AddForce(Vector3.down * 10f);
        }

        yield return new WaitForSeconds(1f);
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<HingeJoint>().useSpring = true;
            catchers[i].GetComponent<HingeJoint>().useMotor = false;
            catchers[i].GetComponent<HingeJoint>().spring = idleJointSpring;
            catchers[i].GetComponent<HingeJoint>().connectedMassScale = 1f;
            catchers[i].GetComponent<HingeJoint>().massScale = 1f;
        }
        // The only place the chain returns to Idle, which re-enables steering, highlighting and
        // reset.
        currentState = CatchState.Idle;
        SetNormalMass();
    }

    /// <summary>
    /// Mass levels used by the phases: 0.25 idle, 1 while gripping, 0.1 when loosened.
    /// </summary>
    private void SetNormalMass()
    {
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<Rigidbody>().mass = 0.25f;
        }
    }

    private void SetCatchMass()
    {
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<Rigidbody>().mass = 1f;
        }
    }

    private void SetLooseMass()
    {
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<Rigidbody>().mass = 0.1f;
        }
    }

    private void SetCrashMass()
    {
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<Rigidbody>().mass = 0.01f;
        }
    }

    private void SetYDependentMaterial()
    {
        // Claw colliders are switched off and the claw's capsule made a trigger even when the
        // early return below skips the material changes.
        DisableCatchersCoillder();
        CapsuleCollider catchColl = GetComponent<CapsuleCollider>();
        if (catchColl != null)
        {
            catchColl.isTrigger = true;
        }
        if (catcherData.isVisible)
        {
            return;
        }
        // Swaps the rope to a shader that takes a _CutPosition; the cut height is the machine's y
        // plus catcherData.thresholdY.
        rope.RopeMaterial.shader = Shader.Find("Custom/Arise");
        rope.RopeMaterial.renderQueue = 4000;
        rope.RopeMaterial.SetVector("_CutPosition", new Vector4(0f, MachineManager.ActiveInstance.transform.position.y + catcherData.thresholdY, 0f, 0f));
        for (int i = 0; i < catchers.Count; i++)
        {
            // Reading .material gives each renderer its own instance, so render queue 4000 and the
            // cut height apply per part; the carrier body uses a cut 0.1 higher.
            catchers[i].GetComponent<MeshRenderer>().material.renderQueue = 4000;
            catchers[i].GetComponent<MeshRenderer>().material.SetFloat("_Outline", 0f);
            catchers[i].GetComponent<MeshRenderer>().material.SetVector("_CutPosition", new Vector4(0f, MachineManager.ActiveInstance.transform.position.y + catcherData.thresholdY, 0f, 0f));
        }
        SkinnedMeshRenderer[] bodys = transform.GetChild(0).GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < bodys.Length; i++)
        {
            bodys[i].sharedMaterial.shader = Shader.Find("Cum/卡通/Detail Outlined Arise");
            bodys[i].material.renderQueue = 4000;
            bodys[i].material.SetFloat("_Outline", 0f);
            bodys[i].material.SetVector("_CutPosition", new Vector4(0f, MachineManager.ActiveInstance.transform.position.y + catcherData.thresholdY, 0f, 0f));
        }
        SkinnedMeshRenderer zhuQingTingBody = ZhuQintTingTrans.GetComponentInChildren<SkinnedMeshRenderer>();
        zhuQingTingBody.sharedMaterial.shader = Shader.Find("Cum/卡通/Detail Outlined Arise");
        zhuQingTingBody.material.renderQueue = 4000;
        zhuQingTingBody.material.SetFloat("_Outline", 0f);
        zhuQingTingBody.material.SetVector("_CutPosition", new Vector4(0f, MachineManager.ActiveInstance.transform.position.y + catcherData.thresholdY + 0.1f, 0f, 0f));
    }

    public void SetBackMaterial()
    {
        // Reverses SetYDependentMaterial: colliders back on and the capsule solid again, with the
        // shaders restored only when the claw is not set visible.
        CapsuleCollider catchColl = GetComponent<CapsuleCollider>();
        if (catchColl != null)
        {
            catchColl.isTrigger = false;
        }
        EnableCathcersCollider();
        if (catcherData.isVisible)
        {
            return;
        }
        rope.RopeMaterial.shader = Shader.Find("Legacy Shaders/Parallax Diffuse");
        for (int i = 0; i < catchers.Count; i++)
        {
            catchers[i].GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Legacy Shaders/Transparent/Cutout/Diffuse");
        }
        transform.GetChild(0).GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.shader = Shader.Find("Cum/卡通/Detail Outlined");
        ZhuQintTingTrans.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.shader = Shader.Find("Cum/卡通/Detail Outlined");
        // Rebuilds the rope so it uses the restored shader.
        rope.Regenerate(false);
    }
}
