using System.Collections.Generic;
using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

public class CatchTests : GameTest
{
    // The dolls in the machine's bubbles, in spawn order.
    internal static List<string> MachineDolls()
    {
        return GameManager.instance.normalMachine.GetComponentsInChildren<BallAppearance>().Select(b => b.SelfDoll.PlayerDoll.dollData.name).ToList();
    }

    // Moves the bubble into the hole, standing in for the physics that carries it there (the host's put).
    static void PutIntoHole(BallAppearance ball)
    {
        ball.transform.position = GameManager.instance.normalMachine.GetComponentInChildren<GetDollController>().transform.position;
        Step(2);
    }

    // One claw run as the tutorial leads a new player (an arrow, then the catch button, locked until then);
    // it ends with the claw letting go over the hole, after which a bubble reaching the hole is claimed.
    internal static void RunClaw()
    {
        Assert.Null(HostInput.Press("主界面/arrowRight"));
        Step(30);
        Assert.Null(HostInput.Release("主界面/arrowRight"));
        Tap("主界面/pickBtn");
        RunUntil(() => GameManager.instance.CanGetDoll, 20f);
    }

    // The bubble reaches the hole, CaughtUI shows the doll and its confirm flies it to the hatchery button.
    internal static void Claim(BallAppearance ball)
    {
        PutIntoHole(ball);
        RunUntil(() => CaughtUI.Instance.isInCaughtUI);
        RunUntil(() => HostInput.Tap("抓取后界面/confirmBtn") == null);
        RunUntil(() => !CaughtUI.Instance.isInCaughtUI && MainUI.Instance.hatcheryButton.visible);
    }

    // A player past the tutorial, as its last step leaves the save: the guide complete, the return task done.
    internal static void PastTheGuide(string folder)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "taskState.json"), "{\"isGuideComplete\":true}");
        File.WriteAllText(Path.Combine(folder, "guide.json"), "{\"taskIDs\":[9],\"taskProcessIndexes\":[1]}");
    }

    // Without the tutorial the favourites' submit button shows once the player has browsed to the last doll.
    internal static void ChooseWithoutGuide()
    {
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        Tap("xunquwawa1/n5/0/n3");
        RunUntil(() => HostInput.Tap("xunquwawa1/n12") != null || HostInput.Tap("xunquwawa1/n6") == null);
        Step();
        Tap("带动效的弹窗/n0/n0");
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
    }

    [Fact]
    public void A_bubble_reaching_the_hole_after_a_claw_run_goes_to_the_unhatched_inventory_and_leaves_the_machine()
    {
        FavouritesTests.LogIn();
        FavouritesTests.Choose(0);
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        MachineManager machine = GameManager.instance.normalMachine;
        List<string> dolls = MachineDolls();
        BallAppearance ball = machine.GetComponentsInChildren<BallAppearance>()[0];
        string doll = dolls[0];

        // No claw run yet (CanGetDoll false): the bubble goes back to the spawn point and nothing is sent.
        PutIntoHole(ball);
        Assert.Equal(machine.MachineD.spawnPos, ball.transform.localPosition);
        Assert.False(MessageWaitingUIManager.Instance.IsWaiting);

        RunClaw();
        Claim(ball);
        Assert.Equal(dolls.Count - 1, machine.GetManagedDollsNum());
        Assert.Equal(dolls.Count - 1, PersistentMode.instance.reservedDollsManager.Count);
        UnhatchedDollData caught = PersistentMode.instance.PlayerData.unhatchedInventoryData.GetUnhatchedPlayerDollByName(doll);
        Assert.Equal(1, caught.Count);
        Assert.True(caught.IsNew);

        // The server kept both: the next login has the doll unhatched and the machine without it.
        dolls.RemoveAt(0);
        Restart();
        FavouritesTests.LogIn();
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        Assert.Equal(dolls, MachineDolls());
        Assert.Equal(1, PersistentMode.instance.PlayerData.unhatchedInventoryData.GetUnhatchedPlayerDollByName(doll).Count);
    }

    [Fact]
    public void The_refresh_button_rerolls_the_dolls_and_the_next_login_returns_the_new_ones()
    {
        PastTheGuide(DataFolder);
        FavouritesTests.LogIn();
        ChooseWithoutGuide();
        Tap("主界面/n36");
        Assert.False(GameManager.instance.IsGameStart);
        RunUntil(() => GameManager.instance.IsGameStart && !MessageWaitingUIManager.Instance.IsWaiting, 15f);
        List<string> dolls = MachineDolls();
        Assert.Equal(PersistentMode.instance.spawnedNum, dolls.Count);

        Restart();
        FavouritesTests.LogIn();
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        Assert.Equal(dolls, MachineDolls());
    }

    // Pushing into a wall slides the claw along it toward where the arrow points; with the camera turned round the
    // machine the arrows push aslant, and the claw must still stay inside the machine's range and end on the side
    // the arrow points to on the screen.
    [Fact]
    public void The_arrows_move_the_claw_their_way_within_the_machine_range_however_the_camera_is_turned()
    {
        FavouritesTests.LogIn();
        FavouritesTests.Choose(0);
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        MachineManager machine = GameManager.instance.normalMachine;
        Vector2 half = machine.MachineD.moveRange * 0.5f;
        foreach (float angle in new[] { 0f, 40f, -70f })
        {
            Camera.main.transform.RotateAround(machine.transform.position, Vector3.up, angle);
            Vector3 ahead = Vector3.ProjectOnPlane(Camera.main.transform.forward, Vector3.up).normalized;
            Vector3 right = Vector3.Cross(Vector3.up, ahead);
            foreach (KeyValuePair<string, Vector3> arrow in new Dictionary<string, Vector3> { { "arrowRight", right }, { "arrowUp", ahead }, { "arrowLeft", -right } })
            {
                Assert.Null(HostInput.Press("主界面/" + arrow.Key));
                for (int i = 0; i < 240; i++)
                {
                    Step();
                    Vector3 p = machine.ZhuQingTingTrans.localPosition;
                    Assert.True(Mathf.Abs(p.x) <= half.x + 1e-3f && Mathf.Abs(p.z) <= half.y + 1e-3f, angle + "° " + arrow.Key + ": " + p);
                }
                Assert.Null(HostInput.Release("主界面/" + arrow.Key));
                Vector3 offset = machine.ZhuQingTingTrans.position - machine.transform.position;
                Assert.True(Vector3.Dot(offset, arrow.Value) > 0.25f, angle + "° " + arrow.Key + " ended at " + offset);
            }
        }
    }

    // A drag across the screen turns the camera about the machine, at the same distance.
    internal static void DragTurnsTheCamera(MachineManager machine)
    {
        Transform cam = Camera.main.transform;
        Vector3 cameraAt = cam.position;
        float distance = Vector3.Distance(cameraAt, machine.transform.position);
        Input.SetTouch(new Vector2(540f, 700f), TouchPhase.Began);
        Step();
        for (int i = 1; i <= 10; i++)
        {
            Input.SetTouch(new Vector2(540f + 26f * i, 700f), TouchPhase.Moved);
            Step();
        }
        Input.SetTouch(new Vector2(800f, 700f), TouchPhase.Ended);
        Step();
        Assert.True(Vector3.Distance(cameraAt, cam.position) > 0.1f);
        Assert.Equal(distance, Vector3.Distance(cam.position, machine.transform.position), 3);
    }

    // The catch scene's gestures: a drag across the machine turns the camera about it, a touch on a bubble selects it
    // and a touch on empty screen clears the selection.
    [Fact]
    public void A_drag_turns_the_camera_about_the_machine_and_a_touch_selects_a_bubble_or_clears_the_selection()
    {
        PastTheGuide(DataFolder);
        FavouritesTests.LogIn();
        ChooseWithoutGuide();
        MachineManager machine = GameManager.instance.normalMachine;
        DragTurnsTheCamera(machine);

        DollAndMachineHandler handler = GameManager.instance.GetComponent<DollAndMachineHandler>();
        BallAppearance ball = machine.GetComponentInChildren<BallAppearance>();
        Vector2 at = ScreenPoint(ball.transform.position);
        Touch(at.x, at.y);
        Assert.Same(ball.gameObject, handler.GetSelectedObj());
        Assert.Same(ball, machine.SelfCatcher.currentSelectedBall);
        // A touch that does not move on the selected bubble turns its doll by nothing, also where the dot of the two
        // equal directions rounds just above 1 (as it does at this point).
        Quaternion turn = ball.transform.GetChild(0).rotation;
        Touch(at.x - 40f, at.y - 30f);
        Assert.Equal(turn, ball.transform.GetChild(0).rotation);
        Touch(Screen.width / 2f, Screen.height - 10f);
        Assert.Null(handler.GetSelectedObj());
    }

    // The grip is decided per catch: over many catches the rate stays at the machine's chance while runs are
    // damped both ways; the tutorial's catch always grips.
    [Fact]
    public void The_chance_controller_keeps_the_catch_rate_at_the_chance_and_the_guide_catch_always_grips()
    {
        foreach (float chance in new[] { 0.25f, 0.5f, 0.75f })
        {
            CatchChanceController controller = new CatchChanceController(chance);
            int caught = 0;
            for (int i = 0; i < 20000; i++)
            {
                controller.DoRandom();
                caught += controller.CanCatch ? 1 : 0;
            }
            Assert.InRange(caught / 20000f, chance - 0.02f, chance + 0.02f);
        }
        TaskState.Instance.canDirectCatch = true;
        CatchChanceController guided = new CatchChanceController(0.1f);
        for (int i = 0; i < 100; i++)
        {
            guided.DoRandom();
            Assert.True(guided.CanCatch);
        }
    }
}
