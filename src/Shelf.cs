/*
 * Builds a paged shelf of toys in world space in front of the main camera. init creates a shelf
 * panel, a capsule panel one unit nearer the camera and a Models root, then places one capsule and
 * one instantiated prefab for each ShelfItem. Items fill a 3 by 3 grid per page, and the public
 * addItem puts a new item in the next free slot. Paging slides the capsule layer and the Models
 * root together along x, one screen width per page, with a DOTween move, while the shelf panel
 * stays where it is. load and unload only toggle the two panels, so init must run first.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class Shelf
{
    public Shelf() { }
    private static Shelf instance = null;
    public static Shelf Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Shelf();
            }
            return instance;
        }
    }
    public GameObject uiObj;
    public GameObject capsules { get; private set; }

    private GComponent capsulesUI;
    private List<ShelfItem> itemList;
    private const int rowCount = 3;
    private const int columnCount = 3;
    private const int leftGap = 50;
    private int curPage;
    private float pageInterval;
    private float page1X;

    public GameObject models { get; private set; }

    /// <summary>
    /// Integer division runs before CeilToInt, so 9 items give 8/9 = 0, 10 items give 9/9 = 1, and
    /// an empty list gives -1/9 = 0.
    /// </summary>
    public int maxPage { get { return Mathf.CeilToInt((itemList.Count - 1) / (rowCount * columnCount)); } private set { maxPage = value; } }

    public void init(List<ShelfItem> itemList)
    {
        capsules = new GameObject();
        capsules.name = "Capsules";
        UIPanel capsulesPanel = capsules.AddComponent<UIPanel>();
        capsulesPanel.packageName = "娃娃机";
        capsulesPanel.componentName = "柜子太空舱层";
        capsulesPanel.container.renderMode = RenderMode.WorldSpace;
        capsulesPanel.container.renderCamera = Camera.main;
        capsulesPanel.fitScreen = FitScreen.FitHeightAndSetCenter;
        // The capsule layer sorts above the shelf panel, whose order is 0.
        capsulesPanel.sortingOrder = 1;
        capsulesPanel.CreateUI();
        capsulesUI = capsulesPanel.ui;
        capsulesUI.scale = new Vector2(0.25f, 0.25f);

        uiObj = new GameObject();
        uiObj.name = "ShelfUI";
        UIPanel panel = uiObj.AddComponent<UIPanel>();
        panel.packageName = "娃娃机";
        panel.componentName = "柜子";
        panel.container.renderMode = RenderMode.WorldSpace;
        panel.container.renderCamera = Camera.main;
        panel.sortingOrder = 0;
        panel.fitScreen = FitScreen.FitHeightAndSetCenter;
        panel.CreateUI();
        panel.ui.scale = new Vector2(0.25f, 0.25f);

        uiObj.transform.forward = Camera.main.transform.forward;
        // The shelf sits 20 units along the camera's view and faces the same way as the camera.
        // The capsules are placed at 19 so they lie just in front of it.
        uiObj.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 20;

        uiObj.SetActive(false);

        capsules.transform.forward = Camera.main.transform.forward;
        capsules.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 19;

        capsules.SetActive(false);

        models = new GameObject();
        models.name = "Models";
        // Models copies the shelf's pose so that toys can be parented to it and paged as one
        // group.
        models.transform.position = uiObj.transform.position;
        models.transform.rotation = uiObj.transform.rotation;

        initList(itemList);
        // One page step is the world-space width between the left and right screen edges. page1X
        // records the home x that all page offsets are measured from.
        pageInterval = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x - Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x;
        curPage = 0;
        page1X = models.transform.position.x;
    }

    public void nextPage()
    {
        curPage++;
        if (curPage > maxPage)
        {
            curPage = maxPage;
        }
        // Pages move left, so page 2 puts the group at page1X minus twice pageInterval.
        float x = page1X + pageInterval * (-curPage);
        moveToPage(x);
    }
    public void backPage()
    {        
        // Tweens back to the current page without changing it, returning the group after it has
        // been moved elsewhere.
        float x = page1X + pageInterval * (-curPage);
        moveToPage(x);
    }
    public void prePage()
    {
        curPage--;
        if (curPage < 0)
        {
            curPage = 0;
        }
        float x = page1X + pageInterval * (-curPage);
        moveToPage(x);
    }
    private void moveToPage(float pageX)
    {

        // Both tweens share the same target and the same 0.2 second duration, which keeps the toys
        // over their capsules. The shelf panel is not moved.
        models.transform.DOMoveX(pageX, 0.2f);        
        capsules.transform.DOMoveX(pageX, 0.2f);
    }

    void initList(List<ShelfItem> itemList)
    {
        this.itemList = itemList;
        for (int i = 0; i < itemList.Count; i++)
        {
            ShelfItem item = itemList[i];
            addItem(item);
        }
    }

    void addItem(ShelfItem item)
    {
        GComponent capsule = UIPackage.CreateObject("娃娃机", "太空舱").asCom;

        capsulesUI.AddChild(capsule);
        // The cell width splits the panel width, minus both side gaps, into three. For example, a
        // width of 1000 gives 300, so column 1 on page 0 sits at x = 50 + 1.5 * 300 = 500. Each
        // page adds one full panel width, and rows are 510 apart starting at 656.
        float itemW = (capsulesUI.width - 2*leftGap) / columnCount;
        float x = leftGap + (item.slotJ + 0.5f) * itemW + item.page * capsulesUI.width;
        float y = 510 * item.slotI + 656;
        capsule.SetXY(x, y);
        capsule.GetChild("name").text = item.name;
        GImage image = capsule.GetChild("process").asImage;
        image.fillAmount = 0.73f;
        // The toy is anchored 110 units above the capsule's position.
        addToy(item.prefab, capsule.position.x, capsule.position.y - 110);
    }

    public void load()
    {
        uiObj.SetActive(true);
        capsules.SetActive(true);
    }
    public void unload()
    {
        uiObj.SetActive(false);
        capsules.SetActive(false);
    }

    public void addItem(string name, GameObject prefab)
    {
        // The next slot comes from the current count. With 10 items this gives page 1, index 1 on
        // the page, tier 0 and stage 1.
        int page = itemList.Count / (rowCount * columnCount);
        int indexInPage = itemList.Count % (rowCount * columnCount);
        int tierI = indexInPage / columnCount;
        int stageJ = indexInPage % columnCount;
        ShelfItem item = new ShelfItem(name, prefab, page, tierI, stageJ);
        itemList.Add(item);
        addItem(item);
    }

    void addToy(GameObject prefab, float x, float y)
    {
        // y is flipped because FairyGUI global y grows downward, while Unity screen y grows
        // upward.
        Vector2 screenPos = GRoot.inst.LocalToGlobal(new Vector2(x, y));
        screenPos.y = Screen.height - screenPos.y;
        GameObject gameObject = GameObject.Instantiate<GameObject>(prefab);
        // The collider is a sphere of radius 0.15 centred 0.13 above the toy's origin.
        SphereCollider col = gameObject.AddComponent<SphereCollider>();
        col.radius = 0.15f;
        col.center = new Vector3(0, 0.13f, 0);

        Transform model = gameObject.transform;
        model.forward = -uiObj.transform.forward;
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        // The toy sits 15 units along the ray through its screen point, nearer the camera than
        // both panels, and faces back toward the camera. Parenting it under Models lets paging
        // carry it along.
        model.position = ray.GetPoint(15);
        model.parent = models.transform;
    }
}
