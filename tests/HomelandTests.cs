using System.Collections.Generic;
using System.Linq;
using Dollmachine;
using FairyGUI;
using UnityEngine;
using Xunit;

public class HomelandTests : GameTest
{
    static GComponent Home { get { return GRoot.inst.GetChild("家园").asCom; } }

    // A player past the tutorial whose earlier runs put these dolls in the homeland (caught, hatched at once, laid
    // home), logged in again with the machine started.
    void LogInWithHomeDolls(params string[] dolls)
    {
        CatchTests.PastTheGuide(DataFolder);
        FavouritesTests.LogIn();
        string guid = PersistentMode.instance.Guid;
        Restart();
        LoginTests.Connect();
        int laid = 0;
        NetworkManager.Instance.RegisterMessageProcessor(1014, (id, sequence, offset) => laid++);
        foreach (string doll in dolls)
        {
            LoginTests.Send(1005, new MsgReqCatchDoll { Uid = guid, Name = doll, Flag = true });
            LoginTests.Send(1007, new MsgReqHatchDoll { Uid = guid, Name = doll, Time = 0 });
            LoginTests.Send(1009, new MsgReqHatchEnd { Uid = guid, DollName = doll, DollID = -1 });
            LoginTests.Send(1013, new MsgReqLayToHomeland { Uid = guid, DollName = doll, DollID = -1 });
        }
        LoginTests.RunNetworkUntil(() => laid == dolls.Length);
        Restart();
        FavouritesTests.LogIn();
        CatchTests.ChooseWithoutGuide();
    }

    [Fact]
    public void Entering_the_homeland_sets_the_home_dolls_about_and_back_returns_to_the_hatchery_with_the_machine_shown()
    {
        LogInWithHomeDolls("仓鼠", "企鹅");
        Transform machine = MachineManager.ActiveInstance.transform;
        Vector3 machineAt = machine.position, cameraAt = Camera.main.transform.position;
        float fov = Camera.main.fieldOfView;
        Tap("主界面/n38");
        Tap("孵化仓/n20");

        HomeData data = PersistentMode.instance.PlayerData.GetHomeDataDict["森林"];
        Assert.NotEqual(machineAt, machine.position);
        Assert.Equal(data.cameraInitialPosition, Camera.main.transform.position);
        Assert.Equal(data.homeInitialFov, Camera.main.fieldOfView);
        List<GameObject> dolls = HomeController.Instance.dollObjList;
        Assert.Equal(new[] { "仓鼠", "企鹅" }, dolls.Select(d => d.GetComponent<DollBehaviourController>().pdd.dollData.name).OrderBy(n => n == "企鹅"));
        Vector3 home = dolls[0].transform.parent.position;
        Assert.Equal(data.homeInitialPosition, home);
        Vector3[] start = dolls.Select(d => d.transform.position).ToArray();
        // They walk (on the home's ground), rest or idle in turn, each within its wander radius of the home.
        for (int second = 0; second < 120 && dolls.Select(d => d.transform.position).SequenceEqual(start); second++)
            Step(60);
        Assert.False(dolls.Select(d => d.transform.position).SequenceEqual(start));
        foreach (GameObject doll in dolls)
        {
            Assert.Equal(0f, doll.transform.position.y, 3);
            Vector3 off = doll.transform.position - home;
            Assert.True(new Vector3(off.x, 0f, off.z).magnitude <= doll.GetComponent<DollBehaviourController>().pdd.dollData.aiData.wanderRadius + 0.01f);
        }

        Tap("家园/n3");
        Assert.Null(HomeController.Instance);
        Assert.Null(GRoot.inst.GetChild("家园"));
        Assert.True(dolls.All(d => d == null));
        Assert.Equal(machineAt, machine.position);
        Assert.Equal(cameraAt, Camera.main.transform.position);
        Assert.Equal(fov, Camera.main.fieldOfView);
        Assert.Equal(GameScene.HatcheryScene, GameManager.instance.CurrentGameScene);
        Assert.NotNull(GRoot.inst.GetChild("孵化仓"));
    }

    // From the warehouse: a tapped doll stops and opens its card (the catch scene's doll gestures keep out of the
    // homeland), closing the card sets it going again; the mode menu switches the home to table AR and back to
    // normal; back returns to the warehouse.
    [Fact]
    public void In_the_homeland_a_tapped_doll_opens_its_card_the_mode_menu_switches_to_AR_and_back_returns_to_the_warehouse()
    {
        LogInWithHomeDolls("熊猫");
        Tap("主界面/n38");
        Tap("孵化仓/n21");
        Tap("仓库/homeBtn");
        GameObject doll = HomeController.Instance.dollObjList[0];
        DollBehaviourController behaviour = doll.GetComponent<DollBehaviourController>();
        Vector2 at = ScreenPoint(doll.transform.TransformPoint(doll.GetComponent<BoxCollider>().center));
        Touch(at.x, at.y);
        Assert.True(Home.GetChild("n21").visible);
        Assert.Equal("熊猫", Home.GetChild("n21").asCom.GetChild("name").text);
        Assert.Equal(HomeDollState.Select, behaviour.curDollState);
        // A drag over it leaves it as it is (the catch scene's gestures turn a selected bubble's doll).
        Quaternion body = doll.transform.GetChild(0).rotation;
        Input.SetTouch(at, TouchPhase.Began);
        Step();
        Input.SetTouch(at + new Vector2(20f, 0f), TouchPhase.Moved);
        Step();
        Input.SetTouch(at + new Vector2(20f, 0f), TouchPhase.Ended);
        Step();
        Assert.Equal(body, doll.transform.GetChild(0).rotation);
        Tap("家园/n21/close");
        Assert.False(Home.GetChild("n21").visible);
        Assert.NotEqual(HomeDollState.Select, behaviour.curDollState);

        Tap("家园/n18/n19");
        Tap("家园/n18/n19");
        RunUntil(() => PersistentMode.instance.gameMode == GameMode.AR);
        Assert.True(PersistentMode.instance.IsOnTable);
        Assert.Same(CameraController.Instance.arCameraParent.GetChild(0).GetComponent<Camera>(), Camera.main);
        Tap("家园/n18/n19");
        Tap("家园/n18/n20");
        RunUntil(() => PersistentMode.instance.gameMode == GameMode.Normal);
        Assert.Same(CameraController.Instance.normalCamera.GetComponent<Camera>(), Camera.main);

        Tap("家园/n3");
        Assert.Equal(GameScene.WarehouseScene, GameManager.instance.CurrentGameScene);
        Assert.NotNull(GRoot.inst.GetChild("仓库"));
    }
}
