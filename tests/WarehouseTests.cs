using System.Collections.Generic;
using System.Linq;
using Dollmachine;
using FairyGUI;
using Xunit;

public class WarehouseTests : GameTest
{
    static PlayerData Player { get { return PersistentMode.instance.PlayerData; } }

    static bool NewMark { get { return GRoot.inst.GetChild("仓库").asCom.GetChild("dollList").asList.GetChildAt(0).asCom.GetChild("new").visible; } }

    static GList Copies { get { return TipUIManager.Instance.TipComp.GetChild("n7").asCom.GetChild("n8").asList; } }

    // A player past the tutorial catches `count` dolls of one kind (the machine rerolled until it holds so many) and
    // puts them in the hatcheries; returns the doll's name.
    internal static string CatchAndHatch(string folder, int count)
    {
        CatchTests.PastTheGuide(folder);
        FavouritesTests.LogIn();
        CatchTests.ChooseWithoutGuide();
        List<BallAppearance> balls = null;
        for (int i = 0; balls == null; i++)
        {
            Assert.True(i < 40, "no machine with " + count + " bubbles of one doll");
            balls = GameManager.instance.normalMachine.GetComponentsInChildren<BallAppearance>()
                .GroupBy(b => b.SelfDoll.PlayerDoll.dollData.name).Where(g => g.Count() >= count).Select(g => g.Take(count).ToList()).FirstOrDefault();
            if (balls == null)
            {
                Tap("主界面/n36");
                RunUntil(() => GameManager.instance.IsGameStart && !MessageWaitingUIManager.Instance.IsWaiting, 15f);
            }
        }
        DollData doll = balls[0].SelfDoll.PlayerDoll.dollData;
        CatchTests.RunClaw();
        foreach (BallAppearance ball in balls)
            CatchTests.Claim(ball);
        Tap("主界面/n38");
        Tap("孵化仓/" + doll.theme);
        for (int i = 1; i <= count; i++)
        {
            HatcheryTests.HatchFirstDoll();
            RunUntil(() => Player.hatcheryInventoryData.GetHatchingHatcheryCount() == i && !TipUIManager.Instance.HasActivePanel);
        }
        return doll.name;
    }

    // The speed-up finishes a hatchery; the hatch-end panel's confirm flies the doll to the warehouse button.
    internal static void SpeedUp(int hatchery)
    {
        Tap("孵化仓/n37/" + (HatchHouseUIManager.offset + hatchery) + "/n5");
        Tap("弹框/accelerate/n2");
        RunUntil(() => HostInput.Tap("孵化成功/n18") == null);
        RunUntil(() => GRoot.inst.GetChild("孵化成功") == null);
    }

    // From the hatchery: the warehouse, and the panel of its first doll's copies.
    static void OpenCopies()
    {
        Tap("孵化仓/n21");
        Tap("仓库/dollList/0");
        RunUntil(() => TipUIManager.Instance.CurrentPanelController is WareHousePanelController);
    }

    // Opens a copy's row (seen: a new one is reported) and, when asked, taps its put-in-the-homeland button.
    static void OpenRow(int row, bool put)
    {
        Tap("弹框/n7/n8/" + row + "/n21");
        Step(40);
        if (put)
            Tap("弹框/n7/n8/" + row + "/n5");
    }

    // The warehouse list at login has no doll ids: opening a doll asks the server for its copies, so two copies
    // loaded at login go home under their own ids.
    [Fact]
    public void Dolls_put_in_the_homeland_leave_the_warehouse_and_the_next_login_returns_them_at_home()
    {
        string doll = CatchAndHatch(DataFolder, 2);
        SpeedUp(0);
        SpeedUp(1);
        Restart();
        FavouritesTests.LogIn();
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        Tap("主界面/n38");
        OpenCopies();
        for (int put = 1; put <= 2; put++)
        {
            OpenRow(0, true);
            RunUntil(() => Player.homelandInventoryData.GetHomeDollDict.Count == put && Copies.numItems == 2 - put);
        }
        RunUntil(() => !TipUIManager.Instance.HasActivePanel);
        Assert.Empty(Player.warehouseInventoryData.DollNameList);
        Assert.Equal(0, GRoot.inst.GetChild("仓库").asCom.GetChild("dollList").asList.numItems);
        List<int> ids = Player.homelandInventoryData.GetHomeDollDict.Keys.OrderBy(id => id).ToList();
        Assert.Equal(2, ids.Distinct().Count(id => id > 0));
        Assert.All(Player.homelandInventoryData.GetHomeDollDict.Values, d => Assert.Equal(doll, d.dollData.name));

        Restart();
        FavouritesTests.LogIn();
        Assert.Equal(ids, Player.homelandInventoryData.GetHomeDollDict.Keys.OrderBy(id => id));
        Assert.Empty(Player.warehouseInventoryData.DollNameList);
    }

    [Fact]
    public void With_the_homeland_full_putting_a_doll_opens_the_full_prompt_sends_nothing_and_keeps_it_in_the_warehouse()
    {
        string doll = CatchAndHatch(DataFolder, 1);
        SpeedUp(0);
        // The homeland holds as many dolls as its HomeData allows.
        Player.GetHomeDataDict["森林"].dollMaxCount = Player.homelandInventoryData.GetHomeDollDict.Count;
        int replies = 0;
        NetworkManager.Instance.RegisterMessageProcessor(1014, (id, sequence, offset) => replies++);
        OpenCopies();
        OpenRow(0, true);
        Assert.True(TipUIManager.Instance.CurrentPanelController is TiShiPanelController);
        Assert.Equal("家园已经满啦！需要前往家园收起一些吗？", TipUIManager.Instance.TipComp.GetChild("tishi").asCom.GetChild("n2").text);
        Step(30);
        Assert.Equal(0, replies);
        Assert.False(MessageWaitingUIManager.Instance.IsWaiting);
        Assert.Equal(new[] { doll }, Player.warehouseInventoryData.DollNameList);
        Assert.Empty(Player.homelandInventoryData.GetHomeDollDict);
    }

    // The server refuses a put of a doll that has left its warehouse (put home from another device first): the doll
    // stays, and the panel closes again.
    [Fact]
    public void A_put_the_server_refuses_keeps_the_doll_in_the_warehouse_and_the_panel_closes_again()
    {
        string doll = CatchAndHatch(DataFolder, 1);
        SpeedUp(0);
        OpenCopies();
        bool elsewhere = false;
        NetworkManager.Instance.RegisterMessageProcessor(1014, (id, sequence, offset) => elsewhere = true);
        LoginTests.Send(1013, new MsgReqLayToHomeland { Uid = PersistentMode.instance.Guid, DollName = doll, DollID = -1 });
        RunUntil(() => elsewhere);
        OpenRow(0, true);
        RunUntil(() => !MessageWaitingUIManager.Instance.IsWaiting);
        Assert.Equal(new[] { doll }, Player.warehouseInventoryData.DollNameList);
        Assert.Empty(Player.homelandInventoryData.GetHomeDollDict);
        Tap("弹框/n7/n6");
        Assert.False(TipUIManager.Instance.HasActivePanel);
    }

    // The list marks a doll new until every copy of it is seen, copies hatched after the warehouse loaded the doll's
    // copies too.
    [Fact]
    public void The_warehouse_marks_a_doll_new_until_each_copy_is_seen_also_copies_hatched_after_it_loaded_the_doll()
    {
        CatchAndHatch(DataFolder, 3);
        SpeedUp(0);
        OpenCopies();
        OpenRow(0, false);
        Tap("弹框/n7/n6");
        Assert.False(NewMark);
        Tap("仓库/backBtn");
        SpeedUp(1);
        SpeedUp(2);
        OpenCopies();
        Assert.True(NewMark);
        OpenRow(0, false);
        Assert.True(NewMark);
        OpenRow(1, false);
        Assert.False(NewMark);
    }

    // A long press on an opened row's skill icon shows that skill over the doll's panel; the mask goes back to it, and
    // a tap on another row opens that one.
    [Fact]
    public void A_long_press_on_a_skill_icon_shows_the_skill_and_a_tap_on_the_mask_returns_to_the_doll_panel()
    {
        CatchAndHatch(DataFolder, 2);
        SpeedUp(0);
        SpeedUp(1);
        OpenCopies();
        OpenRow(0, false);
        Assert.Null(HostInput.Press("弹框/n7/n8/0/n36"));
        Step(2 * 60);
        Assert.Null(HostInput.Release("弹框/n7/n8/0/n36"));
        Step(2);
        GComponent skill = TipUIManager.Instance.TipComp.GetChild("n8").asCom;
        Assert.True(skill.visible);
        Assert.Equal("技能1", skill.GetChild("n9").text);
        Assert.Equal("这是技能1的描述", skill.GetChild("n10").text);
        Tap("弹框/mask");
        Assert.True(TipUIManager.Instance.CurrentPanelController is WareHousePanelController);
        Assert.True(TipUIManager.Instance.TipComp.GetChild("n7").visible);
        OpenRow(1, false);
        Assert.Equal(1, Copies.GetChildAt(1).asCom.GetController("c1").selectedIndex);
    }
}
