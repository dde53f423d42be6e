/*
 * Covers login and the network layer: the saved player id, player data rebuilt from the server, a
 * refused login, and the client's frame size limit. Connect, RunNetworkUntil and Send give a test
 * its own connection for sending requests straight to the server, and HomelandTests uses them to
 * set up a player between restarts. With no scene loaded, nothing else calls
 * NetworkManager.Update, so RunNetworkUntil pumps it every frame. Every handler is registered
 * before the messages it waits for are sent.
 */
using System;
using System.IO;
using System.Linq;
using Dollmachine;
using FairyGUI;
using Google.Protobuf;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginTests : GameTest
{
    internal static int LoginPanels()
    {
        return Enumerable.Range(0, GRoot.inst.numChildren).Count(i => GRoot.inst.GetChildAt(i).name == "登录");
    }

    /// <summary>
    /// The test's own connection. With no scene loaded nothing calls NetworkManager.Update, so the waits call it.
    /// </summary>
    internal static void Connect()
    {
        bool connected = false;
        // The status handler runs on every status change, so connected turns true only while the
        // latest status is CONNECTED.
        NetworkManager.Instance.RegisterNetworkStatusProcessor(status => connected = status == (byte)EConnectionState.CONNECTED);
        NetworkManager.Instance.Connect(NetworkInfo.REMOTE, NetworkInfo.PORT, string.Empty, string.Empty);
        RunNetworkUntil(() => connected);
    }

    internal static void RunNetworkUntil(Func<bool> condition)
    {
        RunUntil(() =>
        {
            // Update comes before the condition so that messages received since the last frame are
            // handed to their handlers before the check.
            NetworkManager.Instance.Update();
            return condition();
        });
    }

    internal static void Send<T>(int id, T message) where T : IMessage<T>
    {
        // Only dwID changes between calls; the other header values are the same for every request
        // these tests send.
        NetworkManager.Instance.SendMessage(new HeadStruct { cFlag = 47, cCate = 0, dwID = id }, message);
    }

    [Fact]
    public void Login_fills_the_player_data_and_a_second_start_keeps_the_player_id()
    {
        FavouritesTests.LogIn();

        string guid = PersistentMode.instance.Guid;
        // login.txt in the data folder holds the player id and nothing else.
        Assert.Equal(guid, File.ReadAllText(Path.Combine(DataFolder, "login.txt")));
        PlayerData data = PersistentMode.instance.PlayerData;
        Assert.Equal(3, data.hatcheryInventoryData.Count);
        Assert.Equal(0, data.hatcheryInventoryData.GetHatchingHatcheryCount());
        Assert.Equal(0, data.warehouseInventoryData.Count + data.homelandInventoryData.GetHomeDollDict.Count);
        Assert.Equal(0, LoginPanels());

        // Between two runs of the game the player catches six dolls, hatches three (two hatch out, one of those
        // goes home) and the machine gets its dolls.
        Restart();
        Connect();
        bool refreshed = false;
        // The wait below ends at the first 1020 message, the reply to the request sent last, so
        // the earlier requests are taken as handled by then.
        NetworkManager.Instance.RegisterMessageProcessor(1020, (id, sequence, offset) => refreshed = true);
        // Worked through the requests: one of the two 仓鼠 is hatching, leaving one unhatched; 小鹿 is
        // never hatched, leaving one; one 熊猫 hatches out into the warehouse, leaving one; 小猪
        // hatches and goes home. That gives the counts of 1 checked below.
        foreach (string name in new[] { "仓鼠", "仓鼠", "小鹿", "熊猫", "熊猫", "小猪" })
            Send(1005, new MsgReqCatchDoll { Uid = guid, Name = name, Flag = true });
        // A 60 s hatch is expected to show 50 to 60 seconds left after the restart, allowing up to
        // ten seconds for the restart and login.
        Send(1007, new MsgReqHatchDoll { Uid = guid, Name = "仓鼠", Time = 60 });
        Send(1007, new MsgReqHatchDoll { Uid = guid, Name = "熊猫", Time = 0 });
        Send(1007, new MsgReqHatchDoll { Uid = guid, Name = "小猪", Time = 0 });
        Send(1009, new MsgReqHatchEnd { Uid = guid, DollName = "熊猫", DollID = -1 });
        Send(1009, new MsgReqHatchEnd { Uid = guid, DollName = "小猪", DollID = -1 });
        Send(1013, new MsgReqLayToHomeland { Uid = guid, DollName = "小猪", DollID = -1 });
        // Three names in the list match the reserved-doll count of 3 checked at the end.
        Send(1019, new MsgReqRefreshMachineDoll { Uid = guid, DollList = "仓鼠,小鹿,企鹅" });
        RunNetworkUntil(() => refreshed);

        Restart();
        FavouritesTests.LogIn();

        Assert.Equal(guid, PersistentMode.instance.Guid);
        data = PersistentMode.instance.PlayerData;
        HatcheryData hatching = data.hatcheryInventoryData.GetHatcheryData(0);
        Assert.Equal("仓鼠", hatching.currentPlayerDoll.dollData.name);
        Assert.InRange(hatching.LeftTime, 50, 60);
        Assert.Equal(3, data.hatcheryInventoryData.Count);
        Assert.Equal(1, data.hatcheryInventoryData.GetHatchingHatcheryCount());
        foreach (string name in new[] { "仓鼠", "小鹿", "熊猫" })
        {
            UnhatchedDollData unhatched = data.unhatchedInventoryData.GetUnhatchedPlayerDollByName(name);
            Assert.Equal(1, unhatched.Count);
            Assert.True(unhatched.IsNew);
        }
        Assert.Equal(new[] { "熊猫" }, data.warehouseInventoryData.DollNameList);
        PlayerDollData home = data.homelandInventoryData.GetHomeDollDict.Values.Single();
        Assert.Equal("小猪", home.dollData.name);
        Assert.Equal(home.identifier, data.homelandInventoryData.GetHomeDollDict.Keys.Single());
        Assert.Equal(3, PersistentMode.instance.reservedDollsManager.Count);
    }

    [Fact]
    public void A_refused_login_leaves_the_game_at_the_login_screen_and_a_retry_logs_in()
    {
        // Loading the scene without tapping the login button leaves the game at the login screen,
        // so the test's own login request is the first one sent.
        SceneManager.LoadScene(0);
        Step();
        Assert.Equal("v" + Application.version, GRoot.inst.GetChild("登录").asCom.GetChild("n4").text);
        Connect();
        bool replied = false;
        NetworkManager.Instance.RegisterMessageProcessor(3, (id, sequence, offset) => replied = true);

        // The server cannot take an empty player id: its reply carries an Errcode.
        Send(22, new MsgReqPlayerLogin { LoginType = 1, Uid = string.Empty });
        RunUntil(() => replied);
        // Two frames let the game handle the refusal before the screen is checked.
        Step(2);

        Assert.Equal(1, LoginPanels());
        Assert.True(GameManager.instance == null);
        Assert.False(File.Exists(Path.Combine(DataFolder, "login.txt")));
        Assert.False(MessageWaitingUIManager.Instance.IsWaiting);

        Tap("登录/n1");
        RunUntil(() => GameManager.instance != null);
        Assert.NotEqual(string.Empty, PersistentMode.instance.Guid);
    }

    [Fact]
    public void A_frame_over_the_client_limit_is_not_sent_and_one_at_the_limit_is()
    {
        Connect();
        int replies = 0;
        NetworkManager.Instance.RegisterMessageProcessor(1020, (id, sequence, offset) => replies++);
        bool dropped = false;
        NetworkManager.Instance.RegisterNetworkStatusProcessor(status => dropped = true);

        // The frame one over the limit is sent first, then one at the limit, and exactly one reply
        // is expected.
        foreach (int frameLength in new[] { ProtoPackageLength.MAX_CLIENT_PACKET_LENGTH + 1, ProtoPackageLength.MAX_CLIENT_PACKET_LENGTH })
        {
            // head 10 + uid field 7 + list field 3 + its characters
            MsgReqRefreshMachineDoll message = new MsgReqRefreshMachineDoll { Uid = "limit", DollList = new string(',', frameLength - 20) };
            // The 3 counted for the list field holds only while its length fits a two-byte varint,
            // from 128 to 16383 characters; outside that range this check fails before anything is
            // sent.
            Assert.Equal(frameLength, 10 + message.CalculateSize());
            Send(1019, message);
        }
        RunNetworkUntil(() => replies == 1);
        // After the first reply, 30 more frames and a last Update give a second reply time to
        // arrive and be counted.
        Step(30);
        NetworkManager.Instance.Update();

        Assert.Equal(1, replies);
        // Any status change would set dropped, so false means the connection stayed up through the
        // over-limit attempt.
        Assert.False(dropped);
    }
}
