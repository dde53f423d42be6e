/*
 * Drives the game from its launch scene through login and the favourites panel by tapping FairyGUI
 * paths. It then reads the panel's private doll list through reflection to see which dolls are
 * liked. LogIn and Choose are shared steps that the other test classes use to reach a placed
 * machine, and Choose waits for the panel itself. The first test likes dolls, checks that liked
 * dolls win most random draws, restarts over the same data folder and expects the likes back
 * without the panel. The second pages through the dolls and checks the index label and the arrow
 * controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FairyGUI;
using UnityEngine.SceneManagement;
using Xunit;

public class FavouritesTests : GameTest
{
    // The launch scene, the login button, and the catch scene up.
    internal static void LogIn()
    {
        SceneManager.LoadScene(0);
        // Unity's LoadScene takes effect on the next frame, so one step is needed before the login
        // button exists to be tapped.
        Step();
        Tap("登录/n1");
        RunUntil(() => GameManager.instance != null);
    }

    // Likes the dolls at these places of the favourites panel, submits and confirms; returns once the machine is placed.
    internal static void Choose(params int[] dolls)
    {
        // The panel opens only after the login reply arrives, so this waits instead of stepping a
        // fixed number of frames.
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        foreach (int doll in dolls)
            Tap("xunquwawa1/n5/" + doll + "/n3");
        Tap("xunquwawa1/n6");
        Tap("带动效的弹窗/n0/n0");
        RunUntil(() => GameManager.instance.normalMachine != null);
    }

    static List<string> Liked()
    {
        // The field is looked up by name; if it is renamed, GetField returns null and the next
        // line throws.
        FieldInfo dolls = typeof(FavouritePanelUI).GetField("favouriteDollDatas", BindingFlags.Instance | BindingFlags.NonPublic);
        // The names come out in the panel's list order, which the Equal checks against fixed
        // arrays depend on.
        return ((List<FavouriteDollData>)dolls.GetValue(FavouritePanelUI.Instance)).Where(d => d.isLiked).Select(d => d.dollData.name).ToList();
    }

    [Fact]
    public void A_new_players_likes_weight_the_pick_and_come_back_at_the_next_login()
    {
        LogIn();
        Assert.False(PersistentMode.instance.HasSelectedLikeList);
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        Tap("xunquwawa1/n5/0/n3");
        Tap("xunquwawa1/n5/1/n3");
        // Three n3 taps on places 0, 1 and 2, plus this n8 tap on place 1, are expected to leave
        // exactly two liked dolls.
        Tap("xunquwawa1/n5/1/n8");
        Choose(2);
        List<string> chosen = Liked();
        Assert.Equal(new[] { "仓鼠", "小鹿" }, chosen);

        AssertLikedWeighPick(chosen);

        // Restart keeps DataFolder and the server, so the like list must come back from saved or
        // server state rather than from memory.
        Restart();
        LogIn();
        RunUntil(() => GameManager.instance.normalMachine != null);
        Assert.True(PersistentMode.instance.HasSelectedLikeList);
        Assert.False(FavouritePanelUI.Instance.isInFavouritePanel);
        Assert.Equal(new[] { "仓鼠", "小鹿" }, Liked());
        AssertLikedWeighPick(chosen);
    }

    // Liked dolls weigh 300 against 100: 2 of 6 dolls take 600 of 1000.
    static void AssertLikedWeighPick(List<string> liked)
    {
        // With 3000 draws and p = 0.6, the standard deviation of the share is about
        // sqrt(0.24/3000) ≈ 0.009, so the 0.5–0.7 band sits about 11 deviations either side.
        int picked = Enumerable.Range(0, 3000).Count(i => liked.Contains(PersistentMode.instance.FavourDolls.GetRandomDollData().name));
        Assert.InRange(picked / 3000f, 0.5f, 0.7f);
    }

    // The arrows' page: 1 (next only) at the first doll, 2 (both) between, 0 (previous only) at the last.
    [Fact]
    public void Browsing_moves_the_index_and_the_arrows_page()
    {
        LogIn();
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        GComponent panel = FavouritePanelUI.Instance.PanelCom;
        GObject index = panel.GetChild("n0").asCom.GetChild("n4");
        // One frame lets the panel write its index label before the first check.
        Step();
        Assert.Equal("1/6", index.text);
        Assert.Equal(1, panel.GetController("c1").selectedIndex);
        for (int doll = 2; doll <= 6; doll++)
        {
            Tap("xunquwawa1/n12");
            // The label changes some frames after the tap, so this polls for up to 120 frames
            // instead of asserting at once.
            RunUntil(() => index.text == doll + "/6", 2f);
            Assert.Equal(doll < 6 ? 2 : 0, panel.GetController("c1").selectedIndex);
        }
        // From the last doll, 6/6, one tap on n13 must step back to 5/6.
        Tap("xunquwawa1/n13");
        RunUntil(() => index.text == "5/6", 2f);
    }
}
