/*
 * Runs one claw machine in the scene. Awake loads the animator controller named after the
 * GameObject, the bubble prefab, a patch model and time-based effects from GameManager's current
 * MachineData, and it builds two roof controllers. Update lets whichever controller was last
 * chosen check occlusion each frame. On first enable, an animation event at time 0 calls
 * OnAnimStart, which hands the machine to the current game state's PlayOnMachineDrop. Several
 * steps depend on earlier ones: Initialize creates the rope anchor and the pick-and-drop
 * component, ShowEffect creates the spawn and shrink points that spawning and wind need, and
 * FirstTimeSpawnDollsE adds the WindBehaviour that the wind methods toggle. The managedDolls list
 * is shared by pausing, resuming, counting and refreshing.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MachineManager : MonoBehaviour
{
    public Action<DollManager> OnDollIsVisible;
    public Action<DollManager> OnDollIsInvisible;

    /// <summary>
    /// Top end of the claw's rope. Initialize creates it as an empty "StartEnd" object, and the
    /// Multi branch of ShowCatcherE replaces it with a loaded model.
    /// </summary>
    private GameObject zhuQingTingGo;
    private Transform originTrans;
    private Transform spawnTrans;

    private CatchManager selfCatcher;

    //回收指示显示预设
    private GameObject bubblePrefab; 

    //缩小的球
    private GameObject shrinkObj;

    //机器娃娃控制器
    private DollAndMachineHandler dollAndMachineHandler;

    private YieldSequence sequence;

    private Animator animator;
    private bool havePlayedStartAnim;//娃娃机开场视频是否已经播放

    private readonly string NpcModelPath = "Prefabs/Role/NpcModel/";

    private CoroutineTask initialTask;

    /// <summary>
    /// Camera pitch in degrees that RotateCameraE turns toward.
    /// </summary>
    private float targetAngle = 45;

    private RoofControllerBasedOnCatcher roofControllerBasedOnCatcher;
    private RoofControllerBasedOnVisibleDolls roofControllerBasedOnVisibleDolls;
    /// <summary>
    /// Stays null until one of the Switch methods runs, so Update checks no occlusion before then.
    /// </summary>
    private RoofController currentRoofController = null;
    //管理的娃娃
    private List<DollManager> managedDolls = new List<DollManager> { };
    /// <summary>
    /// Returns GameManager's active machine, which need not be this instance.
    /// </summary>
    public static MachineManager ActiveInstance
    {
        get
        {
            return GameManager.instance.ActiveMachine;
        }
    }
    public Transform ZhuQingTingTrans
    {
        get
        {
            return zhuQingTingGo.transform;
        }
    }
    public MachineData MachineD
    {
        get { return GameManager.instance.CurrentMachineData; }
    }
    public CatchManager SelfCatcher
    {
        get { return selfCatcher; }
    }

    private bool isSpawning;
    public bool IsSpawning
    {
        get { return isSpawning; }
        private set { isSpawning = value; }
    }

    private PickAndDropMachine pickAndDropMachine;
    private void Awake()
    {
        animator = GetComponent<Animator>();
        // The controller is looked up by the object's name up to the first '('. For example,
        // "Machine(Clone)" loads "Animators/Machine".
        animator.runtimeAnimatorController = Resources.Load("Animators/" + gameObject.name.Split('(')[0]) as RuntimeAnimatorController;
        sequence = gameObject.AddComponent<YieldSequence>();
        bubblePrefab = Resources.Load(ResourcePathInfo.NPC_PREFAB_PATH + PersistentMode.instance.BubbleDataInfo.assetName) as GameObject;

        // AddPatch reads MachineD from GameManager, so the current MachineData must already be set
        // when this object wakes.
        AddPatch();
        dollAndMachineHandler = GameManager.instance.GetComponent<DollAndMachineHandler>();
        roofControllerBasedOnCatcher = new RoofControllerBasedOnCatcher(this, GameManager.instance.CurrentMachineData.occludeCenterPos);
        roofControllerBasedOnVisibleDolls = new RoofControllerBasedOnVisibleDolls(this);

        var timeBasedEffectManager = gameObject.AddComponent<TimeBasedEffectManager>();
        // The manager gets a new list, so adding or removing its entries leaves the machine data's
        // own list unchanged.
        timeBasedEffectManager.effectsData = new List<TimeBasedEffectData>();
        for (int i = 0; i < GameManager.instance.CurrentMachineData.timeBasedEffectsData.timeBasedEffectsData.Count; i++)
        {
            timeBasedEffectManager.effectsData.Add(GameManager.instance.CurrentMachineData.timeBasedEffectsData.timeBasedEffectsData[i]);
        }
    }

    public void HideMachine()
    {
        // Moving the machine far above the scene does not disable the object, so OnDisable does
        // not run and Update keeps running. ShowMachine puts the machine at the world origin, not
        // back at its earlier position.
        transform.position = new Vector3(0f, 10000f, 0f);
    }

    public void ShowMachine()
    {
        transform.position = Vector3.zero;
    }

    public void PauseAnimator()
    {
        //防止位移，碰撞远点
        for (int i = 0; i < managedDolls.Count; i++)
        {
            // Every managed doll must have an Animator component. A doll without one makes this
            // loop throw.
            managedDolls[i].GetComponent<Animator>().enabled = false;
        }
        // SelfCatcher is only assigned in ShowCatcherE, so pausing before that call throws.
        this.SelfCatcher.PauseAnimator();
    }

    public void ResumeAnimator()
    {
        //防止位移，碰撞远点
        for (int i = 0; i < managedDolls.Count; i++)
        {
            managedDolls[i].GetComponent<Animator>().enabled = true;
        }
        this.SelfCatcher.ResumeAnimator();
    }

    public void SwitchToCatcherBasedRoofController()
    {
        currentRoofController = this.roofControllerBasedOnCatcher;
    }

    public void SwitchToVisibleDollBasedRoofController()
    {
        currentRoofController = this.roofControllerBasedOnVisibleDolls;
    }

    public void AddManagedDoll(DollManager dollManager)
    {
        managedDolls.Add(dollManager);
    }

    public void RemoveManagedDoll(DollManager dollManager)
    {
        // Remove takes out only the first occurrence. AddManagedDoll does not check for
        // duplicates, so a doll added twice stays listed once.
        managedDolls.Remove(dollManager);
    }

    public void ResetManagedDoll()
    {
        // This only replaces the list. Unlike RefreshSpawnDolls, it destroys no doll or ball
        // objects.
        managedDolls = new List<DollManager>{};
    }

    public bool isDollIsManaged(DollManager dollManager)
    {
        return managedDolls.Contains(dollManager);
    }

    public int GetManagedDollsNum()
    {
        return managedDolls.Count;
    }

    public void PickUpMachine()
    {
        // pickAndDropMachine is created in Initialize. Calling this method or PutDownMachine
        // before Initialize throws.
        pickAndDropMachine.PickUpMachine();
    }

    public void PutDownMachine(Vector3 targetPos)
    {
        pickAndDropMachine.PutDownMachine(targetPos);
    }

    private void AddPatch()
    {
        var patch = Instantiate(Resources.Load(NpcModelPath + MachineD.patchAssetName)) as GameObject;
        patch.transform.SetParent(transform);
        patch.transform.localPosition = MachineD.patchPosition;
        patch.transform.localScale = MachineD.patchScale;
        // The patch and its direct children move to the occlude-only layer. Deeper descendants
        // keep their own layers.
        patch.layer = LayerInfo.ONLY_FOR_OCCLUDE_LAYER;
        if (patch.transform.childCount > 0)
        {
            for (int i = 0; i < patch.transform.childCount; i++)
            {
                patch.transform.GetChild(i).gameObject.layer = LayerInfo.ONLY_FOR_OCCLUDE_LAYER;
            }
        }
    }

    private void OnEnable()
    {
        CheckStartAnim();
        if (GameManager.instance.CurrentGameScene == GameScene.CatchScene)
        {
            GameManager.instance.PlayCatchSceneMusic();
        }

    }

    private void OnDisable()
    {
        // Clearing the events removes every event on the first clip, including the one
        // CheckStartAnim adds. Without this, each re-enable would stack another OnAnimStart event.
        AnimationClip clip = animator.runtimeAnimatorController.animationClips[0];
        clip.events = null;

        // The music stops only if the scene is no longer CatchScene at the moment this object is
        // disabled.
        if (GameManager.instance.CurrentGameScene != GameScene.CatchScene)
        {
            //离开抓取场景时关闭抓取场景音乐
            GameManager.instance.StopCatchSceneMusic();
        }
    }

    private void CheckStartAnim()
    {
        // havePlayedStartAnim becomes true only at the end of ShowCatcherE. Until then, every
        // enable re-adds the start event.
        if (havePlayedStartAnim == false)
        {
            AnimationClip clip = animator.runtimeAnimatorController.animationClips[0];
            AnimationEvent animEvent = new AnimationEvent();
            animEvent.time = 0f;
            // Unity calls an animation event by method name on the Animator's GameObject, which is
            // why OnAnimStart is public on this component.
            animEvent.functionName = "OnAnimStart";
            clip.AddEvent(animEvent);
        }
    }


    private void Update()
    {
        // Occlusion is checked only while the game has started and a roof controller has been
        // chosen.
        if (GameManager.instance.IsGameStart)
        {
            if (currentRoofController != null)
            {
                currentRoofController.CheckOcclude();
            }
        }
    }

    public void OnAnimStart()
    {
        SoundManager.Instance.PlaySfxEvent(SoundInfo.WAWAJI_CHUXIAN);
        initialTask = GameManager.instance.CurrentGameState.PlayOnMachineDrop(this);
    }

    public IEnumerator DisableWindE()
    {
        // The WindBehaviour is added by FirstTimeSpawnDollsE. If this runs earlier, GetComponent
        // returns null and the line throws.
        shrinkObj.GetComponent<WindBehaviour>().enabled = false;
        yield return null;
    }
    public IEnumerator ShowEffect()
    {
        //计算生成位置
        spawnTrans = new GameObject().transform;
        spawnTrans.name = "SpawnPos";
        spawnTrans.SetParent(transform);
        spawnTrans.localPosition = new Vector3(MachineD.spawnPos.x, MachineD.spawnPos.y, MachineD.spawnPos.z);

        //生成shrink位置的物体
        shrinkObj = new GameObject();
        shrinkObj.name = "ShrinkPos";
        // A trigger sphere of radius 0.04 is placed at getDollPos, with a GetDollController
        // attached.
        shrinkObj.AddComponent<SphereCollider>().isTrigger = true;
        shrinkObj.GetComponent<SphereCollider>().radius = 0.04f;
        shrinkObj.transform.SetParent(transform);
        shrinkObj.transform.localPosition = this.MachineD.getDollPos;
        shrinkObj.AddComponent<GetDollController>();

        yield return null;
    }

    /// <summary>
    /// 出爪效果表现
    /// </summary>
    public IEnumerator ShowCatcherE()
    {
        GameObject catcher = null;
        switch (GameManager.instance.GType)
        {
            case GameType.Single://单人时，爪子初始状态就在工作，爪子的y和绳子的y一样。

                break;
            case GameType.Multi://多人时，爪子初始状态停在机顶，爪子的y坐标会发生变化。
                {
                    zhuQingTingGo = Instantiate(Resources.Load(NpcModelPath + "WWJ_zhuazi_002_zuqingti")) as GameObject;
                    zhuQingTingGo.transform.SetParent(transform);
                    // The anchor starts one unit above startEndPos in the machine's local space.
                    // The loop below slides it down to its working height.
                    zhuQingTingGo.transform.localPosition = GameManager.instance.CurrentMachineData.startEndPos + Vector3.up;
                    zhuQingTingGo.transform.rotation = Quaternion.identity;
                    zhuQingTingGo.AddComponent<Rigidbody>().isKinematic = true;
                    CatcherRotateController catcherRotateController = zhuQingTingGo.AddComponent<CatcherRotateController>();
                    Debug.Log(zhuQingTingGo.transform.position);
                    Transform origin = new GameObject().transform;
                    origin.name = "Origin";
                    origin.SetParent(transform);
                    origin.localPosition = new Vector3(MachineD.dropDollPos.x, MachineD.startEndPos.y, MachineD.dropDollPos.y);
                    catcher = Instantiate(Resources.Load(NpcModelPath + "WWJ_zhuazi_002")) as GameObject;
                    catcher.name = "Catcher";
                    catcher.transform.SetParent(transform);
                    // The claw hangs ropeInitialLength world units below the anchor.
                    catcher.transform.position = zhuQingTingGo.transform.position - Vector3.up * MachineD.ropeInitialLength;
                    catcher.transform.rotation = Quaternion.identity;
                    CatchManager catchManager = catcher.AddComponent<CatchManager>();
                    catchManager.AdjustCatchersParent();
                    catchManager.InitRope(zhuQingTingGo, MachineD);
                    // GetComponent returns the same CatchManager that was added just above.
                    selfCatcher = catcher.GetComponent<CatchManager>();
                    selfCatcher.catcherRotateController = catcherRotateController;
                }
                break;
            default:
                break;
        }

        selfCatcher.gameObject.SetActive(true);
        Vector3 beginPos = zhuQingTingGo.transform.position;
        Vector3 targetPos = transform.position + MachineD.startEndPos;
        float waitTime = 3f;
        // Dividing by waitTime makes the slide take about 3 seconds. With an unrotated, unscaled
        // machine, the gap in Multi mode is 1 unit, so the speed is about 0.33 units per second.
        float speed = (targetPos - beginPos).magnitude / waitTime;
        // MoveTowards lands exactly on the target, so the loop ends. It does not run at all if the
        // anchor already sits there.
        while (Vector3.SqrMagnitude(zhuQingTingGo.transform.position - targetPos) > Mathf.Epsilon)
        {
            zhuQingTingGo.transform.position = Vector3.MoveTowards(zhuQingTingGo.transform.position, targetPos, speed * Time.deltaTime);
            yield return null;
        }
        // This machine's own claw, not the first CatchManager in the scene.
        selfCatcher.SetBackMaterial();
        yield return new WaitForSeconds(1);
        // This is set only after the anchor has arrived and one more second has passed. It stops
        // CheckStartAnim from adding the start event again.
        havePlayedStartAnim = true;
    }
    //mod:计算遮挡物体坐标
    Vector3 GetOccludeCenterPos()
    {
        // The offset from startEndPos to occludeCenterPos is added to the claw's current world
        // position.
        return selfCatcher.transform.position + (MachineD.occludeCenterPos - MachineD.startEndPos);
    }

    /// <summary>
    /// 转动镜头
    /// </summary>
    public IEnumerator RotateCameraE()
    {
        float waitTime = 1.5f;

        Vector3 axis = Vector3.zero;
        Vector3 axisCenter = Vector3.zero;
        // With targetAngle at 45, the extra pitch comes to 5 degrees.
        float cameraTagetAngle = Mathf.Max(0, 50 - targetAngle);

        CameraUtility.GetAxisAndCenter(ref axis, ref axisCenter);
        var handledCamera = GameManager.instance.CurrentGameState.GetHandledCameraTrans();
        GameManager.instance.backgroundTrans.parent = null;
        GameManager.instance.lightTrans.parent = null;
        // eulerAngles.x runs from 0 to 360. Values above 180 are mapped below zero, so 350 becomes
        // -10.
        float eulerAngleX = handledCamera.rotation.eulerAngles.x > 180 ? handledCamera.rotation.eulerAngles.x - 360 : handledCamera.rotation.eulerAngles.x;
        // The loop waits for two things: the field of view or orthographic size must reach the
        // catch value, which something else such as ChangeViewFieldE drives, and the tracked angle
        // must reach targetAngle. eulerAngleX is tracked here and not re-read from the camera.
        if (!Camera.main.orthographic)
            while (Mathf.Abs(Camera.main.fieldOfView - GameManager.instance.CatchFieldView) > Mathf.Epsilon || eulerAngleX - targetAngle < 0)
            {
                // The orbit rate is (targetAngle - MinAngle) / 1.5 degrees per second. For
                // example, if MinAngle were 15, the rate would be 20 degrees per second, and going
                // from 15 to 45 would take 1.5 seconds.
                handledCamera.RotateAround(axisCenter, axis, (targetAngle - GameManager.instance.MinAngle) / waitTime * Time.deltaTime);
                handledCamera.Rotate(cameraTagetAngle / waitTime * Time.deltaTime, 0, 0);
                eulerAngleX = Mathf.MoveTowards(eulerAngleX, targetAngle, (targetAngle - GameManager.instance.MinAngle) / waitTime * Time.deltaTime);
                yield return null;
            }
        else
            while (Mathf.Abs(Camera.main.orthographicSize - GameManager.instance.catchOrthoSize) > Mathf.Epsilon || eulerAngleX - targetAngle < 0)
            {
                handledCamera.RotateAround(axisCenter, axis, (targetAngle - GameManager.instance.MinAngle) / waitTime * Time.deltaTime);
                handledCamera.Rotate(cameraTagetAngle / waitTime * Time.deltaTime, 0, 0);
                eulerAngleX = Mathf.MoveTowards(eulerAngleX, targetAngle, (targetAngle - GameManager.instance.MinAngle) / waitTime * Time.deltaTime);
                yield return null;
            }

        // After the loop, the camera tweens to a fixed pose over 0.5 seconds. The coroutine ends
        // without waiting for that tween to finish.
        handledCamera.DOMove(new Vector3(0, 3.64f, 2.1f), 0.5f);
        handledCamera.DORotateQuaternion(Quaternion.Euler(51, -180, 0), 0.5f);
    }

    public IEnumerator ChangeViewFieldE()
    {
        // The OnComplete callback sets this flag, and the loop below holds the coroutine open
        // until then.
        bool isFinished = false;
        float waitTime = 1.5f;
        if (!Camera.main.orthographic)
            Camera.main.DOFieldOfView(GameManager.instance.CatchFieldView, waitTime).SetEase(Ease.OutQuad).OnComplete(() => { isFinished = true; });
        else
            Camera.main.DOOrthoSize(GameManager.instance.catchOrthoSize, waitTime).SetEase(Ease.OutQuad).OnComplete(() => { isFinished = true; });

        while (!isFinished)
        {
            yield return null;
        }
    }

    public void Initialize()
    {
        zhuQingTingGo = new GameObject();
        zhuQingTingGo.name = "StartEnd";
        zhuQingTingGo.AddComponent<Rigidbody>().isKinematic = true;
        // The world position is set before parenting. SetParent keeps the world position by
        // default, so the anchor stays where it was placed.
        zhuQingTingGo.transform.position = MachineD.startEndPos + this.transform.position;
        zhuQingTingGo.transform.SetParent(this.transform);

        pickAndDropMachine = this.gameObject.AddComponent<PickAndDropMachine>();
        pickAndDropMachine.Init(this.transform.GetChild(0), true);
    }

    /// <summary>
    /// 娃娃生成
    /// </summary>
    public IEnumerator SpawnDollsE(List<DollData> dollDatas)
    {
        // The visible-doll roof controller is chosen for the rest of the session. Spawning never
        // switches back to the catcher-based one.
        SwitchToVisibleDollBasedRoofController();
        IsSpawning = true;

        for (int i = 0; i < dollDatas.Count; i++)
        {
            // The prefab is found by its asset name. If no preloaded prefab has that name, Find
            // returns null and Instantiate throws.
            var doll = Instantiate(PersistentMode.instance.PreloadDollsPrefab.Find(x => x.name == dollDatas[i].assetName), spawnTrans.position, Quaternion.identity);
            doll.AddComponent<DollManager>().ballPrefab = bubblePrefab;

            doll.GetComponent<DollManager>().InitPlayerDollWithoutIdentity(dollDatas[i]);
            doll.GetComponent<DollManager>().AddToGameManager();

            SkinnedMeshRenderer[] skinRenders = DollUtility.FindSkinnedMeshRenderers(doll);
            // The renderer with the widest x extent is chosen, and the first one wins ties. For
            // example, extents of 0.1, 0.3 and 0.3 pick index 1. An empty array makes
            // skinRenders[0] throw.
            int maxIndex = 0;
            for (int j = 0; j < skinRenders.Length; j++)
            {
                if (skinRenders[j].bounds.extents.x > skinRenders[maxIndex].bounds.extents.x)
                {
                    maxIndex = j;
                }
            }
            doll.GetComponent<DollManager>().skinRenderer = skinRenders[maxIndex];
            doll.transform.SetParent(this.transform);
            doll.GetComponent<DollManager>().CreateBall();
            // The doll's parent is this machine, so this sets the machine's own parent object to
            // layer 8 on every pass. It throws if the machine has no parent.
            doll.transform.parent.parent.gameObject.layer = 8;
            // A pause of 0.05 seconds between dolls means ten dolls take about half a second.
            yield return new WaitForSeconds(0.05f);
        }

        // This flag is cleared only when the loop finishes. A coroutine stopped mid-spawn leaves
        // IsSpawning true.
        IsSpawning = false;
    }

    public IEnumerator FirstTimeSpawnDollsE() {
        // Each call adds another WindBehaviour. GetComponent in EnableWind and DisableWindE finds
        // only the first one.
        shrinkObj.AddComponent<WindBehaviour>();
        yield return new WaitForSeconds(1f);
        // Reserved dolls are spawned if there are any. Otherwise a fresh set is requested.
        if (PersistentMode.instance.reservedDollsManager.HasDolls())
        {
            PersistentMode.instance.reservedDollsManager.SpawnDolls();
        }
        else
        {
            PersistentMode.instance.RefreshDolls();
        }
    }

    ///<summary>
    ///娃娃刷新，由UI的刷新按钮调用
    ///</summary>
    ///
    private CoroutineTask refreshTask;
    public void RefreshSpawnDolls()
    {
        // The loop walks from the end and destroys each managed doll's ball object before dropping
        // the doll from the list. Doll objects are not destroyed here, and an empty list skips the
        // loop.
        int count = managedDolls.Count,
             i = 0;
        while (count != 0)
        {
            i = count - 1;
            UnityEngine.Object.Destroy(managedDolls[i].SelfBall.gameObject);
            managedDolls.RemoveAt(i);
            count--;
        }
        // Any earlier task is stopped, so only the newest wind timer can run DisableWindE.
        if (refreshTask != null)
        {
            refreshTask.StopTask();
        }
        // EnableWind needs the WindBehaviour that FirstTimeSpawnDollsE adds.
        EnableWind();
        // DisableWindE is wrapped in a TimeBasedCoroutineTask with 6f. The running task is kept so
        // the next refresh can stop it.
        refreshTask =
          new TimeBasedCoroutineTask(
            CoroutineTask.GetInitialCoroutineTask(this, DisableWindE()),
            6f
          ).DoTask();
        PersistentMode.instance.RefreshDolls();
      }

    ///<summary>
    ///打开风，为娃娃出现做准备
    ///</summary>
    ///
    private void EnableWind()
    {
        // Throws if no WindBehaviour has been added yet.
        shrinkObj.GetComponent<WindBehaviour>().enabled = true;
    }
}
