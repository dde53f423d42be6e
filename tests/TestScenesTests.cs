using System.Globalization;
using System.Linq;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TestScenesTests : GameTest
{
    // A touch across the middle of the screen from x1 to x2 (pixels), then the frames of the page slide.
    static void Drag(float x1, float x2)
    {
        for (int i = 0; i <= 11; i++)
        {
            Input.SetTouch(new Vector2(x1 + (x2 - x1) * Mathf.Min(i, 10) / 10f, 960), i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved);
            Step();
        }
        Step(15);
    }

    // The pages whose dolls are in the orthographic camera's view (item i of the shelf is on page i / 9).
    static int[] PagesInView()
    {
        Camera camera = Camera.main;
        float half = camera.orthographicSize * Screen.width / Screen.height;
        Transform models = Shelf.Instance.models.transform;
        return Enumerable.Range(0, models.childCount).Where(i => Mathf.Abs(models.GetChild(i).position.x - camera.transform.position.x) < half)
            .Select(i => i / 9).Distinct().ToArray();
    }

    [Fact]
    public void The_shelf_pages_forward_and_back_through_its_items_and_zooms_to_a_tapped_doll()
    {
        SceneManager.LoadScene(2);
        Step(2);
        Assert.Equal(129, Shelf.Instance.models.transform.childCount);
        // The 124 dolls added at random come from all three of ShelfTest's prefabs.
        Assert.Equal(3, Enumerable.Range(5, 124).Select(i => Shelf.Instance.models.transform.GetChild(i).name).Distinct().Count());
        Assert.Equal(new[] { 0 }, PagesInView());
        // Dragging left shows the next page, up to the last (129 items: pages 0 to 14); dragging right the previous.
        for (int page = 1; page <= 15; page++)
        {
            Drag(900, 300);
            Assert.Equal(new[] { System.Math.Min(page, 14) }, PagesInView());
        }
        Drag(500, 450);
        Assert.Equal(new[] { 14 }, PagesInView());
        for (int page = 13; page >= -1; page--)
        {
            Drag(300, 900);
            Assert.Equal(new[] { System.Math.Max(page, 0) }, PagesInView());
        }

        // The first doll sits at (213, 1374) on the screen, its collider a little above.
        Touch(213, 1450);
        Step(61);
        Assert.Equal(0.4f, Camera.main.orthographicSize, 3);
        Assert.Equal(Shelf.Instance.models.transform.GetChild(0).position.x, Camera.main.transform.position.x, 3);
        Touch(900, 300);
        Step(61);
        Assert.Equal(1.25f, Camera.main.orthographicSize, 3);
        Assert.True(Camera.main.transform.position.magnitude < 1e-3f);
    }

    [Fact]
    public void The_test_machine_puts_its_dolls_in_bubbles_and_MachineUtility_loads_the_table()
    {
        SceneManager.LoadScene(0);
        Step();
        SceneManager.LoadScene(7);
        Step();
        BallAppearance[] balls = Object.FindObjectOfType<MachineForTest>().GetComponentsInChildren<BallAppearance>();
        Assert.Equal(3, balls.Length);
        Assert.All(balls, b => Assert.True(b.SelfDoll.transform.IsChildOf(b.transform)));

        MachineUtility utility = Object.FindObjectOfType<MachineUtility>();
        // On a system whose decimal mark is a comma (as in de-DE), the table's dot decimals read the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            utility.LoadData();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(new Vector3(0, 1.2f, 0), utility.startEndPos);
        Assert.Equal(new Vector2(0.6f, 0.6f), utility.moveRange);
        Assert.Equal(new Vector2(0.2f, 0.2f), utility.originPos);
        Assert.Equal(new Vector3(0, 0.8f, 0), utility.spawnPos);
        Assert.Equal(0.2f, utility.originLength);
        Assert.Equal(0.6f, utility.extensibleLength);
        Assert.Equal(new Vector3(0.2f, 0.3f, 0.2f), utility.shrinkPos);
        Assert.Equal(new Vector3(0, 0.8f, 0), utility.enlargePos);
    }

    [Fact]
    public void The_special_catcher_shoots_at_the_clicked_doll_reels_it_in_swings_and_cuts_it()
    {
        SceneManager.LoadScene(0);
        Step();
        SceneManager.LoadScene(3);
        Step(2);
        SpecialCatchManager catcher = SpecialCatchManager.instance;
        GameObject ball = GameObject.Find("Ball0");
        // The pick button does nothing before a doll is clicked.
        Tap("主界面/pickBtn");
        Assert.Equal(CatchState.Idle, catcher.currentState);

        // Ball0 at (0.3, 1, 0) is at (789, 960) on the screen.
        Touch(789, 960);
        Tap("主界面/pickBtn");
        Assert.Equal(CatchState.Shooting, catcher.currentState);
        RunUntil(() => catcher.currentState == CatchState.Handling);
        Assert.Same(ball, catcher.catchedObj);
        Assert.NotNull(ball.GetComponent<ConfigurableJoint>());
        Assert.True(MainUI.Instance.MainUIComp.GetChild("cutBtn").visible && !MainUI.Instance.pickBtn.visible);

        Input.SetRightButton(true);
        Step(60);
        Input.SetRightButton(false);
        Assert.True(catcher.amplitude > 20);
        float[] xs = Enumerable.Range(0, 60).Select(i => { Step(); return catcher.ropeEnd.transform.position.x; }).ToArray();
        Assert.True(xs.Min() < -0.02f && xs.Max() > 0.02f);

        // A second tap while the cut reels in cuts nothing more: the buttons switch back once.
        Assert.Null(HostInput.Tap("主界面/cutBtn"));
        Tap("主界面/cutBtn");
        RunUntil(() => catcher.currentState == CatchState.Idle);
        Assert.Null(ball.GetComponent<ConfigurableJoint>());
        Assert.True(MainUI.Instance.pickBtn.visible && !MainUI.Instance.MainUIComp.GetChild("cutBtn").visible);
    }
}
