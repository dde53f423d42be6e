/*
 * Sets up a doll's data, look and attached props, and can wrap the doll in a bubble. Awake sets
 * stencil values on every material and adds an EffectItemManager, so InitPlayerDoll must come
 * after Awake. InitPlayerDoll then reads the doll's prop table row and spawns its configured
 * effects. InitItemManager later gives an ItemManager the prop timing whose animation name matches
 * an Animator state. CreateBall builds a bubble sized from the skinned mesh bounds, reparents the
 * doll inside it and links the two through ArrangeSelfBall.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DollManager : MonoBehaviour
{
    PlayerDollData playerDoll;

    /// <summary>
    /// 返回Player Doll数据
    /// </summary>
    public PlayerDollData PlayerDoll { get => playerDoll; }

    /// <summary>
    /// 实例化泡泡
    /// </summary>
    public GameObject ballPrefab;

    /// <summary>
    /// 蒙皮渲染器
    /// </summary>
    public SkinnedMeshRenderer skinRenderer;
    /// <summary>
    /// 记录当前动画播放的信息
    /// </summary>
    List<AnimationItemData> animationItemDatas = new List<AnimationItemData>();
    /// <summary>
    /// 特效管理组件 EffectItemManager
    /// </summary>
    EffectItemManager effectItemManager;
    /// <summary>
    /// 娃娃自身的泡泡
    /// </summary>
    BallAppearance selfBall;

    public BallAppearance SelfBall
    {
        get { return selfBall; }
        set { selfBall = value; }
    }

    /// <summary>
    /// Candidate rim colors for new bubbles; CreateBall picks one at random, so the list must not
    /// be empty when it runs.
    /// </summary>
    List<Color> colors = new List<Color>();

    /// <summary>
    /// 绑定玩家泡泡
    /// </summary>
    /// <param name="ball">目标泡泡</param>
    public void ArrangeSelfBall(BallAppearance ball)
    {
        SelfBall = ball;
        // The link goes both ways, so the bubble can reach its doll.
        SelfBall.SelfDoll = this;
    }
    /// <summary>
    /// 娃娃加入当前游戏的管理器里面
    /// </summary>
    public void AddToGameManager()
    {
        MachineManager.ActiveInstance.AddManagedDoll(this);
    }
    /// <summary>
    /// 娃娃移除当前游戏管理器里面
    /// </summary>
    public void RemoveFromGameManager()
    {
        MachineManager.ActiveInstance.RemoveManagedDoll(this);
    }

    void Awake()
    {
        colors.Add(new Color(133f/255,71.0f/255,117.0f/255,128.0f/255));
        InitAppearance();
        // InitPlayerDoll calls into this component, so it has to exist before that call.
        effectItemManager = gameObject.AddComponent<EffectItemManager>();
    }

    public void InitPlayerDollWithoutIdentity(DollData dollData)
    {
        playerDoll = new PlayerDollData(-1);
        PlayerDoll.dollData = dollData;
        InitPlayerDoll(playerDoll);
    }

    public void InitPlayerDoll(PlayerDollData playerDoll)
    {
        this.playerDoll = playerDoll;
        playerDoll.dollData.InitSoundDatas();
        ReadItemData();
        effectItemManager.InitEffectGoByEffectName(PlayerDoll.dollData.effectItemNames, false);
    }

    private void InitAppearance()
    {
        //处理每个渲染模板的穿透自身可见
        var skinRenders = DollUtility.FindeAllRenderers(gameObject);

        for (int i = 0; i < skinRenders.Length; i++)
        {
            var Mats = skinRenders[i].materials;
            for (int j = 0; j < Mats.Length; j++)
            {
                //可见模型， 实现配合自定义ShaderZDepthOff颜色写入，但变透明
                skinRenders[i].materials[j].SetFloat("_StencilComp", (float)UnityEngine.Rendering.CompareFunction.Always);
                // Every material of every renderer gets the stencil compare Always with full read
                // and write masks.
                skinRenders[i].materials[j].SetFloat("_StencilWriteMask", 255);
                skinRenders[i].materials[j].SetFloat("_StencilReadMask", 255);
                // Queue 2000 is Unity's opaque geometry queue.
                skinRenders[i].materials[j].renderQueue = 2000;
            }
        }
    }

    public void InitItemManager(ItemManager itemManager,Animator animator,AnimatorStateInfo stateInfo)
    {
        for (int i = 0; i < animationItemDatas.Count; i++)
        {
            // Each matching entry is applied in turn, so with duplicate names the last one is what
            // the ItemManager keeps.
            if(stateInfo.IsName(animationItemDatas[i].animationName))
            {
                itemManager.AnimItemData = animationItemDatas[i];
                itemManager.InitObjects(animator);
            }
        }
    }


    /// <summary>
    /// 从表格里面读取数据
    /// </summary>
    void ReadItemData()
    {
        // Row format: column 0 is matched against dollData.animationData, column 1 is a semicolon
        // list of child objects to hide, and each later column is one animation; for example
        // 'Dance;Hat|0.2|0.8' gives animation Dance with child Hat active at 0.2 and inactive at
        // 0.8.
        TextAsset textAsset = PersistentMode.instance.AnimatorItemTextAsset;
        List<string> itemDatas = textAsset.text.Split('\n').ToList<string>();
        string itemData = itemDatas.Find(x => { return x.Split(',')[0] == PlayerDoll.dollData.animationData; });
        // With no matching row the doll gets no prop data and hides nothing.
        if (itemData == null) return;
        string[] columns = itemData.Split(',');
        string[] otherItems = columns[1].Split(';');
        for (int i = 0; i < otherItems.Length; i++)
        {
            // transform.Find takes a path under this doll, so names may include slashes for deeper
            // children.
            Transform otherItem = transform.Find(otherItems[i].Trim());
            if (otherItem != null)
            {
                otherItem.gameObject.SetActive(false);
            }
            else
                Debug.Log("道具" + otherItems[i].Trim() + "未找到，检查其是否存在或是否为娃娃的子物体！");
        }
        for (int i = 2; i < columns.Length; i++)
        {
            string data = columns[i];
            if (data == null || data == string.Empty)
                continue;
            string[] datas = data.Trim().Split(';');
            AnimationItemData animationItemData = new AnimationItemData();
            animationItemData.animationName = datas[0];
            for (int k = 1; k < datas.Length; k++)
            {
                string[] result = datas[k].Split('|');
                // Props not found under the doll are left out, so the name and time lists stay the
                // same length.
                if (transform.Find(result[0]) == null)
                {
                    Debug.Log("道具" + result[0] + "不存在或不是娃娃的子物体，不加入道具数据中");
                }
                else
                {
                    animationItemData.itemNames.Add(result[0]);
                    animationItemData.activeTime.Add(float.Parse(result[1]));
                    animationItemData.deactiveTime.Add(float.Parse(result[2]));
                }
            }
            animationItemDatas.Add(animationItemData);
        }
    }
    /// <summary>
    /// 创建泡泡
    /// </summary>
    public void CreateBall()
    {
        //找到蒙皮渲染器
        Bounds bounds = this.skinRenderer.bounds;
        Vector3 size = bounds.size;
        //泡泡的大小要为娃娃渲染器最大边长的比例
        float maxL = Mathf.Max(Mathf.Max(size.x, size.y), size.z);

        Transform target = Instantiate(this.ballPrefab, bounds.center,Quaternion.Euler(0,0,0)).transform;
        target.localScale = Vector3.one * maxL * 1.1f;

        target.SetParent(this.transform.parent);
        // SetParent keeps world pose by default, so the doll keeps its world size as it moves
        // under the bubble's first child; the rescale below then shrinks bubble and doll together.
        this.transform.SetParent(target.GetChild(0));

        //娃娃缩放到原始大小
        target.localScale = Vector3.one * 0.26f;

        Color color = colors[Random.Range(0, colors.Count)];
        target.GetComponent<MeshRenderer>().material.SetColor("_RimColor", color);
        target.GetComponent<BallAppearance>().selfRimColor = color;
        target.GetComponent<BallAppearance>().SetBasicAppearanceGo(PersistentMode.instance.GetRandomBubbleTexture());
        ArrangeSelfBall(target.GetComponent<BallAppearance>());
        target.gameObject.AddComponent<BallVisibleController>();
        SkinnedMeshRenderer[] skinnedMeshRenderers = DollUtility.FindSkinnedMeshRenderers(gameObject);
        DollUtility.TweakDollShaderScale(gameObject, skinnedMeshRenderers);
        target.GetComponent<Rigidbody>().mass = 5.0f;
    }
}
