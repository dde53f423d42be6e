using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

public class GuideTests : GameTest
{
    static string Tip(int task, int step)
    {
        return PersistentMode.instance.taskManager.tasks[task].taskData.descriptions[step];
    }

    static string GuideText
    {
        get { return GuideUIManager.Instance.guideComp == null ? null : GuideUIManager.Instance.guideComp.GetChild("n2").text; }
    }

    // Step 0's hint and the finger are both this component.
    static int Fingers()
    {
        return Enumerable.Range(0, GRoot.inst.numChildren).Count(i => GRoot.inst.GetChildAt(i).name == "提示按钮");
    }

    // The finger is shown with its centre on the target (its rectangle, edges included).
    static void AssertFingerOn(GObject target)
    {
        GComponent finger = GuideMaskManager.Instance.FingerComp;
        Assert.Same(GRoot.inst, finger.parent);
        Vector2 centre = finger.LocalToGlobal(new Vector2(finger.width / 2, finger.height / 2));
        Vector2 a = target.LocalToGlobal(Vector2.zero), b = target.LocalToGlobal(new Vector2(target.width, target.height));
        Assert.InRange(centre.x, a.x - 1, b.x + 1);
        Assert.InRange(centre.y, a.y - 1, b.y + 1);
    }

    static GObject At(string path)
    {
        GObject o = GRoot.inst;
        foreach (string name in path.Split('/'))
            o = o.asCom.GetChild(name) ?? o.asCom.GetChildAt(int.Parse(name));
        return o;
    }

    // Shown but untouchable (a tap reaches nothing).
    static void AssertLocked(params string[] paths)
    {
        foreach (string path in paths)
        {
            Assert.True(At(path).visible, path);
            Assert.Equal(path + " is hidden or takes no touch", HostInput.Tap(path));
        }
    }

    static void AssertHidden(params string[] paths)
    {
        foreach (string path in paths)
            Assert.False(At(path).visible, path);
    }

    TaskFileData Saved()
    {
        return JsonUtility.FromJson<TaskFileData>(File.ReadAllText(Path.Combine(DataFolder, "guide.json")));
    }

    [Fact]
    public void A_new_player_starts_at_task_1_whose_like_steps_lead_to_task_2_saved_and_resumed_at_the_next_start()
    {
        FavouritesTests.LogIn();
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        Assert.Equal(1, GuideUIManager.Instance.CurGuideId);
        Assert.Equal(Tip(1, 0), GuideText);
        AssertFingerOn(FavouritePanelUI.Instance.upperDollsList.GetChildAt(0).asCom.GetChild("n3"));
        Tap("xunquwawa1/n5/0/n3");
        Assert.Equal(Tip(1, 1), GuideText);
        Tap("xunquwawa1/n6");
        Assert.Equal(Tip(1, 2), GuideText);
        AssertFingerOn(FavouritePanelUI.Instance.resultConfirmButton);
        Tap("带动效的弹窗/n0/n0");
        RunUntil(() => GuideText == Tip(2, 0), 15f);
        Assert.Equal(2, GuideUIManager.Instance.CurGuideId);
        Assert.Equal(new[] { 2 }, Saved().taskIDs);
        Assert.Equal(new[] { 0 }, Saved().taskProcessIndexes);

        Restart();
        FavouritesTests.LogIn();
        RunUntil(() => GuideText == Tip(2, 0), 15f);
        Assert.Equal(2, GuideUIManager.Instance.CurGuideId);
        AssertFingerOn(MainUI.Instance.arrowRight);

        // The panel's button folds its text away and unfolds it again.
        GObject text = GuideUIManager.Instance.guideComp.GetChild("n2");
        Step(40);
        Tap("task/n5");
        Step(40);
        Assert.Equal(0, text.alpha);
        Tap("task/n5");
        Step(40);
        Assert.Equal(1, text.alpha);
    }

    // The like panel shown again after a return to the login screen (the reconnect prompt's button) runs step 0 again.
    [Fact]
    public void A_return_to_the_login_screen_at_the_first_step_leaves_no_hint_behind()
    {
        FavouritesTests.LogIn();
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        Assert.Equal(2, Fingers());
        NetworkManager.Instance.Disconnect();
        FavouritesTests.LogIn();
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        Assert.Equal(2, Fingers());
        FavouritesTests.Choose(0);
        RunUntil(() => GuideText == Tip(2, 0), 15f);
        Assert.Equal(1, Fingers());
        AssertFingerOn(MainUI.Instance.arrowRight);
    }

    // Each step hides or locks what the player must not use yet, and the finger is on the one button to tap.
    [Fact]
    public void Each_step_locks_all_but_the_button_the_finger_points_at_until_the_return_from_the_hatchery_ends_the_guide()
    {
        FavouritesTests.LogIn();
        FavouritesTests.Choose(0, 1, 2);
        RunUntil(() => GuideText == Tip(2, 0), 15f);
        AssertHidden("主界面/n36", "主界面/n37", "主界面/n38");
        AssertLocked("主界面/pickBtn");
        AssertFingerOn(At("主界面/arrowRight"));

        Assert.Null(HostInput.Press("主界面/arrowRight"));
        Step(30);
        Assert.Null(HostInput.Release("主界面/arrowRight"));
        Assert.Equal(Tip(2, 1), GuideText);
        AssertFingerOn(At("主界面/pickBtn"));
        Tap("主界面/pickBtn");
        RunUntil(() => GameManager.instance.CanGetDoll, 20f);
        // The hatchery lists the caught doll under its theme's tab, the first tab the forest's (the three liked).
        CatchTests.Claim(GameManager.instance.normalMachine.GetComponentsInChildren<BallAppearance>().First(b => b.SelfDoll.PlayerDoll.dollData.theme == "森林"));
        RunUntil(() => GuideMaskManager.Instance.FingerComp.parent == GRoot.inst);
        Assert.Equal(Tip(2, 2), GuideText);
        Assert.Equal(new[] { 2 }, Saved().taskProcessIndexes);

        // Resumed at the next start inside the task, at the step saved.
        Restart();
        FavouritesTests.LogIn();
        RunUntil(() => GuideText == Tip(2, 2), 15f);
        AssertLocked("主界面/arrowUp", "主界面/arrowDown", "主界面/arrowLeft", "主界面/arrowRight", "主界面/pickBtn");
        AssertFingerOn(At("主界面/n38"));

        Tap("主界面/n38");
        Assert.Equal(Tip(3, 0), GuideText);
        AssertLocked("孵化仓/returnButton");
        AssertHidden("孵化仓/n20", "孵化仓/n21");
        AssertFingerOn(At("孵化仓/dollList/0"));
        Tap("孵化仓/dollList/0");
        RunUntil(() => TipUIManager.Instance.CurrentPanelController is DollInfoPanelController);
        Assert.Equal(Tip(3, 1), GuideText);
        AssertLocked("弹框/doll_info/close");
        AssertFingerOn(At("弹框/doll_info/hatchButton"));
        Tap("弹框/doll_info/hatchButton");

        // The speed-up waits for the hatch animation; then only the free speed-up takes a tap.
        RunUntil(() => PersistentMode.instance.taskManager.tasks[3].taskData.currentProcessIndex == 2 && !HatchHouseUIManager.Instance.disableClickAccButton);
        string accelerate = "孵化仓/n37/" + HatchHouseUIManager.offset + "/n5";
        AssertFingerOn(At(accelerate));
        Tap(accelerate);
        AssertLocked("弹框/accelerate/n1", "弹框/accelerate/n3");
        AssertFingerOn(At("弹框/accelerate/n2"));
        Tap("弹框/accelerate/n2");
        RunUntil(() => GRoot.inst.GetChild("孵化成功") != null);
        RunUntil(() => HostInput.Tap("孵化成功/n18") == null);
        RunUntil(() => At("孵化仓/n21").visible);
        Assert.Equal(Tip(3, 3), GuideText);
        AssertLocked("孵化仓/returnButton");
        AssertFingerOn(At("孵化仓/n21"));
        Tap("孵化仓/n21");
        Assert.Equal(9, GuideUIManager.Instance.CurGuideId);
        Assert.Equal(Tip(9, 0), GuideText);
        Assert.Null(GuideMaskManager.Instance.FingerComp.parent);

        // Back from the warehouse the hatchery's return button is open; home and warehouse show but take no tap.
        Tap("仓库/backBtn");
        AssertLocked("孵化仓/n20", "孵化仓/n21");
        AssertFingerOn(At("孵化仓/returnButton"));
        Tap("孵化仓/returnButton");
        Assert.Null(GuideText);
        Assert.Null(GuideMaskManager.Instance.FingerComp.parent);
        Assert.True(At("主界面/n36").visible);
        Assert.Equal(new[] { 9 }, Saved().taskIDs);
        Assert.Equal(new[] { 1 }, Saved().taskProcessIndexes);

        // The tutorial is over for good: the next start shows no guide and every button.
        Restart();
        FavouritesTests.LogIn();
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        Step(90);
        Assert.Null(GuideText);
        Assert.True(At("主界面/n36").visible && At("主界面/n38").visible);
        Tap("主界面/n38");
        Tap("孵化仓/returnButton");
        Assert.True(GameManager.instance.CurrentGameScene == GameScene.CatchScene);
    }
}
