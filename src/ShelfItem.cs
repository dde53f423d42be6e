using UnityEngine;

/// <summary>
/// 书架对象
/// </summary>
public class ShelfItem
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="name">节点名称</param>
    /// <param name="prefab">节点对象</param>
    /// <param name="page">初始化时的页索引</param>
    /// <param name="slotI">初始化时的行位置</param>
    /// <param name="slotJ">初始化时的列位置</param>
    public ShelfItem(string name, GameObject prefab, int page, int slotI, int slotJ)
    {
        // Values are stored as given with no range check, so negative or repeated page and slot
        // positions are accepted.
        this.name = name;
        this.prefab = prefab;
        this.page = page;
        this.slotI = slotI;
        this.slotJ = slotJ;
    }

    /// <summary>
    /// 节点所在的页索引
    /// </summary>
    public int page
    {
        // Settable after construction, unlike name and prefab, so an item can change page or slot
        // while keeping its identity.
        get;set;
    }

    /// <summary>
    /// 节点所在的行位置
    /// </summary>
    public int slotI
    {
        get;set;
    }
    /// <summary>
    /// 节点所在的列位置
    /// </summary>
    public int slotJ
    {
        get;set;
    }
    /// <summary>
    /// 节点的唯一标识名称
    /// </summary>
    public string name
    {
        get;private set;
    }
    /// <summary>
    /// 节点对象
    /// </summary>
    public GameObject prefab
    {
        get;private set;
    }
}
