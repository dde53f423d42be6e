/*
 * Runs a three-button mode switcher (normal, AR table, AR ground) as a stack that expands and
 * collapses. The first click on any button spreads the buttons into three vertical slots and turns
 * an arrow image. The next click collapses them, with the clicked button on top. If the mode
 * changed, the matching callback runs once the arrow finishes turning. RegisterSwitchBtnEvent must
 * be called first to bind the children and callbacks. All four tweens are shared and are killed
 * before each new animation.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class ChangeGameMode {

    /// <summary>
    /// The bool is true for the table mode and false for the ground mode.
    /// </summary>
    public delegate void ClickAR(bool isTable);
    public delegate void ClickNormal();

    private static ChangeGameMode instance;
    public static ChangeGameMode Instance {
        get {
            if (instance == null) {
                instance = new ChangeGameMode();
            }
            return instance;
        }
    }

    private GComponent gBtnCom;

    private GButton normalBtn;
    private GButton ARGround;
    private GButton ARTable;

    private GImage rotImage;

    private Tweener tweenerA;
    private Tweener tweenerB;
    private Tweener tweenerC;
    private Tweener tweenerD;

    /// <summary>
    /// These are the buttons' draw-order positions captured at registration; they are reapplied on
    /// every collapse.
    /// </summary>
    private int indexA;
    private int indexB;
    private int indexC;

    /// <summary>
    /// The slot y values are 86 apart. speed is in units per second, and the arrow turns 90 degrees
    /// over moveTime.
    /// </summary>
    private float indexAY = 25;
    private float indexBY = 111;
    private float indexCY = 197;
    private float speed = 466.6f;
    private float rotateY = 90;
    private float moveTime = 0.375f;

    /// <summary>
    /// isClick is true while the stack is expanded.
    /// </summary>
    private bool isClick;
    private HomeModeState curState;

    //回调
    private ClickNormal clickNormal;
    private ClickAR clickAR;

    //注册按钮回调事件
    public void RegisterSwitchBtnEvent(GComponent com, ClickNormal clickNormal, ClickAR clickAR) {

        com.visible = true;

        // Registration always assumes the normal mode is active.
        curState = HomeModeState.Normal;

        gBtnCom = com;
        this.clickNormal = clickNormal;
        this.clickAR = clickAR;

        rotImage = gBtnCom.GetChild("n23").asImage;
        // -90 degrees is the collapsed arrow pose; Open turns it to 0.
        rotImage.rotation = -rotateY;

        normalBtn = gBtnCom.GetChild("n20").asButton;
        ARGround = gBtnCom.GetChild("n18").asButton;
        ARTable = gBtnCom.GetChild("n19").asButton;

        indexA = gBtnCom.GetChildIndex(normalBtn);
        indexB = gBtnCom.GetChildIndex(ARTable);
        indexC = gBtnCom.GetChildIndex(ARGround);

        normalBtn.onClick.Set(
            delegate ()
            {
                ClickModeButton(HomeModeState.Normal);
            });

        ARTable.onClick.Set(
            delegate ()
            {
                ClickModeButton(HomeModeState.ARTabel);
            });

        ARGround.onClick.Set(
            delegate ()
            {
                ClickModeButton(HomeModeState.ARGround);
            });

    }

    /// <summary>
    /// The same button opens or selects depending on isClick. The clicked button is passed first,
    /// so it takes the top slot.
    /// </summary>
    private void ClickModeButton(HomeModeState state) {

        switch (state) {
            case HomeModeState.Normal:
                if (!isClick) {
                    Open(normalBtn, ARTable, ARGround);
                } else {
                    Close(normalBtn, ARTable, ARGround,state);
                }
                break;
            case HomeModeState.ARTabel:
                if (!isClick) {
                    Open(ARTable, ARGround, normalBtn);
                } else {
                    Close(ARTable, ARGround, normalBtn, state);
                }
                break;
            case HomeModeState.ARGround:
                if (!isClick) {
                    Open(ARGround, ARTable, normalBtn);
                } else {
                    Close(ARGround, ARTable, normalBtn, state);
                }
                break;
        }


    }

    private void Open(GButton A, GButton B, GButton C) {
        isClick = true;

        KillAllTweener();

        // Each duration is distance over speed, so all three buttons move at one speed: A takes 0,
        // B about 86/466.6 = 0.184s, and C about 172/466.6 = 0.369s.
        float timeA = (indexAY - indexAY) / speed;
        float timeB = (indexBY - indexAY) / speed;
        float timeC = (indexCY - indexAY) / speed;

        tweenerA = A.TweenMoveY(indexAY, timeA);
        tweenerB = B.TweenMoveY(indexBY, timeB);
        tweenerC = C.TweenMoveY(indexCY, timeC);

        tweenerD = rotImage.TweenRotate(0.0f, moveTime);
    }

    private void Close(GButton A, GButton B, GButton C, HomeModeState state) {
        isClick = false;

        KillAllTweener();

        // The original stacking order is restored before the buttons slide back.
        SetButtonIndex(A, B, C);

        // Durations come from each button's current y, so an interrupted expand collapses faster.
        // Example: y 111 gives 0.184s.
        float timeA = (A.y - indexAY) / speed;
        float timeB = (B.y - indexAY) / speed;
        float timeC = (C.y - indexAY) / speed;
        // The arrow turns at 240 degrees per second. From 0 this takes 90/240 = 0.375s; from -45
        // it takes 0.1875s.
        float rotSpeed = rotateY / moveTime;
        float timeD = (rotImage.rotation + rotateY) / rotSpeed;

        tweenerA = A.TweenMoveY(indexAY, timeA);
        tweenerB = B.TweenMoveY(indexAY, timeB);
        tweenerC = C.TweenMoveY(indexAY, timeC);

        tweenerD = rotImage.TweenRotate(-rotateY, timeD);

        // Picking the current mode only collapses the stack, with no callback.
        if (curState == state)
            return;

        curState = state;
        // The mode callback waits until the arrow has fully turned back.
        tweenerD.OnComplete(
            delegate ()
            {
                ChangeModeEffect();
            });
    }

    //模式切换表现
    private void ChangeModeEffect() {
        switch (curState) {
            case HomeModeState.Normal:
                HomeNormalMode();
                break;
            case HomeModeState.ARTabel:
                HomeARMode(true);
                break;
            case HomeModeState.ARGround:
                HomeARMode(false);
                break;
        }
    }

    /// <summary>
    /// 切换大厅AR模式回调
    /// </summary>
    /// <param name="isTable">True:桌面  False:地面</param>
    public void HomeARMode(bool isTable) {
        clickAR(isTable);

    }


    /// <summary>
    /// 切换普通模式回调
    /// </summary>
    public void HomeNormalMode() {
        clickNormal();
    }

    /// <summary>
    /// Tweens left running from an earlier click would fight the new ones over the same properties,
    /// so all are stopped first.
    /// </summary>
    private void KillAllTweener() {
        if (tweenerA != null)
            tweenerA.Kill();
        if (tweenerB != null)
            tweenerB.Kill();
        if (tweenerC != null)
            tweenerC.Kill();
        if (tweenerD != null)
            tweenerD.Kill();
    }

    private void SetButtonIndex(GButton A, GButton B, GButton C) {
        gBtnCom.SetChildIndex(A, indexA);
        gBtnCom.SetChildIndex(B, indexB);
        gBtnCom.SetChildIndex(C, indexC);
    }

    private void ShowDeviceNoSupportInfo() {
        Debug.Log("您当前的设备不支持切换为AR模式");
    }
}
