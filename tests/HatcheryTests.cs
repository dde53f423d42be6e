/*
 * Tests the hatchery with a player set up through the favourites and catch helpers. In the first
 * test, a caught doll goes into hatchery 0 with its full countdown and is finished with the
 * speed-up. It then has to be in the warehouse, both at once and after a restart. In the second
 * test, three dolls fill the three hatcheries and a fourth hatch attempt shows the full prompt and
 * gets no reply. Persistence is checked by Restart followed by LogIn, which rebuilds PlayerData
 * from what the server kept.
 */
using FairyGUI;
using Xunit;

public class HatcheryTests : GameTest
{
    /// <summary>
    /// This reads PersistentMode.instance on every use, so after Restart it gives the new
    /// instance's data, not the one from before.
    /// </summary>
    static PlayerData Player { get { return PersistentMode.instance.PlayerData; } }

    // Taps the doll first in the unhatched list (a new one goes through 1021 first) and its hatch button.
    internal static void HatchFirstDoll()
    {
        Tap("孵化仓/dollList/0");
        // The hatch button exists only once the doll info panel is the current tip panel.
        RunUntil(() => TipUIManager.Instance.CurrentPanelController is DollInfoPanelController);
        Tap("弹框/doll_info/hatchButton");
    }

    [Fact]
    public void A_caught_doll_hatches_with_its_countdown_and_finishing_it_moves_it_to_the_warehouse_for_the_next_login()
    {
        FavouritesTests.LogIn();
        FavouritesTests.Choose(0);
        RunUntil(() => GameManager.instance.IsGameStart, 15f);
        CatchTests.RunClaw();
        BallAppearance ball = GameManager.instance.normalMachine.GetComponentsInChildren<BallAppearance>()[0];
        DollData doll = ball.SelfDoll.PlayerDoll.dollData;
        CatchTests.Claim(ball);
        Tap("主界面/n38");
        // Opening the tab named by the caught doll's theme puts that doll at place 0, where
        // HatchFirstDoll taps.
        Tap("孵化仓/" + doll.theme);
        HatchFirstDoll();
        // This waits until hatchery 0 holds a doll, meaning the hatch reply has been applied.
        RunUntil(() => Player.hatcheryInventoryData.GetHatcheryData(0).currentPlayerDoll != null);
        HatcheryData hatchery = Player.hatcheryInventoryData.GetHatcheryData(0);
        Assert.Null(Player.unhatchedInventoryData.GetUnhatchedPlayerDollByName(doll.name));
        Assert.Equal(doll.name, hatchery.currentPlayerDoll.dollData.name);
        // The lower bound allows two seconds between the start of the hatch and this check; for a
        // 60 s doll, LeftTime must be between 58 and 60.
        Assert.InRange(hatchery.LeftTime, doll.totalHatchTimeInSecond - 2, doll.totalHatchTimeInSecond);
        RunUntil(() => !TipUIManager.Instance.HasActivePanel);
        // The list item at index offset is taken as hatchery 0's entry, and c1 at 1 together with
        // the doll's name is what it must show while hatching.
        GComponent item = HatchHouseUIManager.Instance.HatcheryList.GetChildAt(HatchHouseUIManager.offset).asCom;
        Assert.Equal(1, item.GetController("c1").selectedIndex);
        Assert.Equal(doll.name, item.GetChild("name").text);

        // The speed-up (the tutorial unlocks it once the hatch animation ends) finishes it at once.
        RunUntil(() => !HatchHouseUIManager.Instance.disableClickAccButton);
        Tap("孵化仓/n37/" + HatchHouseUIManager.offset + "/n5");
        Tap("弹框/accelerate/n2");
        RunUntil(() => GRoot.inst.GetChild("孵化成功") != null);
        Assert.Null(Player.hatcheryInventoryData.GetHatcheryData(0).currentPlayerDoll);
        // The warehouse must hold exactly the one doll, and the hatchery must be empty.
        Assert.Equal(new[] { doll.name }, Player.warehouseInventoryData.DollNameList);

        Restart();
        FavouritesTests.LogIn();
        Assert.Equal(new[] { doll.name }, Player.warehouseInventoryData.DollNameList);
        Assert.Equal(0, Player.hatcheryInventoryData.GetHatchingHatcheryCount());
        Assert.Null(Player.unhatchedInventoryData.GetUnhatchedPlayerDollByName(doll.name));
    }

    [Fact]
    public void With_every_hatchery_taken_the_hatch_button_opens_the_full_prompt_and_sends_nothing()
    {
        // Writing the guide state into DataFolder before the first login keeps the tutorial from
        // taking over the taps.
        CatchTests.PastTheGuide(DataFolder);
        FavouritesTests.LogIn();
        CatchTests.ChooseWithoutGuide();
        CatchTests.RunClaw();
        BallAppearance[] balls = GameManager.instance.normalMachine.GetComponentsInChildren<BallAppearance>();
        // Four balls are claimed, one more than the three hatches the loop below waits on, so the
        // fourth attempt meets full hatcheries.
        for (int i = 0; i < 4; i++)
            CatchTests.Claim(balls[i]);
        Tap("主界面/n38");
        int hatchReplies = 0;
        // The handler is registered before any hatch tap so that no reply under this id can arrive
        // uncounted.
        NetworkManager.Instance.RegisterMessageProcessor(1008, (id, sequence, offset) => hatchReplies++);
        for (int i = 0; i < 4; i++)
        {
            // Once the current tab has no dolls left, this switches to the other tab so that place
            // 0 still holds a doll.
            if (HatchHouseUIManager.Instance.dollList.numChildren == 0)
                Tap("孵化仓/其他");
            HatchFirstDoll();
            // Each of the first three attempts waits for its own reply and for the tip panel to
            // close; for example, i = 1 waits for two replies. The fourth is not waited on because
            // no reply is expected.
            if (i < 3)
                RunUntil(() => hatchReplies == i + 1 && !TipUIManager.Instance.HasActivePanel);
        }
        Assert.True(TipUIManager.Instance.CurrentPanelController is TiShiPanelController);
        Assert.Equal(TiShiInfo.HATCHERY_FULL, TipUIManager.Instance.TipComp.GetChild("tishi").asCom.GetChild("n2").text);
        // Thirty extra frames give any stray reply time to arrive before the count is checked.
        Step(30);
        Assert.Equal(3, hatchReplies);
        Assert.False(MessageWaitingUIManager.Instance.IsWaiting);

        // The server kept the three hatcheries, counting down, and the fourth doll unhatched, no longer new.
        Restart();
        FavouritesTests.LogIn();
        Assert.Equal(3, Player.hatcheryInventoryData.GetHatchingHatcheryCount());
        for (int i = 0; i < 3; i++)
            Assert.InRange(Player.hatcheryInventoryData.GetHatcheryData(i).LeftTime, 1, Player.hatcheryInventoryData.GetHatcheryData(i).currentPlayerDoll.dollData.totalHatchTimeInSecond);
        // The fourth doll may be in either theme's list, depending on which balls were claimed, so
        // the first non-empty one is used.
        UnhatchedDollData left = Player.unhatchedInventoryData.FindUnhatchedDollDatasWithTheme("森林").Count > 0
            ? Player.unhatchedInventoryData.FindUnhatchedDollDatasWithTheme("森林")[0] : Player.unhatchedInventoryData.FindUnhatchedDollDatasWithTheme("其他")[0];
        Assert.Equal(1, left.Count);
        Assert.False(left.IsNew);
    }
}
