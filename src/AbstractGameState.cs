/*
 * Base for the game modes. It holds the shared gesture handling: turning a selected doll with
 * drags, and orbiting or tilting the camera rig around the machine. It also holds the
 * start-of-play flow and the favourites panel choice. Subclasses supply camera switching, machine
 * placement, the drop sequence and machine gestures. HandleGuesture runs the doll step before the
 * machine step. Gesture state lives in the DollAndMachineHandler fields (selected doll, pressed
 * object, last pointer position, machine selection), and the steps read what earlier steps wrote.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class AbstractGameState
{
    //开始动画结束的动作
    public abstract void SwitchCamera(GameManager gameManager);
    public abstract void ArrangeDollAndMachine(MachineMaker machineMaker);
    public abstract CoroutineTask PlayOnMachineDrop(MachineManager machineManager);
    /// <summary>
    /// Raised only inside StartGame's skip path, after the controlled buttons report back.
    /// </summary>
    public event Action OnMachineStartAnimEnd;
    protected abstract void HandleMachineGuesture(DollAndMachineHandler dollAndMachineHandler);
    /// <summary>
    /// By default gestures move the main camera itself; a mode may return another transform, such
    /// as a parent rig.
    /// </summary>
    public virtual Transform GetHandledCameraTrans()
    {
        return Camera.main.transform;
    }
      
    /// <summary>
    /// 具体游戏状态树，处理操作
    /// </summary>
    public void HandleGuesture(DollAndMachineHandler dollAndMachineHandler)
    {
        //抓取途中无法旋转娃娃和机器
        if (MachineManager.ActiveInstance.SelfCatcher.IsTouchingMoveButton) {
            return;
        }
        // The doll step runs first, so a doll selected this frame already blocks machine selection
        // in the machine step.
        HandleDollGuesture(dollAndMachineHandler);
        HandleMachineGuesture(dollAndMachineHandler);
    }
    public virtual IEnumerator ChangeToCloseup()
    {
        yield break;
    }

    public virtual IEnumerator ChangeFromCloseup()
    {
        yield break;
    }
    /// <summary>
    /// 旋转娃娃则无法移动摄像机
    /// </summary>
    /// <param name="dollAndMachineHandler"></param>
    protected void HandleDollGuesture(DollAndMachineHandler dollAndMachineHandler)
    {
        // isHandleMachine is cleared once no finger is down; MoveCameraLeftAndRight sets it again
        // during a drag on the machine.
        if (Input.touchCount == 0) {

            dollAndMachineHandler.isHandleMachine = false;
        }
        // Mouse-button queries are used here; by default Unity also drives them from the first
        // touch. A press records the object under the pointer and the pointer position. Pressing a
        // different doll or empty space drops the current selection.
        if (Input.GetMouseButtonDown(0)) {
            LayerMask layer = 1 << 8;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 1000, layer)) {
                dollAndMachineHandler.prevObj = hit.collider.transform;
                dollAndMachineHandler.preMousePos = Input.mousePosition;
                if ((dollAndMachineHandler.selectedBallAppearanceTrans != null) &&
                    dollAndMachineHandler.selectedBallAppearanceTrans != dollAndMachineHandler.prevObj) {
                    dollAndMachineHandler.CancelSelected();
                }
            } else {
                if (dollAndMachineHandler.selectedBallAppearanceTrans != null) {
                    dollAndMachineHandler.CancelSelected();
                }
            }
        }
        // A release counts as a tap only when the ray hits the same object that was pressed, so a
        // drag onto another doll selects nothing.
        if (Input.GetMouseButtonUp(0)) {
            LayerMask layer = 1 << 8;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 1000, layer) &&
                dollAndMachineHandler.prevObj == hit.collider.transform) {
                dollAndMachineHandler.selectedBallAppearanceTrans = hit.collider.transform;
                var tappedBall = hit.collider.GetComponent<BallAppearance>();

                if (!tappedBall.IsHighlighted)
                {
                    dollAndMachineHandler.ShowSelected();
                    // Another ball's highlight is cleared only while the catcher has no movement
                    // input, so a highlight in use during a move is kept.
                    if (MachineManager.ActiveInstance.SelfCatcher.CurrentInput == Vector2.zero && tappedBall != MachineManager.ActiveInstance.SelfCatcher.highlightedBall && MachineManager.ActiveInstance.SelfCatcher.highlightedBall!=null)
                    {
                        MachineManager.ActiveInstance.SelfCatcher.highlightedBall.CancelHighlight();
                        MachineManager.ActiveInstance.SelfCatcher.highlightedBall = null;
                    }
                }
            }


          
        }
        // While the button is held on a selected doll, the doll turns only if both the previous
        // and the current pointer rays hit that same doll.
        if (Input.GetMouseButton(0) && dollAndMachineHandler.selectedBallAppearanceTrans) {
            LayerMask layer = 1 << 8;

            Ray lastRay = Camera.main.ScreenPointToRay(dollAndMachineHandler.preMousePos);
            RaycastHit lastHit = new RaycastHit();

            Ray currRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit currHit = new RaycastHit();

            if (Physics.Raycast(lastRay, out lastHit, 100, layer) &&
                Physics.Raycast(currRay, out currHit, 100, layer) &&
                lastHit.collider.transform == dollAndMachineHandler.selectedBallAppearanceTrans &&
                currHit.collider.transform == dollAndMachineHandler.selectedBallAppearanceTrans

            ) {

                // The directions run from the doll's first child to the hit points. For last
                // (1,0,0) and current (0,0,1), the axis is (0,-1,0) and the angle is 90 degrees,
                // scaled by dollRotateFactor.
                Vector3 lastDir = (lastHit.point - dollAndMachineHandler.selectedBallAppearanceTrans.GetChild(0).position).normalized;
                Vector3 currDir = (currHit.point - dollAndMachineHandler.selectedBallAppearanceTrans.GetChild(0).position).normalized;
                Vector3 axis = Vector3.Cross(lastDir, currDir);
                // Dot can drift just outside [-1, 1] for nearly equal directions, so it is clamped
                // before Acos, which would give NaN.
                float angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(lastDir, currDir), -1f, 1f)) * Mathf.Rad2Deg;
                // Rotating about the child's own position turns the doll in place without moving
                // it.
                dollAndMachineHandler.selectedBallAppearanceTrans.GetChild(0).RotateAround(
                                                                                           dollAndMachineHandler.selectedBallAppearanceTrans.GetChild(0).position,
                                                                                           axis,
                                                                                           angle * dollAndMachineHandler.dollRotateFactor);
            }
            // The last position updates on every held frame, even when the rays miss, so each turn
            // uses only one frame's pointer motion.
            dollAndMachineHandler.preMousePos = Input.mousePosition;
        }
    }

    /// <summary>
    /// 旋转机器则无法旋转摄像机，移动则移动上下
    /// </summary>
    /// <param name="dollAndMachineHandler"></param>
    protected void MoveCameraUpDown(DollAndMachineHandler dollAndMachineHandler)
    {
        if (Input.touchCount == 1) {
            Touch touch = Input.GetTouch(0);
            // The machine is hit-tested on its own layer only.
            LayerMask layer = 1 << LayerInfo.MACHINE_LAYER;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            // The machine is marked selected only while no doll is selected.
            if (Physics.Raycast(ray, out hit, 1000, layer) && !dollAndMachineHandler.selectedBallAppearanceTrans) {
                dollAndMachineHandler.isMachineSelected = true;
                dollAndMachineHandler.preMousePos = Input.mousePosition;
            }

            // Tilting applies to drags that are mostly vertical and only while no doll is
            // selected.
            if (Mathf.Abs(touch.deltaPosition.y) > Mathf.Abs(touch.deltaPosition.x) && !dollAndMachineHandler.selectedBallAppearanceTrans) {
                // Background and light are unparented first, so they stay where they are in the
                // world while the rig turns.
                if (GameManager.instance.backgroundTrans.parent != null || GameManager.instance.lightTrans.parent != null) {
                    GameManager.instance.backgroundTrans.parent = null;
                    GameManager.instance.lightTrans.parent = null;
                }
                // The tilt axis is horizontal and at a right angle to the view direction.
                Vector3 rotationAxis = Vector3.Cross(Camera.main.transform.forward, Vector3.down);
                Vector3 axis = Vector3.Cross(Vector3.down, rotationAxis);
                Vector3 cameraPos = Vector3.up * Camera.main.transform.position.y;
                Vector3 startProjectPos = Vector3.ProjectOnPlane(cameraPos, rotationAxis);
                // The pivot lies on the world vertical line through the origin, below camera
                // height by horizontal distance times the tangent of the pitch. A camera at
                // (0,5,-10) pitched so the tangent is 0.5 gets the pivot (0,0,0).
                Vector3 axisCenter = startProjectPos - Vector3.up * Vector3.Distance(Camera.main.transform.position, startProjectPos) * Mathf.Tan(Camera.main.transform.rotation.eulerAngles.x * Mathf.Deg2Rad);

                // Euler x is reported in 0 to 360; values above 180 are shifted down, so 350
                // becomes -10 and the limit checks work on a signed pitch.
                float angle = dollAndMachineHandler.handledCameraTrans.eulerAngles.x > 180 ? dollAndMachineHandler.handledCameraTrans.eulerAngles.x - 360 : dollAndMachineHandler.handledCameraTrans.eulerAngles.x;
                // At a limit, only drags that move back inside the range go on.
                if ((angle <= GameManager.instance.MinAngle && touch.deltaPosition.y > 0) || (angle >= GameManager.instance.MaxAngle && touch.deltaPosition.y < 0)) {

                    return;
                }
                // Step size scales with finger speed and frame time: a 20 pixel vertical delta at
                // 0.02 s gives 2 degrees.
                float rotAngle = touch.deltaPosition.y * Time.deltaTime * 5f;
                // A step that would reach or cross either limit is dropped whole instead of being
                // clamped.
                if ((angle - rotAngle <= GameManager.instance.MinAngle) || ((angle - rotAngle) >= GameManager.instance.MaxAngle)) {
                    return;
                }
                dollAndMachineHandler.handledCameraTrans.RotateAround(axisCenter, rotationAxis, -rotAngle);
            }

        }

    }
    /// <summary>
    /// 旋转摄像机
    /// </summary>
    /// <param name="dollAndMachineHandler"></param>
    protected void MoveCameraLeftAndRight(DollAndMachineHandler dollAndMachineHandler)
    {
        if (Input.touchCount == 1) {
            // Orbiting needs a machine selected by an earlier touch start and no selected doll.
            if (dollAndMachineHandler.isMachineSelected && !dollAndMachineHandler.selectedBallAppearanceTrans) {
                Touch touch = Input.GetTouch(0);
                // A touch that has just begun or is not moving has no delta to turn into rotation.
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary) {
                    return;
                }
                LayerMask layer = 1 << LayerInfo.MACHINE_LAYER;
                // The previous touch point is rebuilt as position minus deltaPosition, and both it
                // and the current point must hit the machine.
                Ray ref_ray = Camera.main.ScreenPointToRay(touch.position - touch.deltaPosition);
                RaycastHit ref_Hit = new RaycastHit();
                Ray touch_ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit touch_Hit = new RaycastHit();
                if (Physics.Raycast(ref_ray, out ref_Hit, 1000, layer) &&
                    Physics.Raycast(touch_ray, out touch_Hit, 1000, layer)) {
                    dollAndMachineHandler.isHandleMachine = true;
                    if (Mathf.Abs(touch.deltaPosition.x) >= Mathf.Abs(touch.deltaPosition.y)) {
                        ControlBackgroundAndLightWhenMoveCamera();
                        // Both hit points are turned into horizontal directions from the machine
                        // center, so only turning about the vertical axis remains.
                        Vector3 ref_dir = Vector3.Normalize(Vector3.ProjectOnPlane((ref_Hit.point - dollAndMachineHandler.CurrentMachine.position).normalized, Vector3.up));
                        Vector3 touch_dir = Vector3.Normalize(Vector3.ProjectOnPlane((touch_Hit.point - dollAndMachineHandler.CurrentMachine.position).normalized, Vector3.up));
                        Vector3 axis = Vector3.Normalize(Vector3.Cross(ref_dir, touch_dir));

                        // Nearly equal directions can push the dot product just past 1, and Acos
                        // then gives NaN.
                        float angle = Mathf.Acos(Vector3.Dot(ref_dir, touch_dir)) * Mathf.Rad2Deg;

                        // NaN is the only value not equal to itself; such a frame is skipped.
                        if (angle != angle) return;
                        // The rig turns around the machine against the finger's sweep; with
                        // identical directions the axis is zero and this step does nothing useful.
                        dollAndMachineHandler.handledCameraTrans.RotateAround(dollAndMachineHandler.CurrentMachine.position, axis, -angle);
                    }
                }
            }
        }


    }
    /// <summary>
    /// Hook called before each horizontal orbit step; the default does nothing.
    /// </summary>
    protected virtual void ControlBackgroundAndLightWhenMoveCamera()
    {
    }
    public virtual void ShowFavouritePanel()
    {
        // When a like list has already been chosen, the panel is skipped and play moves straight
        // to the catch scene with machine placement turned on.
        if (PersistentMode.instance.HasSelectedLikeList)
        {
            GameManager.instance.CurrentGameScene = GameScene.CatchScene;
            MainUI.Instance.ShowBackButton();
            GameManager.instance.EnableArrangeMachine();
            return;
        }
        FavouritePanelUI.Instance.ShowPanel(PersistentMode.instance.HasRechosed,false);
    }
    protected void StartGame()
    {
        // When skipping, game start and normal time wait for the controlled buttons' callback.
        // Otherwise they start at once, and only entering the main panel waits for it.
        if (MainUI.Instance.IsSkiping) {

            MainUI.Instance.ShowControlledButtons(() => {
                if (OnMachineStartAnimEnd != null)

                    OnMachineStartAnimEnd();
                GameManager.instance.IsGameStart = true;
                // A time scale of 1 restores normal game time.
                Time.timeScale = 1;
                PersistentMode.instance.taskManager.EnterPanel(CurrentPanelState.Main);
            });

        } else

        {
            GameManager.instance.IsGameStart = true;
            Time.timeScale = 1;
            MainUI.Instance.ShowControlledButtons(delegate {
                PersistentMode.instance.taskManager.EnterPanel(CurrentPanelState.Main);
            });

            MainUI.Instance.HideSkipButton();
        }
    }

    protected IEnumerator StartGameE()
    {
        // Waits one frame at a time until skipping ends.
        while (MainUI.Instance.IsSkiping) {
            yield return null;
        }
    }

    //设置摄像机的远近缩放
    public virtual void SetCameraScale(Vector3 originPosition,float scale)
    {
    }
    //重置摄像机的远近缩放
    public virtual void SetBackCameraScale()
    {
    }
}
