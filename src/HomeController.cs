/*
 * Builds the homeland scene from stored home data: it spawns the home prefab, places the main
 * camera and adds each homeland doll under the home with a collider, a NavMeshAgent and a
 * behaviour controller. Each frame it adds unscaled time and, on a left-button release off the UI,
 * raycasts for a doll and opens its info card. ShowHome must run before the mode switches, which
 * rescale the home it created.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// 家园场景：按 HomeData 摆出家园与相机，放出家园里的娃娃，点击娃娃打开信息卡
/// </summary>
public class HomeController : MonoBehaviour
{
    private const string HOME_NAME = "森林";
    // 桌面AR时家园缩小的倍数，与抓娃娃场景相同
    private const float TABLE_SCALE = 6.5f;

    public static HomeController Instance { get; private set; }

    public List<GameObject> dollObjList = new List<GameObject>();
    public bool isGuide;

    public float HomeTimer { get; private set; }

    private HomeData homeData;
    private GameObject home;
    private DollBehaviourController selectedDoll;
    private bool isShowDollInfo;

    /// <summary>
    /// 信息卡关闭时被选中的娃娃恢复活动
    /// </summary>
    public bool IsShowDollInfo
    {
        get { return isShowDollInfo; }
        set
        {
            isShowDollInfo = value;
            if (!value && selectedDoll != null)
            {
                selectedDoll.InitActive();
                selectedDoll = null;
            }
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void ShowHome()
    {
        homeData = PersistentMode.instance.PlayerData.GetHomeDataDict[HOME_NAME];
        home = Instantiate(Resources.Load<GameObject>(homeData.homePrefabPath));
        home.transform.position = homeData.homeInitialPosition;
        home.transform.rotation = Quaternion.Euler(homeData.homeInitialEulerAngles);
        // Runs after homeData is set, because the camera pose and field of view come from it.
        ResetCamera();

        foreach (PlayerDollData pdd in PersistentMode.instance.PlayerData.homelandInventoryData.GetHomeDollDict.Values)
        {
            CreateDoll(pdd);
        }

        isGuide = GuideUIManager.Instance.JudgeIsNeedGuide(CurrentPanelState.Home) && !GuideUIManager.Instance.GuideComplete;
        if (isGuide)
        {
            GObject backBtn = HomeUIManager.Instance.homeBackBtn;
            GuideMaskManager.Instance.ShowFinger(backBtn, new Vector2(backBtn.width * 0.5f, backBtn.height * 0.5f));
        }
        PersistentMode.instance.taskManager.EnterPanel(CurrentPanelState.Home);
    }

    private void ResetCamera()
    {
        Camera.main.transform.position = homeData.cameraInitialPosition;
        Camera.main.transform.rotation = Quaternion.Euler(homeData.cameraInitialEulerAngles);
        Camera.main.fieldOfView = homeData.homeInitialFov;
    }

    private void CreateDoll(PlayerDollData pdd)
    {
        // Needs a preloaded prefab whose name equals the doll's assetName; otherwise Find returns
        // null and Instantiate then throws.
        GameObject doll = Instantiate(PersistentMode.instance.PreloadDollsPrefab.Find(x => x.name == pdd.dollData.assetName));
        // 娃娃之间按名字区分
        doll.name = pdd.dollData.name + pdd.identifier;
        doll.transform.SetParent(home.transform);
        // Random start within half the wander radius on the ground plane: a wanderRadius of 4 puts
        // the doll up to 2 units from the home's origin.
        Vector2 offset = Random.insideUnitCircle * pdd.dollData.aiData.wanderRadius * 0.5f;
        doll.transform.position = home.transform.position + new Vector3(offset.x, 0, offset.y);
        // Only dolls whose layerName resolves to the Doll layer can be hit by the click raycast in
        // Update.
        doll.layer = LayerMask.NameToLayer(pdd.dollData.layerName);
        doll.AddComponent<DollManager>().InitPlayerDoll(pdd);
        BoxCollider box = doll.AddComponent<BoxCollider>();
        box.size = pdd.dollData.boxColliderSize;
        box.center = pdd.dollData.boxColliderCenter;
        doll.AddComponent<NavMeshAgent>();

        DollBehaviourController behaviour = doll.AddComponent<DollBehaviourController>();
        behaviour.Init(home.transform, pdd);
        behaviour.InitActive();
        dollObjList.Add(doll);
    }

    private void Update()
    {
        HomeTimer += Time.unscaledDeltaTime;
        // Skips picking while a card is open, on frames without a left-button release, or when the
        // touch is on FairyGUI UI.
        if (IsShowDollInfo || !Input.GetMouseButtonUp(0) || Stage.isTouchOnUI)
        {
            return;
        }
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Casts up to 100 units against the Doll layer only, using a mask of 1 shifted by that
        // layer's index.
        if (Physics.Raycast(ray, out hit, 100f, 1 << LayerMask.NameToLayer("Doll")))
        {
            DollBehaviourController behaviour = hit.collider.GetComponent<DollBehaviourController>();
            if (behaviour != null)
            {
                // Kept so that setting IsShowDollInfo to false later resumes this doll.
                selectedDoll = behaviour;
                behaviour.IsBeSelected();
                HomeUIManager.Instance.OpenTipsPanel(behaviour.pdd);
            }
        }
    }

    public void ClickARMode(bool isTable)
    {
        PersistentMode.instance.gameMode = GameMode.AR;
        PersistentMode.instance.IsOnTable = isTable;
        CameraController.Instance.SwitchCamera(GameMode.AR, SceneManager.GetActiveScene().name);
        // On a table the home shrinks to 1 / 6.5, about 0.154 of its normal size; otherwise it
        // stays at scale 1.
        home.transform.localScale = Vector3.one / (isTable ? TABLE_SCALE : 1f);
    }

    public void ClickNormalMode()
    {
        PersistentMode.instance.gameMode = GameMode.Normal;
        CameraController.Instance.SwitchCamera(GameMode.Normal, SceneManager.GetActiveScene().name);
        home.transform.localScale = Vector3.one;
        ResetCamera();
    }

    public void DestroyObj()
    {
        // Destroying home also removes the doll objects parented to it, so the list only needs
        // clearing.
        Destroy(home);
        dollObjList.Clear();
        Instance = null;
        Destroy(gameObject);
    }
}
