// The test scenes of the build (outside the game's flow; load them with `scene N` after the launch scene): each
// builder creates the objects and inspector values that its scripts expect.
using System.Linq;
using UnityEngine;

public static class TestScenes
{
    static readonly string[] Dolls = { "WWJ_cangshu_001", "WWJ_huli_001", "WWJ_xiongmao_001" };

    public static void Register()
    {
        EngineHost.RegisterScene(2, "ShelfTest", BuildShelf);
        EngineHost.RegisterScene(3, "SpecialCatch", BuildSpecialCatch);
        EngineHost.RegisterScene(4, "SpecialCatchCylinder", BuildSpecialCatchCylinder);
        EngineHost.RegisterScene(6, "TestTransition", BuildTestTransition);
        EngineHost.RegisterScene(7, "MachineTest", BuildMachineTest);
    }

    static Camera MainCamera(Vector3 position)
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = position;
        return camera.AddComponent<Camera>();
    }

    static GameObject Doll(string name)
    {
        return Resources.Load<GameObject>(ResourcePathInfo.CHARACTAR_PREFAB_PATH + name);
    }

    static MachineData LoadMachineData()
    {
        return JsonUtility.FromJson<MachineData>(Resources.Load<TextAsset>("Config/createrole/MachineData").text);
    }

    // The doll shelf: an orthographic camera at the size that ShelfTest zooms back to, and ShelfTest with its dolls.
    static void BuildShelf()
    {
        Camera camera = MainCamera(Vector3.zero);
        camera.orthographic = true;
        camera.orthographicSize = 1.25f;
        ShelfTest test = new GameObject("ShelfTest").AddComponent<ShelfTest>();
        test.prefabs = Dolls.Select(Doll).ToArray();
        test.prefab1 = test.prefabs[0];
    }

    static void BuildSpecialCatch()
    {
        SpecialCatchManager manager = BuildSpecial<SpecialCatchManager>();
        manager.attenuation = 5f;
    }

    static void BuildSpecialCatchCylinder()
    {
        BuildSpecial<SpecialCatchCylinderManager>();
    }

    // The special catch: a catcher hanging from the top of the machine by its rope (built by its InitRope), the rope
    // start that it shoots from (at rest pointing down) and the rope end; two dolls in trigger balls on the dolls'
    // layer; the game manager's doll handler (the game itself does not run here), the main UI with the pick and cut
    // buttons, and SpecialHandler for the right button.
    static T BuildSpecial<T>() where T : SpecialCatchManager
    {
        MainCamera(new Vector3(0, 1, -2));
        GameObject top = new GameObject("Top");
        top.transform.position = new Vector3(0, 1.6f, 0);
        GameObject catcher = new GameObject("SpecialCatcher");
        catcher.SetActive(false);
        T manager = catcher.AddComponent<T>();
        manager.ropeStart = new GameObject("RopeStart");
        manager.ropeStart.transform.SetParent(catcher.transform);
        manager.ropeStart.transform.rotation = Quaternion.Euler(90, 0, 0);
        manager.ropeStart.AddComponent<Rigidbody>().isKinematic = true;
        manager.ropeEnd = new GameObject("RopeEnd") { layer = 9 };
        manager.ropeEnd.transform.SetParent(catcher.transform);
        manager.ropeEnd.AddComponent<SphereCollider>().radius = 0.02f;
        manager.ropeEnd.AddComponent<Rigidbody>();
        catcher.AddComponent<SpecialHandler>();
        for (int i = 0; i < 2; i++)
        {
            GameObject ball = new GameObject("Ball" + i) { layer = 8 };
            ball.transform.position = new Vector3(i == 0 ? 0.3f : -0.3f, 1f, 0);
            SphereCollider trigger = ball.AddComponent<SphereCollider>();
            trigger.radius = 0.1f;
            trigger.isTrigger = true;
            ball.AddComponent<SpecialBall>();
            Object.Instantiate(Doll(Dolls[i]), ball.transform).transform.localPosition = Vector3.zero;
        }
        GameObject gameManager = new GameObject("GameManager");
        gameManager.SetActive(false);
        gameManager.AddComponent<GameManager>().enabled = false;
        gameManager.AddComponent<DollAndMachineHandler>();
        gameManager.SetActive(true);
        MainUI.Instance.Load();
        catcher.SetActive(true);
        manager.InitRope(top, LoadMachineData());
        return manager;
    }

    static void BuildTestTransition()
    {
        MainCamera(Vector3.zero);
        new GameObject("TestTransition").AddComponent<TestTransition>();
    }

    // The test machine: the machine model with MachineForTest, whose dolls (DollManager with their bubble prefab and
    // renderer) get their bubbles when it awakes, MachineDataGizmos with the machine's data, and MachineUtility.
    static void BuildMachineTest()
    {
        MainCamera(new Vector3(0, 1.6f, 2.6f)).transform.rotation = Quaternion.Euler(25, 180, 0);
        GameObject machine = Object.Instantiate(Resources.Load<GameObject>(ResourcePathInfo.NPC_PREFAB_PATH + "WWJ_wawaji_001"));
        machine.name = "Machine";
        for (int i = 0; i < Dolls.Length; i++)
        {
            GameObject doll = Object.Instantiate(Doll(Dolls[i]), machine.transform);
            doll.transform.localPosition = new Vector3(0.25f * (i - 1), 0.6f, 0);
            DollManager manager = doll.AddComponent<DollManager>();
            manager.ballPrefab = Resources.Load<GameObject>(ResourcePathInfo.NPC_PREFAB_PATH + "WWJ_paopao_001");
            manager.skinRenderer = doll.GetComponentInChildren<SkinnedMeshRenderer>();
        }
        machine.AddComponent<MachineForTest>();
        machine.AddComponent<MachineDataGizmos>().machineData = LoadMachineData();
        new GameObject("MachineUtility").AddComponent<MachineUtility>();
    }
}
