/*
 * Holds touch state shared with the current game state. Each frame, once the game has started in
 * the catch scene and the active machine has a catcher, Update refreshes the handled camera from
 * the game state. It then passes itself to that state's gesture handler, which reads and writes
 * these fields. ShowSelected marks the selected bubble and hands it to the active machine's
 * catcher; CancelSelected unmarks it and clears the reference.
 */
using UnityEngine;

/// <summary>
/// 触摸操作的状态：选中的娃娃、机器与被操作的相机。具体手势由当前游戏状态处理
/// </summary>
public class DollAndMachineHandler : MonoBehaviour
{
    public Transform CurrentMachine { get; set; }
    public Transform handledCameraTrans;
    public Transform prevObj;
    public Transform selectedBallAppearanceTrans;
    public Vector3 preMousePos;
    public bool isMachineSelected;
    public bool isHandleMachine;
    public float dollRotateFactor = 1f;

    void Update()
    {
        // 游戏开始后（当前模式的机器已有爪子与娃娃）且在抓娃娃场景时才处理手势；刚切到AR时机器还没摆出，家园里的娃娃不是泡泡
        MachineManager machine = MachineManager.ActiveInstance;
        if (!GameManager.instance.IsGameStart || GameManager.instance.CurrentGameScene != GameScene.CatchScene || machine == null || machine.SelfCatcher == null)
        {
            return;
        }
        handledCameraTrans = GameManager.instance.CurrentGameState.GetHandledCameraTrans();
        GameManager.instance.CurrentGameState.HandleGuesture(this);
    }

    public void ShowSelected()
    {
        // Needs selectedBallAppearanceTrans set and carrying a BallAppearance; otherwise ball is
        // null and the next line throws.
        BallAppearance ball = selectedBallAppearanceTrans.GetComponent<BallAppearance>();
        ball.ShowSelect();
        MachineManager.ActiveInstance.SelfCatcher.currentSelectedBall = ball;
    }

    public void CancelSelected()
    {
        // 被抓走的泡泡已没有 BallAppearance
        if (selectedBallAppearanceTrans && selectedBallAppearanceTrans.GetComponent<BallAppearance>())
        {
            selectedBallAppearanceTrans.GetComponent<BallAppearance>().HideSelect();
        }
        selectedBallAppearanceTrans = null;
    }

    public GameObject GetSelectedObj()
    {
        return selectedBallAppearanceTrans ? selectedBallAppearanceTrans.gameObject : null;
    }
}
