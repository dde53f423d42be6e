using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

public class ARTests : GameTest
{
    // The device (ARKit stand-in) holds the AR camera 1.4 m above the plane, 30 degrees down: the middle of the screen
    // meets the plane 1.4 / tan 30° ahead.
    static readonly Vector3 ScreenMiddleOnPlane = new Vector3(0f, 0f, 1.4f / Mathf.Tan(30f * Mathf.Deg2Rad));

    static GObject MainUIChild(string name) { return MainUI.Instance.MainUIComp.GetChild(name); }

    // The mode menu: the first tap opens it with that button on top, the second picks the mode once the arrow has turned.
    static void ChooseMode(string button)
    {
        Tap("主界面/n39/" + button);
        Tap("主界面/n39/" + button);
        Step(30);
    }

    // Switches to AR: the scan tip shows and a tap finds no plane until the device has found it (the tap tip).
    static void SwitchToAR(string button, string scanTip)
    {
        ChooseMode(button);
        Assert.Equal(GameMode.AR, GameManager.instance.GMode);
        Assert.True(MainUIChild(scanTip).visible);
        Touch(Screen.width / 2f, Screen.height / 2f);
        Assert.True(GameManager.instance.arMachine == null);
        RunUntil(() => MainUIChild("n27").visible, 3f);
        Assert.False(MainUIChild(scanTip).visible);
    }

    static void PlaceInMiddle()
    {
        Touch(Screen.width / 2f, Screen.height / 2f);
        Assert.True(Vector3.Distance(ScreenMiddleOnPlane, GameManager.instance.arMachine.transform.position) < 1e-3f);
    }

    // The machine's drop brings its claw and ends with its animator off and the game started.
    static void RunUntilDropped(MachineManager machine)
    {
        RunUntil(() => machine.SelfCatcher != null && !machine.GetComponent<Animator>().enabled, 15f);
        Assert.True(GameManager.instance.IsGameStart);
    }

    [Fact]
    public void Switching_to_AR_and_tapping_the_plane_places_the_machine_there_and_switching_back_shows_the_normal_one()
    {
        CatchTests.PastTheGuide(DataFolder);
        FavouritesTests.LogIn();
        CatchTests.ChooseWithoutGuide();
        MachineManager normal = GameManager.instance.normalMachine;
        SwitchToAR("n18", "n25");
        Assert.False(normal.gameObject.activeSelf);

        PlaceInMiddle();
        Transform rig = Camera.main.transform.parent;
        Assert.Equal(Vector3.one, rig.localScale);
        Assert.False(MainUIChild("n27").visible);
        RunUntilDropped(GameManager.instance.arMachine);
        Controller pack = MainUI.Instance.MainUIComp.GetController("c1"), layout = MainUI.Instance.MainUIComp.GetController("c2");
        Assert.Equal(1, pack.selectedIndex);
        Tap("主界面/n37");
        Step(4 * 60);

        ChooseMode("n20");
        Assert.Equal(GameMode.Normal, GameManager.instance.GMode);
        Step();
        Assert.Equal(2, pack.selectedIndex);
        Assert.Equal(1, layout.selectedIndex);
        Assert.DoesNotContain("n37 GButton \"收起\"", HostInput.Dump());
        Assert.True(normal.gameObject.activeSelf);
        Assert.True(GameManager.instance.arMachine == null);
        Assert.Equal(normal, MachineManager.ActiveInstance);
        Assert.Null(Camera.main.transform.parent);
        CatchTests.DragTurnsTheCamera(normal);

        // On a table: the scan tip for tables, a new AR machine, and the camera rig moved out and scaled by 6.5 about
        // the machine, so the machine looks 6.5 times smaller.
        SwitchToAR("n19", "n26");
        Vector3 cameraToMiddle = Camera.main.transform.position - ScreenMiddleOnPlane;
        PlaceInMiddle();
        Assert.Equal(Vector3.one * 6.5f, rig.localScale);
        Step();
        Assert.True(Vector3.Distance(cameraToMiddle * 6.5f, Camera.main.transform.position - ScreenMiddleOnPlane) < 1e-3f);
    }

    // The machine's parts apart from its body (child 0): claw and bubbles (the claw's aiming line follows the claw).
    static Renderer[] Parts(MachineManager machine)
    {
        return Enumerable.Range(1, machine.transform.childCount - 1)
            .SelectMany(i => machine.transform.GetChild(i).GetComponentsInChildren<Renderer>())
            .Where(r => !(r is LineRenderer)).ToArray();
    }

    static Color BodyColor(MachineManager machine)
    {
        return machine.transform.GetChild(0).GetComponentInChildren<SkinnedMeshRenderer>().materials[0].color;
    }

    // A player past the tutorial (its buttons are not hidden) with the AR machine placed and dropped.
    MachineManager PlacedPastTheGuide()
    {
        Directory.CreateDirectory(DataFolder);
        File.WriteAllText(Path.Combine(DataFolder, "taskState.json"), "{\"isGuideComplete\": true}");
        FavouritesTests.LogIn();
        FavouritesTests.Choose(0);
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        SwitchToAR("n18", "n25");
        PlaceInMiddle();
        MachineManager machine = GameManager.instance.arMachine;
        RunUntilDropped(machine);
        return machine;
    }

    // The pick-up button (n37) fades the machine out and pauses play, then offers the put-down button (n32), which
    // brings the machine back where it stood and resumes.
    [Fact]
    public void The_AR_machine_is_picked_up_and_put_down_again()
    {
        MachineManager machine = PlacedPastTheGuide();
        Controller pack = MainUI.Instance.MainUIComp.GetController("c1");
        Assert.Equal(1, pack.selectedIndex);
        Color color = BodyColor(machine);
        // The glass holds a plain material and one with the rim shader, whose rim color comes back after the move.
        SkinnedMeshRenderer glass = machine.transform.GetChild(0).Find("WWJ_wawaji_001_glass").GetComponent<SkinnedMeshRenderer>();
        Material rim = new Material();
        rim.shader = Shader.Find("zendenix/Reflective/Specular_Color/alpha_rim");
        rim.SetColor("_RimColor", Color.cyan);
        glass.materials = new[] { new Material(), rim };

        // About 7 s: the fade (2.8 s), 15 trails 0.2 s apart flying into the button, then 0.8 s.
        Tap("主界面/n37");
        Assert.False(GameManager.instance.IsGameStart);
        Assert.Equal(0, pack.selectedIndex);
        Step(10 * 60);
        Assert.All(Parts(machine), r => Assert.False(r.enabled));
        Assert.Equal(0f, BodyColor(machine).a);

        Tap("主界面/n32");
        RunUntil(() => GameManager.instance.IsGameStart, 10f);
        Assert.All(Parts(machine), r => Assert.True(r.enabled));
        Assert.Equal(1, pack.selectedIndex);
        Assert.Equal(color, BodyColor(machine));
        Assert.Equal(Color.cyan, glass.materials[1].GetColor("_RimColor"));
        Assert.True(Vector3.Distance(ScreenMiddleOnPlane, machine.transform.position) < 1e-3f);
    }

    // Back to normal while the put-down's trails still fly: the AR machine is destroyed, and its trails with it, so
    // none arrives at the gone machine (each such arrival threw, every frame from then on).
    [Fact]
    public void Switching_back_to_normal_while_the_machine_is_put_down_throws_nothing()
    {
        PlacedPastTheGuide();
        Tap("主界面/n37");
        Step(10 * 60);
        Tap("主界面/n32");
        Step(2 * 60);

        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            ChooseMode("n20");
            Step(4 * 60);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Equal(GameMode.Normal, GameManager.instance.GMode);
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
