/*
 * Keeps one object alive across scene loads. The first instance loads the tables, the machine
 * JSON, and the preloaded prefabs and textures, registers reply handlers for ids 1004 and 1020,
 * and shows the login panel. A copy created by reloading scene 0 destroys itself and sends the
 * original back to login. Every frame the object drains the network queue on the main thread and
 * syncs the favourite panel. Other code reaches it through the static instance for player data,
 * the guid kept in a file and random bubble textures.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR.iOS;

/// <summary>
/// 跨场景保留的全局对象：加载配置表与预制体，保存玩家数据，登录后进入游戏
/// </summary>
public class PersistentMode : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake assigns this; later copies destroy themselves.
    /// </summary>
    public static PersistentMode instance;

    /// <summary>
    /// A Resources path without a file extension, as Resources.Load expects.
    /// </summary>
    private const string MACHINE_DATA_PATH = "Config/createrole/MachineData";
    private const string MACHINE_PREFAB_NAME = "WWJ_wawaji_001";
    private const string ANIMATOR_ITEM_DATA_NAME = "AnimatorItemData";

    public GameMode gameMode = GameMode.Normal;
    public GameType gameType = GameType.Multi;
    /// <summary>
    /// 每次刷新机器里的娃娃数量
    /// </summary>
    public int spawnedNum = 6;
    public TaskManager taskManager;
    public ReservedDollsManager reservedDollsManager;

    public AllDolls AllDollsData { get; private set; }
    public PlayerData PlayerData { get; private set; }
    public FavouriteDolls FavourDolls { get; private set; }
    public BubbleData BubbleDataInfo { get; private set; }
    public MachineData CurrentMachineData { get; private set; }
    public TextAsset AnimatorItemTextAsset { get; private set; }
    public List<GameObject> PreloadDollsPrefab { get; private set; }
    public GameObject PreloadMachinePrefab { get; private set; }
    public List<GameObject> EffectPrefabs { get; private set; }
    /// <summary>
    /// Filled in LoadData; GetRandomBubbleTexture picks from this list.
    /// </summary>
    private List<Texture> bubbleTextures;

    public bool IsOnTable { get; set; }
    public bool HasSelectedLikeList { get; set; }
    /// <summary>
    /// SetRechosed sets this once, and this class never clears it.
    /// </summary>
    public bool HasRechosed { get; private set; }

    /// <summary>
    /// 设备是否支持AR（ARKit 世界追踪）
    /// </summary>
    public bool DeviceIsSupported
    {
        // Builds a new ARKit configuration on each read, only to query IsSupported.
        get { return new ARKitWorldTrackingSessionConfiguration().IsSupported; }
    }

    private string LoginFilePath
    {
        // Lives under Application.persistentDataPath, which is kept between runs of the app.
        get { return Path.Combine(Application.persistentDataPath, "login.txt"); }
    }

    /// <summary>
    /// 玩家id，保存在 login.txt，没有则为空
    /// </summary>
    public string Guid
    {
        // Reads the file on every access, and Trim drops a trailing newline. The setter writes the
        // value as given, without trimming.
        get { return File.Exists(LoginFilePath) ? File.ReadAllText(LoginFilePath).Trim() : string.Empty; }
        set { File.WriteAllText(LoginFilePath, value); }
    }

    void Awake()
    {
        // 重新加载 0 号场景时新建的对象销毁自己，由原来的对象再次显示登录界面
        if (instance != null && instance != this)
        {
            // Destroy takes effect at the end of the frame. The surviving instance then returns to
            // login.
            Destroy(gameObject);
            instance.ReturnToLogin();
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        // Data must load before registration, because the 1020 handler is bound to
        // reservedDollsManager, which LoadData creates.
        LoadData();
        // The lambda resolves FavouritePanelUI.Instance only when a reply arrives, so a newer
        // panel instance still receives it.
        NetworkManager.Instance.RegisterMessageProcessor(1004, (id, sequence, offset) => FavouritePanelUI.Instance.OnMsgResLikeDollReceive(id, sequence, offset));
        // The method group binds to the current reservedDollsManager object now; replacing the
        // field later would not move the handler.
        NetworkManager.Instance.RegisterMessageProcessor(1020, reservedDollsManager.OnMsgResRefreshMachineDollReceived);

        UIManager.Instance.init();
        ShowLogin();
    }

    void Update()
    {
        // Queued replies and status handlers run here, on the main thread, once per frame.
        NetworkManager.Instance.Update();
        // 喜欢面板的上下两个列表每帧同步（面板未显示时直接返回）
        FavouritePanelUI.Instance.SyncTwoLists();
    }

    private void LoadData()
    {
        AllDollsData = AllDolls.LoadDollsData();
        PlayerData = new PlayerData();
        // 家园初始数据复制进 PlayerData
        HomeModel.LoadHomeData();
        BubbleDataInfo = BubbleData.LoadBubbleData();
        FavourDolls = new FavouriteDolls();
        taskManager = new TaskManager();
        reservedDollsManager = new ReservedDollsManager(this);
        // Init is called right after construction, before the machine data is loaded.
        reservedDollsManager.Init();
        // If the asset is missing, Resources.Load returns null and reading .text throws.
        CurrentMachineData = JsonUtility.FromJson<MachineData>(Resources.Load<TextAsset>(MACHINE_DATA_PATH).text);
        AnimatorItemTextAsset = Resources.Load<TextAsset>(ResourcePathInfo.ANIMATION_ITEM_PATH + ANIMATOR_ITEM_DATA_NAME);

        // Distinct keeps a shared prefab from loading twice; three favourites that use two asset
        // names load two prefabs.
        PreloadDollsPrefab = AllDollsData.GetFavouriteDollDatas().Select(x => x.dollData.assetName).Distinct()
            .Select(x => Resources.Load<GameObject>(ResourcePathInfo.CHARACTAR_PREFAB_PATH + x)).ToList();
        PreloadMachinePrefab = Resources.Load<GameObject>(ResourcePathInfo.NPC_PREFAB_PATH + MACHINE_PREFAB_NAME);
        // Loads one effect prefab for each configured entry, in the same order as the config list.
        EffectPrefabs = CurrentMachineData.timeBasedEffectsData.timeBasedEffectsData
            .Select(x => Resources.Load<GameObject>(ResourcePathInfo.EFFECT_PREFAB_PATH + x.assetName)).ToList();
        bubbleTextures = BubbleDataInfo.textureAseetNames
            .Select(x => Resources.Load<Texture>(ResourcePathInfo.NPC_TEXTURE_PATH + x)).ToList();
    }

    private void ShowLogin()
    {
        LoginUIManager.Instance.ShowPanel();
    }

    private void ReturnToLogin()
    {
        // 喜欢面板的新实例要重新拿到喜欢列表；再次登录会重新标记喜欢的娃娃
        FavouritePanelUI.OnReturnToLogin();
        FavourDolls = new FavouriteDolls();
        // 从登录界面返回（连接失败的提示）时，先关掉还显示着的登录界面
        LoginUIManager.Instance.ClosePanel();
        ShowLogin();
    }

    public void EnterGame()
    {
        LoadingManager.Instance.ShowPanel();
        // The loading panel is shown before loading scene build index 1.
        SceneManager.LoadScene(1);
    }

    public void RefreshDolls()
    {
        reservedDollsManager.RefreshDolls();
    }

    public void SetRechosed()
    {
        HasRechosed = true;
    }

    public Texture GetRandomBubbleTexture()
    {
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1;
        // an empty list makes this throw.
        return bubbleTextures[Random.Range(0, bubbleTextures.Count)];
    }
}
