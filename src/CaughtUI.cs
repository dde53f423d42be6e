/*
 * Shows a caught-item screen over the scene. init builds a root object kept across scene loads, on
 * layer 14, with an orthographic camera that draws only that layer on top of the scene, and a
 * FairyGUI panel placed in front of that camera. AddCommand sends a caught ball through
 * CaughtCommand, which calls load only in the catch scene and destroys the ball otherwise. load
 * pauses the machine, plays the appear clip and flies the 3D ball and a 2D ball image into view.
 * The confirm button shrinks both toward the hatchery button, and unload then resets. init must
 * run before AddCommand or load.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;

public class CaughtUI
{
    /// <summary>
    /// Instance only constructs the object; the fields it builds stay null until init is called.
    /// </summary>
    public static CaughtUI Instance { get { if (instance == null) instance = new CaughtUI(); return instance; } }
    private static CaughtUI instance = null;
    /*
     * 相关回调
     */
    public event Action OnConfirmBtnClick;

    /// <summary>
    /// The root, the panel, the moved doll and its trail all use this layer, and the camera's
    /// culling mask admits only it, so the camera renders nothing else.
    /// </summary>
    public const int mixLayer = 14;
    /// <summary>
    /// load sets this to true and unload sets it back to false; while it is true, AddCommand
    /// destroys any new ball instead of showing it.
    /// </summary>
    public bool isInCaughtUI = false;
    public GameObject caughtUIContent;

    private GameObject caughtUIObj;
    private Camera uiCam;
    private GComponent caughtUI;

    private GameObject ballObj;
    private Transform doll;
    private GObject ball;
    private GObject bg;
    private GObject lightBg;
    private Transition lightTrans;
    private GMovieClip idleAnim;
    private GMovieClip appearAnim;
    private GMovieClip light;

    private GButton confirmBtn;

    public void init()
    {
        caughtUIContent = new GameObject();
        caughtUIContent.name = "CaughtUIContent";
        GameObject.DontDestroyOnLoad(caughtUIContent);
        caughtUIContent.layer = mixLayer;
        var mainCam = GameObject.FindObjectOfType<StageCamera>();
        // The root sits at the stage camera's position, so the UI camera that is parented at its
        // origin starts from the same point.
        caughtUIContent.transform.position = mainCam.transform.position;

        var camObj = new GameObject("UICamera");
        camObj.transform.parent = caughtUIContent.transform;
        camObj.transform.localPosition = Vector3.zero;
        uiCam = camObj.AddComponent<Camera>();
        uiCam.orthographic = true;
        // With depth 2 and depth-only clearing, this camera draws after cameras of lower depth and
        // keeps their colour image underneath.
        uiCam.depth = 2;
        uiCam.cullingMask = 1 << mixLayer;
        uiCam.clearFlags = CameraClearFlags.Depth;

        InitUI();
    }

    private void InitUI()
    {
        caughtUIObj = new GameObject();
        caughtUIObj.layer = mixLayer;
        caughtUIObj.name = "CaughtUI";
        var uiPanel = caughtUIObj.AddComponent<UIPanel>();
        uiPanel.packageName = "娃娃机";
        uiPanel.componentName = "抓取后界面";
        uiPanel.container.renderMode = RenderMode.ScreenSpaceCamera;
        uiPanel.container.renderCamera = uiCam;
        uiPanel.CreateUI();
        caughtUI = uiPanel.ui;

        // The panel faces the same way as the camera, 50 units in front of it, and is sized to the
        // full GRoot area.
        var dist = 50f;
        caughtUIObj.transform.forward = uiCam.transform.forward;
        caughtUIObj.transform.position = uiCam.transform.position + uiCam.transform.forward * dist;
        caughtUI.size = new Vector2(GRoot.inst.width, GRoot.inst.height);

        idleAnim = uiPanel.ui.GetChild("idle").asMovieClip;
        appearAnim = uiPanel.ui.GetChild("appear").asMovieClip;

        // Once the appear clip finishes its single play, the view switches to the idle clip.
        appearAnim.onPlayEnd.Add(delegate ()
        {
            appearAnim.visible = false;
            idleAnim.visible = true;
        });

        caughtUIObj.transform.parent = caughtUIContent.transform;
        // The whole overlay stays hidden until load activates it.
        caughtUIContent.SetActive(false);

        confirmBtn = uiPanel.ui.GetChild("confirmBtn").asButton;
        confirmBtn.onClick.Set(OnConfirmBtnClickHandler);

        ball = uiPanel.ui.GetChild("ball");
        bg = caughtUI.GetChild("bg");
        lightBg = caughtUI.GetChild("lightBg");
        light = caughtUI.GetChild("light").asMovieClip;
        lightTrans = caughtUI.GetTransition("lightTrans");
    }

    /// <summary>
    /// 添加捕获界面命令
    /// </summary>
    /// <param name="ball"></param>
    public void AddCommand(GameObject ball)
    {
        if (instance.isInCaughtUI)
        {
            GameObject.Destroy(ball);
            return;
        }
        // The command is kept in a static slot; Play uses it and then clears it.
        CaughtCommand.waitingCommand = new CaughtCommand();
        CaughtCommand.waitingCommand.SetBall(ball);
        CaughtCommand.Play(null);
    }

    public void load(GameObject doll)
    {
        NetworkStatusManager.instance.OnNeedReloginOrReconnect += this.unload;
        // 当回到大厅重载mainScene时会调用ui.Destory()然后进入caughtScene的ui.Dispose()。。。
        if (caughtUI.isDisposed && caughtUIObj != null)
        {
            GameObject.Destroy(caughtUIObj);
            InitUI();
        }

        GameManager.instance.ActiveMachine.PauseAnimator();
        SoundManager.Instance.PlaySfxEvent(SoundInfo.HUO_DE);
        this.isInCaughtUI = true;
        caughtUIContent.SetActive(true);

        setBgActive(true);
        light.visible = false;
        lightBg.visible = false;
        confirmBtn.visible = false;
        idleAnim.visible = false;
        appearAnim.visible = true;
        // The clip plays from frame 0 to the last frame (-1) once, so its end event then triggers
        // the switch to idle.
        appearAnim.SetPlaySettings(0, -1, 1, 0);
        appearAnim.playing = true;

        dollMoveIn(doll);

        // The main UI stays untouchable until the confirm animation completes.
        MainUI.Instance.SetTouchable(false);
    }

    private void OnConfirmBtnClickHandler()
    {
        SoundManager.Instance.PlaySfxEvent(SoundInfo.UI_ANJIAN1);
        SoundManager.Instance.PlaySfxEvent(SoundInfo.WAWA_JINRU_FUHUACANG);
        var animTime = 1f;
        var hatchBtn = MainUI.Instance.hatcheryButton;
        // This is the hatchery button's centre in caughtUI coordinates, used as the target of the
        // 2D ball tween.
        var hatchBtnCenter = hatchBtn.TransformPoint(new Vector2(hatchBtn.width * 0.5f, hatchBtn.height * 0.5f), caughtUI);
        ball.TweenMove(hatchBtnCenter, animTime);
        // With 13, the 2D ball shrinks to 1/13 (about 0.077) of its size and the 3D ball to 1/13
        // of its current scale.
        var ballScaleTo = 13;
        var ballToScale = new Vector2(1f / ballScaleTo, 1f / ballScaleTo);
        ball.TweenScale(ballToScale, animTime).SetEase(Ease.InQuint);
        var globalPos = GRoot.inst.LocalToGlobal(hatchBtnCenter);
        // FairyGUI y grows downward while Unity screen y grows upward, so y is flipped before the
        // point is projected 10 units in front of the camera.
        globalPos.y = Screen.height - globalPos.y;
        var worldPos = uiCam.ScreenToWorldPoint(globalPos) + uiCam.transform.forward * 10;

        setBgActive(false);
        dollScaleAnim(ballObj.transform.localScale / ballScaleTo, animTime, 1f / ballScaleTo);
        // When the 3D ball arrives, control returns to the main UI, which plays its capsule
        // animation, and unload resets this screen.
        ballObj.transform.DOMove(worldPos, animTime).OnComplete(delegate ()
        {
            MainUI.Instance.SetTouchable(true);
            MainUI.Instance.PlayCapsuleAnim();
            unload();
        });
    }

    /// <summary>
    /// These elements are toggled as one backdrop group. load re-hides some of them until the doll
    /// arrives.
    /// </summary>
    private void setBgActive(bool b)
    {
        bg.visible = b;
        idleAnim.visible = b;
        confirmBtn.visible = b;
        lightBg.visible = b;
        light.visible = b;
    }

    public void unload()
    {
        GameManager.instance.ActiveMachine.ResumeAnimator();
        isInCaughtUI = false;
        // This destroys the object handed to load; the trail is its child and goes with it.
        GameObject.Destroy(ballObj);
        caughtUI.visible = true;
        caughtUIContent.SetActive(false);

        // This removes the handler that load adds, so repeated loads do not stack subscriptions.
        NetworkStatusManager.instance.OnNeedReloginOrReconnect -= this.unload;
    }

    private void dollMoveIn(GameObject ballObj)
    {
        this.ballObj = ballObj;
        setDollLayer(ballObj.transform, mixLayer);
        // The ball is turned to face the camera, and its first child's rotation is reset.
        ballObj.transform.forward = -uiCam.transform.forward;
        ballObj.transform.GetChild(0).transform.localRotation = Quaternion.identity;
        // The start point is screen corner (0,0), the bottom-left, 10 units in front of the
        // camera.
        var fromPos = uiCam.ScreenToWorldPoint(Vector3.zero) + uiCam.transform.forward * 10;
        // The target is the horizontal centre at GRoot y 845, flipped to screen y before
        // projection.
        var toPos = GRoot.inst.LocalToGlobal(new Vector2(GRoot.inst.width / 2, 845));
        toPos.y = Screen.height - toPos.y;
        var toWorldPos = uiCam.ScreenToWorldPoint(toPos) + uiCam.transform.forward * 10;
        // dollScaleAnim reads this first grandchild, so it must be set before that call.
        doll = ballObj.transform.GetChild(0).GetChild(0); // dolls
        // Example: at a starting scale of 1, the ball jumps to 2 and grows to 8 over one second.
        var ballScaleTo = 8f;
        var from = ballObj.transform.localScale * 2f;
        var to = ballObj.transform.localScale * ballScaleTo;
        ballObj.transform.localScale = from;
        var animTime = 1f;
        ballObj.transform.position = fromPos;
        // On arrival, the confirm button and light appear, lightTrans plays and the first Animator
        // found gets the IdleAct trigger.
        ballObj.transform.DOMove(toWorldPos, animTime).OnComplete(delegate ()
        {
            confirmBtn.visible = true;
            lightBg.visible = true;
            light.visible = true;
            lightTrans.Play();
            ballObj.GetComponentInChildren<Animator>().SetTrigger("IdleAct");
        });
        dollScaleAnim(to, animTime, ballScaleTo);

        // The 2D ball starts at the left edge at the bottom of GRoot and moves to the same point
        // the 3D ball targets. Its scale grows from 1/(8/2) = 0.25 to 1.
        var ballUpPos = new Vector2(0, GRoot.inst.height);
        var ballDownPos = new Vector2(GRoot.inst.width / 2, 845);
        ball.position = ballUpPos;
        ball.TweenMove(ballDownPos, animTime);
        ball.scale = new Vector2(1f / (ballScaleTo / 2), 1f / (ballScaleTo / 2));
        ball.TweenScale(new Vector2(1, 1), animTime).SetEase(Ease.InQuint);

        // The trail is created after the earlier layer change, so it is set to the overlay layer
        // separately; it is placed at the ball's origin at five times its scale.
        var trailRes = Resources.Load("Prefabs/Effect/Effects_Trail_01") as GameObject;
        var trail = GameObject.Instantiate(trailRes, this.ballObj.transform);
        trail.transform.localPosition = Vector3.zero;
        trail.transform.localScale = new Vector3(5, 5, 5);
        setDollLayer(trail.transform, mixLayer);
    }

    /// <summary>
    /// Besides the transform scale, each material's _Scale float is tweened to doll.lossyScale.x *
    /// scaleFactor / 2, measured at call time. Example: lossy x of 1 and factor 8 gives 4.
    /// </summary>
    private void dollScaleAnim(Vector3 to, float animTime, float scaleFactor)
    {
        ballObj.transform.DOScale(to, animTime).SetEase(Ease.InQuint);
        foreach (var r in doll.GetComponentsInChildren<Renderer>())
        {
            foreach (var m in r.materials)
            {
                m.DOFloat(doll.lossyScale.x * scaleFactor / 2, "_Scale", animTime).SetEase(Ease.InQuint);
            }
        }
    }

    /// <summary>
    /// Sets the layer on the whole hierarchy recursively, depth first.
    /// </summary>
    private void setDollLayer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        foreach (Transform child in t)
        {
            setDollLayer(child, layer);
        }
    }

    /// <summary>
    /// Holds at most one pending ball in a static field. Play ignores its parameter.
    /// </summary>
    class CaughtCommand
    {
        public static CaughtCommand waitingCommand;
        public GameObject ball;

        public void SetBall(GameObject ball) { this.ball = ball; }

        public static void Play(object param)
        {
            var top = GRoot.inst.GetChildAt(0);
            // In any other scene the pending ball is destroyed, and the slot is cleared in both
            // cases.
            if (GameManager.instance.CurrentGameScene == GameScene.CatchScene)
            {
                CaughtUI.Instance.load(waitingCommand.ball);
            }
            else if (waitingCommand.ball != null)
            {
                GameObject.Destroy(waitingCommand.ball);
            }
            waitingCommand = null;
        }
    }
}
