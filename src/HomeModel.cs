/*
 * Builds the home configuration table from a CSV text resource and copies it into the persistent
 * player data. Row 0 of the CSV holds the column headers. Each later data row becomes a HomeData
 * keyed by its homeName, and each parsed home is then deep-cloned into PlayerData's home
 * dictionary. PlayerData also owns four doll inventories and moves a doll between two of them by
 * removing it from the source before adding it to the destination. The warehouse is the only
 * inventory that both receives from and sends to the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class HomeModel
{
    /// <summary>
    /// Keyed by homeName. The constructor leaves this null, so it is only usable on instances
    /// returned by LoadHomeData.
    /// </summary>
    public Dictionary<string, HomeData> homeInitialDataDict;

    /// <summary>
    /// Path relative to a Resources folder, without file extension, as Resources.Load expects.
    /// </summary>
    private const string HOME_DATA_PATH = "Config/createrole/HomeData";

    public HomeModel()
    {

    }

    /// <summary>
    /// Has a side effect beyond its return value: it adds every home to
    /// PersistentMode.instance.PlayerData. Because Dictionary.Add throws on an existing key, it
    /// should run once against a player dictionary that doesn't already hold these names.
    /// </summary>
    public static HomeModel LoadHomeData()
    {
        HomeModel homeModel = new HomeModel();

        homeModel.homeInitialDataDict = new Dictionary<string, HomeData>();
        TextAsset text = Resources.Load<TextAsset>(HOME_DATA_PATH);
        // Splits on '\n' only. The Trim calls on each row strip a trailing '\r' when the file uses
        // CRLF line endings.
        string[] rows = text.text.Split('\n');
        // Each field's column index comes from CsvDictionaries.GetIndexOfDic given this header
        // array, not from a fixed position.
        string[] idDefination = rows[0].Trim().Split(',');

        // Starts at 2, so both the header row 0 and row 1 are left unread as data.
        for (int i = 2; i < rows.Length; i++)
        {
            // Skips empty rows, such as the empty last element that Split produces when the file
            // ends with a newline.
            if (rows[i] == null || rows[i] == string.Empty)
            {
                continue;
            }

            HomeData homeData = new HomeData();
            // Fields are separated by ',', so no value may contain a comma. Vector values use ';'
            // between components instead, for example "4.18;4.44;4.179".
            string[] columns = rows[i].Trim().Split(',');
            homeData.homeName = columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.HomeName, idDefination)];
            homeData.homePrefabPath = columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.HomePrefabPath, idDefination)];
            homeData.cameraInitialPosition = CsvDictionaries.ParseStringToVector3(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.CameraInitialPosition, idDefination)], ';');
            homeData.cameraInitialEulerAngles = CsvDictionaries.ParseStringToVector3(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.CameraInitialEulerAngles, idDefination)], ';');
            homeData.homeInitialPosition = CsvDictionaries.ParseStringToVector3(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.HomeInitialPosition, idDefination)], ';');
            homeData.homeInitialEulerAngles = CsvDictionaries.ParseStringToVector3(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.HomeInitialEulerAngles, idDefination)], ';');
            // int.Parse and float.Parse throw FormatException on malformed text and use the
            // current culture's number format.
            homeData.dollMaxCount = int.Parse(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.DollMaxCount, idDefination)]);
            homeData.dollInteractionCameraMoveTime = float.Parse(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.DollInteractionCameraMoveTime, idDefination)]);
            homeData.homeInitialFov = float.Parse(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.HomeInitialFov, idDefination)]);
            // Two-component values such as "3;8" are parsed into a Vector2 with the same ';'
            // separator.
            homeData.zoom = CsvDictionaries.ParseStringToVector2(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.Zoom, idDefination)], ';');
            homeData.horizontalSlid = CsvDictionaries.ParseStringToVector2(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.HorizontalSlid, idDefination)], ';');
            homeData.verticalSlid = CsvDictionaries.ParseStringToVector2(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.VerticalSlid, idDefination)], ';');
            homeData.zoomSpeed = float.Parse(columns[CsvDictionaries.GetIndexOfDic(CsvDictionaries.homeDataDict, HomeDataEnum.ZoomSpeed, idDefination)]);

            // Dictionary.Add throws ArgumentException on a repeated homeName, so home names must
            // be unique in the CSV.
            homeModel.homeInitialDataDict.Add(homeData.homeName, homeData);
        }

        foreach (HomeData homeInitialData in homeModel.homeInitialDataDict.Values)
        {
            string key = homeInitialData.homeName;
            // Stores a separate copy, so later changes to the player's entry do not alter this
            // configuration table.
            HomeData value = homeInitialData.DeepClone();

            PersistentMode.instance.PlayerData.GetHomeDataDict.Add(key, value);
        }

        return homeModel;
    }
}

/// <summary>
/// The field defaults apply only when a HomeData is constructed directly. LoadHomeData overwrites
/// every field except homeIsCanSlipping, which therefore stays true for loaded homes.
/// </summary>
public class HomeData
{
    public string homeName = "森林";
    public Vector3 cameraInitialPosition = new Vector3(4.180000f, 4.440000f, 4.179000f);
    public Vector3 cameraInitialEulerAngles = new Vector3(30f, 0, 0);
    public string homePrefabPath = ResourcePathInfo.HOME_PREFAB_PATH;
    public Vector3 homeInitialPosition = new Vector3(4.180708f, 0f, 10.08971f);
    public Vector3 homeInitialEulerAngles = new Vector3(0, 135, 0);
    public int dollMaxCount = 10;
    public bool homeIsCanSlipping = true;
    /// <summary>
    /// 相机移动到Doll前的时间
    /// </summary>
    public float dollInteractionCameraMoveTime = 2.0f;
    public float homeInitialFov = 40.0f;
    public Vector2 zoom = new Vector2(3f, 8f);
    public Vector2 horizontalSlid = new Vector2(1.68f, 6.68f);
    public Vector2 verticalSlid = new Vector2(0f, 6.68f);
    public float zoomSpeed = 10.0f;

    /// <summary>
    /// Copies all fields into a new instance. Every field is a value type or an immutable string,
    /// so the copy shares nothing mutable with the source. A newly added field must also be added
    /// here, or clones will keep its default.
    /// </summary>
    public HomeData DeepClone()
    {
        return new HomeData()
        {
            homeName = homeName,
            cameraInitialEulerAngles = cameraInitialEulerAngles,
            cameraInitialPosition = cameraInitialPosition,
            homePrefabPath = homePrefabPath,
            homeInitialPosition = homeInitialPosition,
            homeInitialEulerAngles = homeInitialEulerAngles,
            dollMaxCount = dollMaxCount,
            homeIsCanSlipping = homeIsCanSlipping,
            homeInitialFov = homeInitialFov,
            dollInteractionCameraMoveTime = dollInteractionCameraMoveTime,
            zoom = zoom,
            horizontalSlid = horizontalSlid,
            verticalSlid = verticalSlid,
            zoomSpeed = zoomSpeed
        };
    }
}

/// <summary>
/// 所有的玩家信息
/// </summary>
public class PlayerData
{
    /// <summary>
    /// The readonly modifier fixes only which inventory object is referenced; each inventory's
    /// contents can still change.
    /// </summary>
    public readonly UnhatchedInventoryData unhatchedInventoryData;
    public readonly HatcheryInventoryData hatcheryInventoryData;
    public readonly WarehouseInventoryData warehouseInventoryData;
    public readonly HomelandInventoryData homelandInventoryData;

    /// <summary>
    /// 所有家园的初始数据
    /// </summary>
    private Dictionary<string, HomeData> homeDataDict;

    public PlayerData()
    {
        unhatchedInventoryData = new UnhatchedInventoryData();
        hatcheryInventoryData = new HatcheryInventoryData();
        warehouseInventoryData = new WarehouseInventoryData();
        homelandInventoryData = new HomelandInventoryData();
        homeDataDict = new Dictionary<string, HomeData>();
    }

    /// <summary>
    /// The setter replaces the whole dictionary. LoadHomeData adds into whichever instance is
    /// current when it runs.
    /// </summary>
    public Dictionary<string, HomeData> GetHomeDataDict
    {
        get { return homeDataDict; }
        set { homeDataDict = value; }
    }

    /// <summary>
    /// 将玩偶从未孵化库存里添加到孵化库存里
    /// </summary>
    /// <param name="hatcheryID"></param>
    /// <param name="playerDoll"></param>
    public void AddPlayerDollFromUnhatchedToHatchery(int hatcheryID, PlayerDollData playerDoll)
    {
        // Removes before adding, so the doll ends up in the hatchery under hatcheryID rather than
        // in both inventories.
        unhatchedInventoryData.RemovePlayerDoll(playerDoll);
        hatcheryInventoryData.AddPlayerDoll(hatcheryID, playerDoll);
    }
    /// <summary>
    /// 将玩偶从孵化中心库存里添加到仓库库存里
    /// </summary>
    /// <param name="playerDoll"></param>
    public void AddPlayerDollFromHatcheryToWarehouse(PlayerDollData playerDoll)
    {
        hatcheryInventoryData.RemovePlayerDoll(playerDoll);
        warehouseInventoryData.AddPlayerDoll(playerDoll);
    }

    /// <summary>
    /// 将玩偶从仓库库存里添加到家园库存里
    /// </summary>
    /// <param name="playerDoll"></param>
    public void AddPlayerDollFromWarehouseToHomeland(PlayerDollData playerDoll)
    {
        warehouseInventoryData.RemovePlayerDoll(playerDoll);
        homelandInventoryData.AddPlayerDoll(playerDoll);
    }

    /// <summary>
    /// 将玩偶从家园库存里添加到仓库库存里
    /// </summary>
    /// <param name="playerDoll"></param>
    public void AddPlayerDollFromHomelandToWarehouse(PlayerDollData playerDoll)
    {
        homelandInventoryData.RemovePlayerDoll(playerDoll);
        warehouseInventoryData.AddPlayerDoll(playerDoll);
    }
}
