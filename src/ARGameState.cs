/*
 * Runs the AR mode on an ARKit session. It turns on the AR camera rig, lets a tap on a detected
 * plane place or move the claw machine, plays the drop sequence and then starts play. One-finger
 * gestures select the machine and orbit the camera. Camera moves and zoom act on the main camera's
 * parent, so the whole rig is moved. After each placement the session is re-run without its
 * anchors and plane anchors are removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.iOS;

/// <summary>
/// Ar状态游戏模式
/// </summary>
public class ARGameState : AbstractGameState
{
    public ARGameState()
    {
    }

    public override void SwitchCamera(GameManager gameManager)
    {
        // Only the AR rig stays active. If no audio listener exists under the rig, one is added to
        // its first child, so audio still has a listener once the non-AR camera is off.
        gameManager.NonARCam.gameObject.SetActive(false);
        gameManager.ARCameraParent.gameObject.SetActive(true);
        if (gameManager.ARCameraParent.GetComponentInChildren<AkAudioListener>() == null)
        {
            gameManager.ARCameraParent.GetChild(0).gameObject.AddComponent<AkAudioListener>();
        }
        gameManager.ARCamMana.gameObject.SetActive(true);
        gameManager.ARGenPlan.gameObject.SetActive(true);
        if (ScanPlaneManager.instance != null)
        {
            gameManager.ARGenPlan.RemovePlaneAnchors();
        }
    }

    public override void ArrangeDollAndMachine(MachineMaker machineMaker)
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // The touch is turned into viewport coordinates in the 0 to 1 range, the form the
                // AR point carries into the hit test.
                var screenPosition = Camera.main.ScreenToViewportPoint(touch.position);
                ARPoint point = new ARPoint()
                {
                    x = screenPosition.x,
                    y = screenPosition.y
                };

                // Only planes already detected, inside their measured extent, count as hits; the
                // first result is used.
                List<ARHitTestResult> hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest(point,
                    ARHitTestResultType.ARHitTestResultTypeExistingPlaneUsingExtent);

                if (hitResults.Count > 0)
                {
                    // A machine is spawned only when this mode has none yet; a re-placement moves the
                    // existing one.
                    bool hasARMachine = GameManager.instance.arMachine != null;
                    GameObject machine = hasARMachine ? GameManager.instance.arMachine.gameObject : machineMaker.SpawnMachine();
                    var sessionConfig = machineMaker.CancelPlaneconfig;
                    Vector3 hitPosition = UnityARMatrixOps.GetPosition(hitResults[0].worldTransform);
                    //如果用户没有布置机器则布置机器，否则恢复检测平面
                    if (!hasARMachine)
                    {
                        machine.transform.position = hitPosition;
                        // A new machine is turned 180 degrees about the vertical axis and gets a
                        // shadow object and a light at the hit point.
                        machine.transform.rotation = Quaternion.Euler(0, 180, 0);
                        machine.SetActive(true);
                        machine.GetComponent<Animator>().enabled = true;
                        GameObject Wyingzi = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Role/NpcModel/WWJ_yingzi")) as GameObject;
                        // Scale is set before parenting, and SetParent keeps the world transform
                        // by default, so 1.5 is the shadow's world size; the zero local position
                        // then centers it on the machine.
                        Wyingzi.transform.localScale = Vector3.one * 1.5f;
                        Wyingzi.transform.SetParent(machine.transform);
                        Wyingzi.transform.localPosition = Vector3.zero;
                        GameObject lightGm = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Role/NpcModel/Lights")) as GameObject;
                        lightGm.transform.position = hitPosition;
                        // Running the cancel configuration without anchors ends scanning once the
                        // machine is down, and the tips give way to the skip button.
                        UnityARSessionNativeInterface.GetARSessionNativeInterface().RunWithConfigAndOptions(sessionConfig, UnityARSessionRunOption.ARSessionRunOptionRemoveExistingAnchors);
                        MainUI.Instance.HideTips();
                        MainUI.Instance.ShowSkipButton();
                        machineMaker.SetMachineArranged();
                    }
                    else
                    {
                        UnityARSessionNativeInterface.GetARSessionNativeInterface().RunWithConfigAndOptions(sessionConfig, UnityARSessionRunOption.ARSessionRunOptionRemoveExistingAnchors);
                        GameManager.instance.ActiveMachine.PutDownMachine(hitPosition);
                    }

                    // The rig is scaled about the machine, and further placement taps are turned
                    // off.
                    SetCameraScale(machine.transform.position, machineMaker.scale);
                    machineMaker.DisableArrangeMahchine();
                    GameManager.instance.ARGenPlan.RemovePlaneAnchors();
                }
            }
        }
    }

    public override CoroutineTask PlayOnMachineDrop(MachineManager machineManager)
    {
        // The effect coroutine is the first task and owns the group counter. The doll, catcher and
        // wind tasks are built with its InitialTask, so the end callback is tied to the same
        // counter.
        CoroutineTask task = CoroutineTask.GetInitialCoroutineTask(machineManager, machineManager.ShowEffect()).DoTask();

        //摆放娃娃，先挪到机器外面再放进去，先等一会再挪
        CoroutineTask spawnDollsTask = new TimeBasedCoroutineTask(new CoroutineTask(machineManager, machineManager.FirstTimeSpawnDollsE(), task.InitialTask), 2.7f);
        // Catcher display is chained after doll spawning; 2.7 and 1 are the time arguments of the
        // wrapping tasks, and the wind task gets 9.
        spawnDollsTask.SetNextTask(new TimeBasedCoroutineTask(new CoroutineTask(machineManager, machineManager.ShowCatcherE(), task.InitialTask), 1f));
        spawnDollsTask.DoTask();

        CoroutineTask disableWindTask = new TimeBasedCoroutineTask(new CoroutineTask(machineManager, machineManager.DisableWindE(), task.InitialTask), 9f).DoTask();

        task.AddOnAllTaskEnd(() =>
        {
            // Once the group ends, the machine's animator is stopped before play begins.
            machineManager.GetComponent<Animator>().enabled = false;
            this.StartGame();
        });
        return task;
    }

    /// <summary>
    /// 以原点为基础缩放摄像机
    /// </summary>
    /// <param name="originPosition"></param>
    /// <param name="scale"></param>
    public override void SetCameraScale(Vector3 originPosition, float scale)
    {
        var currPostion = GetHandledCameraTrans().position;
        // This equals origin + (current - origin) * scale, so the rig is scaled about the origin:
        // a rig at (0,0,10) with origin (0,0,0) and scale 2 moves to (0,0,20) with local scale 2.
        Vector3 _targetPosition = currPostion + (currPostion - originPosition) * (scale - 1);
        GetHandledCameraTrans().position = _targetPosition;
        GetHandledCameraTrans().localScale = Vector3.one * scale;
    }

    public override Transform GetHandledCameraTrans()
    {
        // Gestures and zoom act on the main camera's parent rather than on the camera.
        return Camera.main.transform.parent;
    }

    protected override void HandleMachineGuesture(DollAndMachineHandler dollAndMachineHandler)
    {
        //处理旋转机器的手势
        if (Input.touchCount == 1) {
            Touch touch = Input.GetTouch(0);
            // Selection is decided only when a touch begins and lasts for the rest of that touch.
            // A doll that is already selected blocks machine selection.
            if (touch.phase == TouchPhase.Began)
            {
                LayerMask layer = 1 << LayerInfo.MACHINE_LAYER;
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit, 1000, layer) &&
                !dollAndMachineHandler.selectedBallAppearanceTrans)
                {
                    dollAndMachineHandler.isMachineSelected = true;
                }
                else
                {
                    dollAndMachineHandler.isMachineSelected = false;
                }
            }
        }
        // Orbiting is checked every frame and does its own touch tests.
        MoveCameraLeftAndRight(dollAndMachineHandler);
    }

    public override void ShowFavouritePanel()
    {
        GameManager.instance.ARCamMana.RunNoDetectConfig();//方块已经布置不需要扫描找位置
        base.ShowFavouritePanel();
    }
}
