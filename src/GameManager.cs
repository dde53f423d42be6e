/*
 * Runs one catching-game scene and keeps a static instance that the other scripts use to reach it.
 * Mode, table placement and machine data are read from PersistentMode, and the current mode picks
 * which machine and which game state answer. Start runs Init, which wires the UI and adds the
 * gesture handler and MachineMaker, then waits for the scene transition to finish before it shows
 * the first panel. LateUpdate keeps the normal-mode background on the camera. SwitchGameMode moves
 * between normal and AR play by hiding or destroying machines, swapping cameras and turning
 * machine placement back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the GameManager that awoke last is the one this field refers to.
    /// </summary>
    public static GameManager instance;

    //UI与控制
    #region 成员变量
    public Transform backgroundTrans;
    public Transform lightTrans;
    public LayerMask cameraLayer;
    #endregion

    //游戏开始时刻委托
    public Action onGameStart;
    #region 变量属性
    //成员变量
    float minAngle = 0f;
    public float maxOrthoSize = 2.5f;
    public float minOrthoSize = 1f;
    public float catchOrthoSize = 1.5f;
    public float maxFieldView = 60;
    float minFieldView = 5;
    float catchFieldView = 24;
    float maxAngle = 85;

    Vector3 farScale;
    Vector3 nearScale = new Vector3(60, 144, 60);

    //场景变量
    bool isGameStart = false;
    /// <summary>
    /// GetDollController reads this when a ball enters its trigger: true sends a catch request, and
    /// false puts the ball back at the spawn point.
    /// </summary>
    bool canGetDoll = false;
    public GameScene CurrentGameScene = GameScene.None;
    bool isLoadHomeScene = false;

    //AR&非AR组件
    public Transform ARCameraParent { get { return CameraController.Instance.GetCurrentCameraTrans(GameMode.AR); } }
    public Transform NonARCam { get { return CameraController.Instance.GetCurrentCameraTrans(GameMode.Normal); } }

    public CustomARCameraManager ARCamMana { get { return CameraController.Instance.arCameraManager; } }
    public CustomARGeneratePlane ARGenPlan { get { return CameraController.Instance.arGeneratePlane; } }

    //机器池

    public MachineManager normalMachine;
    public MachineManager arMachine;

    public float MinFieldView
    {
        get { return minFieldView; }
        private set { minFieldView = value; }
    }
    public float CatchFieldView
    {
        get { return catchFieldView; }
        private set { catchFieldView = value; }
    }

    public float MinAngle
    {
        get
        {
            return minAngle;
        }

    }

    public float MaxAngle
    {
        get
        {
            return maxAngle;
        }

    }

    public bool CanGetDoll
    {
        get
        {
            return canGetDoll;
        }

        set
        {
            canGetDoll = value;
        }
    }

    //成员变量——上游
    MachineMaker machineMaker;

    /// <summary>
    /// Any mode other than Normal returns the AR machine. Either field stays null until
    /// SpawnMachine stores a machine in it.
    /// </summary>
    public MachineManager ActiveMachine
    {
        get
        {
            if (GMode == GameMode.Normal)
            {
                return normalMachine;
            }
            else
            {
                return arMachine;
            }
        }
    }


    //机器状态机
    ARGameState arGameState = new ARGameState();
    NormalGameState normalGameState = new NormalGameState();
    //抽象机器状态（父类）
    public AbstractGameState CurrentGameState
    {
        // Both state objects are created once with the manager. Switching modes changes which one
        // is returned and creates no new object; any mode other than Normal gets the AR state.
        get {
            if (GMode == GameMode.Normal)
            {
                return normalGameState;
            }
            else
            {
                return arGameState;
            }
        }
    }
    #endregion

    #region 游戏信息属性
    public GameType GType
    {
        get
        {
            return PersistentMode.instance.gameType;
        }
    }

    public bool IsGameStart
    {
        get
        {
            return isGameStart;
        }

        // Every assignment of true fires onGameStart, even when the flag was already true.
        // Assigning false fires nothing.
        set
        {
            isGameStart = value;
            if (isGameStart == true && onGameStart != null)
            {
                onGameStart.Invoke();
            }
        }

    }

    public GameMode GMode
    {
        
        get
        {
            return PersistentMode.instance.gameMode;
        }
    }

    public MachineData CurrentMachineData
    {
        get
        {
            return PersistentMode.instance.CurrentMachineData;
        }
    }
    #endregion
    #region Unity常用方法
    private void Awake()
    {
        instance = this;
        float heightTem = 10f;
        // With a height of 10 the width is 12.732395, so farScale becomes (12.732395, 10,
        // 12.732395).
        float widthTem = 1.2732395f * heightTem;
        farScale = new Vector3(widthTem, heightTem, widthTem);
    }

    /// <summary>
    /// Init runs first, so the UI, the camera and machineMaker are ready before the rest of the
    /// coroutine. Init also resets Time.timeScale to 1, which the half-second WaitForSeconds below
    /// needs in order to advance. The coroutine yields every frame while a transition plays and
    /// only then fills the loading bar, shows the favourite panel and closes loading.
    /// </summary>
    IEnumerator Start()
    {
        Init();
        if (GMode == GameMode.Normal)
        {
            GameObject background = Instantiate(Resources.Load("Prefabs/Role/NpcModel/WWJ_beijing_001")) as GameObject;
            background.transform.SetParent(Camera.main.transform);
            backgroundTrans = background.transform;
        }
        if (!isLoadHomeScene)
        {
            SceneManager.LoadScene(5, LoadSceneMode.Additive);
            isLoadHomeScene = true;
        }
        TransitionAnimController.Instance.SetAsLastChild();
        while (TransitionAnimController.Instance.IsInTransition)
        {
            yield return null;
        }
        LoadingManager.Instance.SetAsLastChild();
        LoadingManager.Instance.SetFillAmount(1f);
        yield return new WaitForSeconds(0.5f);
        CurrentGameState.ShowFavouritePanel();
        LoadingManager.Instance.ClosePanel();
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the background picks up any camera movement made
    /// during Update in the same frame.
    /// </summary>
    private void LateUpdate()
    {
        if (GMode == GameMode.Normal)
        {
            // In orthographic mode the scale is farScale × size / maxOrthoSize; with the default
            // limit of 2.5, a size of 1.25 gives half of farScale.
            if (backgroundTrans != null)
            {
                backgroundTrans.position = Camera.main.transform.position;
                // In perspective mode t = (fov − 5) / (60 − 5) with the default limits, so a fov
                // of 32.5 gives t = 0.5, halfway between nearScale and farScale. Vector3.Lerp
                // clamps t, so a fov outside that range keeps the end scale.
                if (!Camera.main.orthographic)
                    backgroundTrans.localScale = Vector3.Lerp(nearScale, farScale, (Camera.main.fieldOfView - MinFieldView) / (maxFieldView - MinFieldView));
                else
                    backgroundTrans.localScale = farScale * Camera.main.orthographicSize / maxOrthoSize;
            }
        }
    }
    #endregion

    #region 游戏整体流程
    public float GetShrinkScale()
    {
        return machineMaker.scale;
    }

    /// <summary>
    /// Call this once per manager, before the other flow methods, because it creates machineMaker.
    /// Each call adds another handler component, another MachineMaker and another back-button
    /// subscription.
    /// </summary>
    public void Init()
    {
        Time.timeScale = 1;
        MainUI.Instance.IsSkiping = false;    //重置状态
        CurrentGameState.SwitchCamera(this);
        MainUI.Instance.Load();
        MainUI.Instance.OnBackBtnClick += this.HandleBackBtnClick;
        MainUI.Instance.HideAll();
        gameObject.AddComponent<DollAndMachineHandler>();
 
        machineMaker = gameObject.AddComponent<MachineMaker>();
        // Table placement uses a larger scale than floor placement, and SwitchGameMode applies the
        // same two values when it enters AR.
        if (PersistentMode.instance.IsOnTable)
        {
            machineMaker.scale = 6.5f;
        }
        else
        {
            machineMaker.scale = 1f;
        }
        cameraLayer = Camera.main.cullingMask;

        if (GMode == GameMode.Normal)
        {
            Camera.main.transform.position = CurrentMachineData.cameraPos;
            Camera.main.transform.rotation = Quaternion.Euler(CurrentMachineData.cameraRotationEuler);
        }

        MainUI.Instance.HideAll();
    }

    /// <summary>
    /// Puts the handled camera root at the origin with unit scale and zeroes its first child's
    /// local pose. The root needs at least one child, or GetChild(0) throws.
    /// </summary>
    public void ResetARCamera()
    {

        CurrentGameState.GetHandledCameraTrans().position = Vector3.zero;
        CurrentGameState.GetHandledCameraTrans().localScale = Vector3.one;
        CurrentGameState.GetHandledCameraTrans().GetChild(0).localPosition = Vector3.zero;
        CurrentGameState.GetHandledCameraTrans().GetChild(0).localRotation = Quaternion.identity;
    }

    /// <summary>
    /// In AR this first resets the camera and the AR config and shows a tip. In every mode it then
    /// turns on placement, after which MachineMaker.Update calls the current state's
    /// ArrangeDollAndMachine every frame.
    /// </summary>
    public void EnableArrangeMachine()
    {
        if (GMode == GameMode.AR)
        {
            ResetARCamera();

            ARCamMana.RunNormalConfig();

            MainUI.Instance.ShowTip();
        }
        MainUI.Instance.ShowBackButton();
        machineMaker.EnableArrangeMachine();
    }
    #endregion

    #region 机器切换

    /// <summary>
    /// IsOnTable is written before the early return, so a call for the same mode still updates
    /// table placement.
    /// </summary>
    public void SwitchGameMode(GameMode toMode,bool isOnTable)
    {
        //切换游戏状态
        PersistentMode.instance.IsOnTable = isOnTable;
        if (GMode == toMode)
        {
            return;
        }
        else if (GMode == GameMode.Normal)
        {
            if (normalMachine != null)
                normalMachine.gameObject.SetActive(false);
            

            PersistentMode.instance.gameMode = toMode;

        }
        else
        {
            // When leaving AR, the AR machine is destroyed rather than hidden, while the normal
            // machine is reactivated and play resumes.
            if (arMachine != null)
                Destroy(arMachine.gameObject);


            if (normalMachine != null)
            {
                normalMachine.gameObject.SetActive(true);
                normalMachine.SelfCatcher.rope.Regenerate(false);

                // The mode is stored before EnableArrangeMachine because that method branches on
                // GMode, so its AR-only camera reset is skipped here.
                PersistentMode.instance.gameMode = toMode;

                EnableArrangeMachine();
                MainUI.Instance.ShowControlledButtons();
                // 手势围绕普通机器转动；AR机器收起时暂停的游戏恢复
                GetComponent<DollAndMachineHandler>().CurrentMachine = normalMachine.transform;
                IsGameStart = true;
            }

        }




        //更换相机
        CameraController.Instance.SwitchCamera(toMode, SceneManager.GetActiveScene().name);
        // 切到AR后按桌面/地面设置缩放，扫描平面摆放AR机器（AR相机已是主相机）
        if (toMode == GameMode.AR)
        {
            machineMaker.scale = isOnTable ? 6.5f : 1f;
            EnableArrangeMachine();
        }
    }
    #endregion


    #region 场景信息逻辑
    /// <summary>
    /// Undoes Init's UI load and back-button subscription; without the unsubscribe, the UI's event
    /// would still hold this manager's handler.
    /// </summary>
    void OnDisable()
    {
        MainUI.Instance.Unload();
        MainUI.Instance.OnBackBtnClick -= this.HandleBackBtnClick;
        CurrentGameScene = GameScene.None;
    }

    private void HandleBackBtnClick()
    {
        SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN3);
        HatchHouseUIManager.Instance.IsLoadHomeScene = false;
        // Loading scene 0 in single mode unloads this scene, which triggers OnDisable above.
        SceneManager.LoadScene(0);
    }
    #endregion

    #region 抓取场景音乐
    public void PlayCatchSceneMusic()
    {
        SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHU_QING_TING);
        SoundManager.Instance.PlaySfxEvent(SoundInfo.PEI_YUE2_BOFANG);
    }
    public void StopCatchSceneMusic()
    {
        if (SoundManager.Instance == null) return;
        SoundManager.Instance.PlaySfxEvent(SoundInfo.PEI_YUE2_STOP);
        SoundManager.Instance.PlaySfxEvent(SoundInfo.ZHUAWAWA_STOP);
    }
    #endregion
}
