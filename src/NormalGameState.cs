/*
 * Overrides the AbstractGameState hooks for normal mode. It picks the normal camera for the active
 * scene and places the machine at the origin once. It then chains the machine's drop sequence as
 * coroutine tasks, and the sequence ends by starting the game. Touch input moves the camera rather
 * than a selected machine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 普通（非AR）游戏模式：机器放在原点，普通相机对着它
/// </summary>
public class NormalGameState : AbstractGameState
{
    public override void SwitchCamera(GameManager gameManager)
    {
        CameraController.Instance.SwitchCamera(GameMode.Normal, SceneManager.GetActiveScene().name);
    }

    public override void ArrangeDollAndMachine(MachineMaker machineMaker)
    {
        // 普通模式不需要点选平面，第一次直接出生机器；从AR切回时机器已在
        if (!machineMaker.HasArrangeMachine)
        {
            GameObject machine = machineMaker.SpawnMachine();
            machine.transform.position = Vector3.zero;
            machine.transform.rotation = Quaternion.Euler(0, 180, 0);
            machine.SetActive(true);
            // The Animator switched on here is on the spawned machine object; PlayOnMachineDrop
            // switches off the one on MachineManager's object.
            machine.GetComponent<Animator>().enabled = true;
            MainUI.Instance.ShowSkipButton();
            machineMaker.SetMachineArranged();
        }
        // This runs on every call, whether or not a machine was just spawned.
        machineMaker.DisableArrangeMahchine();
    }

    public override CoroutineTask PlayOnMachineDrop(MachineManager machineManager)
    {
        // Every later task is built with task.InitialTask, and the end callback below is attached
        // to this first task.
        CoroutineTask task = CoroutineTask.GetInitialCoroutineTask(machineManager, machineManager.ShowEffect()).DoTask();

        // 镜头转到抓取视角与拉近同时进行，RotateCameraE 要等视野变化结束
        new TimeBasedCoroutineTask(new CoroutineTask(machineManager, machineManager.ChangeViewFieldE(), task.InitialTask), 1f).DoTask();
        new TimeBasedCoroutineTask(new CoroutineTask(machineManager, machineManager.RotateCameraE(), task.InitialTask), 1f).DoTask();

        CoroutineTask spawnTask = new TimeBasedCoroutineTask(new CoroutineTask(machineManager, machineManager.FirstTimeSpawnDollsE(), task.InitialTask), 2.7f);
        // ShowCatcherE is not started directly: it is set as spawnTask's next task.
        spawnTask.SetNextTask(new TimeBasedCoroutineTask(new CoroutineTask(machineManager, machineManager.ShowCatcherE(), task.InitialTask), 1f));
        spawnTask.DoTask();

        new TimeBasedCoroutineTask(new CoroutineTask(machineManager, machineManager.DisableWindE(), task.InitialTask), 9f).DoTask();

        task.AddOnAllTaskEnd(() =>
        {
            // Turns off the Animator on MachineManager's object before StartGame.
            machineManager.GetComponent<Animator>().enabled = false;
            this.StartGame();
        });
        return task;
    }

    protected override void HandleMachineGuesture(DollAndMachineHandler dollAndMachineHandler)
    {
        // 每次按下重新判断是否按在机器上
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            dollAndMachineHandler.isMachineSelected = false;
        }
        // Both the vertical and the horizontal camera moves are tried on every call.
        MoveCameraUpDown(dollAndMachineHandler);
        MoveCameraLeftAndRight(dollAndMachineHandler);
    }

    protected override void ControlBackgroundAndLightWhenMoveCamera()
    {
        // 背景和灯光不随相机转动
        GameManager.instance.backgroundTrans.parent = null;
        GameManager.instance.lightTrans.parent = null;
    }
}
