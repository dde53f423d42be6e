/*
 * Builds machines from the preloaded prefab and controls when placement runs. While placement is
 * enabled, Update passes this object to the current game state's ArrangeDollAndMachine every
 * frame. SpawnMachine adds a MachineManager, makes the new machine the gesture target, stores it
 * as GameManager's normal or AR machine according to the mode, and gives each skinned part a
 * collider on the machine layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.iOS;

public class MachineMaker : MonoBehaviour {

	/// <summary>
	/// EnableArrangeMachine sets this and DisableArrangeMahchine clears it; Update does nothing
	/// while it is false.
	/// </summary>
	bool canArrangeMachine = false;
    /// <summary>
    /// 设置当前机器是否已经被摆放
    /// </summary>
    bool hasArrangeMachine = false;

    public bool HasArrangeMachine
    {
        get
        {
            return hasArrangeMachine;
        }

        private set
        {
            hasArrangeMachine = value;
        }
    }

    public void SetMachineArranged()
    {
        HasArrangeMachine = true;
    }
    /// <summary>
    /// GameManager sets this from the table flag before placement is enabled.
    /// </summary>
    public float scale;
    public List<GameObject> EffectPrefabs { get { return PersistentMode.instance.EffectPrefabs; } }
    AbstractGameState currentGameState;

    //取消检测面的session配置
    ARKitWorldTrackingSessionConfiguration cancelPlaneconfig = new ARKitWorldTrackingSessionConfiguration
    {
        alignment = UnityARAlignment.UnityARAlignmentGravity,
        enableLightEstimation = true,
        getPointCloudData = false,
        planeDetection = UnityARPlaneDetection.None
    };

    public ARKitWorldTrackingSessionConfiguration CancelPlaneconfig
    {
        get
        {
            return cancelPlaneconfig;
        }
    }

    /// <summary>
    /// 预加载的机器预制件
    /// </summary>
    public GameObject MachinePrefab
    {
        get
        {
            return PersistentMode.instance.PreloadMachinePrefab;
        }
    }


    void Update()
    {
        if (canArrangeMachine == false)
        {
            return;
        }

        GameManager.instance.CurrentGameState.ArrangeDollAndMachine(this);
    }


    /// <summary>
    /// 允许摆放机器
    /// </summary>
    public void EnableArrangeMachine()
    {
        canArrangeMachine = true;
    }

    /// <summary>
    /// 禁止摆放机器
    /// </summary>
    public void DisableArrangeMahchine()
    {
        canArrangeMachine = false;
    }

    /// <summary>
    /// 出生一个机器
    /// </summary>
    public GameObject SpawnMachine()
    {
        GameObject machine = Instantiate(MachinePrefab);

        //添加组件
        machine.AddComponent<MachineManager>().Initialize(); //初始化
        GameManager.instance.GetComponent<DollAndMachineHandler>().CurrentMachine = machine.transform;

        //保存
        if (GameManager.instance.GMode == GameMode.Normal)
        {
            GameManager.instance.normalMachine = machine.GetComponent<MachineManager>();
        }
        else
        {
            GameManager.instance.arMachine = machine.GetComponent<MachineManager>();
        }

        //添加碰撞体
        SkinnedMeshRenderer[] renderers = machine.GetComponentsInChildren<SkinnedMeshRenderer>();
        for(int i = 0; i < renderers.Length; i++)
        {
            // Only renderers without a collider get one. Each new collider uses the skinned shared
            // mesh and is moved to the machine layer.
            if (!renderers[i].GetComponent<MeshCollider>())
            {
                renderers[i].gameObject.AddComponent<MeshCollider>();
                renderers[i].GetComponent<MeshCollider>().sharedMesh = renderers[i].sharedMesh;
                renderers[i].gameObject.layer = LayerInfo.MACHINE_LAYER;
            }
        }
        return machine;
    }

    /// <summary>
    /// Instantiates the prefab at the given position with the same collider setup, but adds no
    /// MachineManager, records nothing in GameManager and returns nothing.
    /// </summary>
    public void InitializeMachine(Vector3 position)
    {
        GameObject machine = Instantiate(MachinePrefab, position, Quaternion.identity);
        SkinnedMeshRenderer[] renderers = machine.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            if (!renderers[i].GetComponent<MeshCollider>())
            {
                renderers[i].gameObject.AddComponent<MeshCollider>();
                renderers[i].GetComponent<MeshCollider>().sharedMesh = renderers[i].sharedMesh;
                renderers[i].gameObject.layer = LayerInfo.MACHINE_LAYER;
            }
        }
    }
}
