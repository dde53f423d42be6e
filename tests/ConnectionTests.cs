/*
 * Losing the server partway through a session must show the reconnect prompt, and its button must
 * lead back to the login scene (build index 0) with one login panel, even after a second failed
 * try. Once the server runs again, the next login must resume the same player guid with no prompt
 * or wait screen showing. The test ends by checking that the favourites panel works afresh.
 */
using FairyGUI;
using UnityEngine.SceneManagement;
using Xunit;

public class ConnectionTests : GameTest
{
    /// <summary>
    /// Waits for any tip panel, then requires a connection that is not CONNECTED and the tishi
    /// prompt on controller page 4 with the reconnect text.
    /// </summary>
    static void AssertReconnectPrompt()
    {
        RunUntil(() => TipUIManager.Instance.HasActivePanel);
        Assert.NotEqual(EConnectionState.CONNECTED, NetworkStatusManager.instance.ConnectionState);
        GComponent prompt = TipUIManager.Instance.TipComp.GetChild("tishi").asCom;
        Assert.True(prompt.visible);
        Assert.Equal(4, prompt.GetController("c1").selectedIndex);
        Assert.Equal(TiShiInfo.RECONNECT, prompt.GetChild("n2").text);
    }

    [Fact]
    public void A_dropped_connection_opens_the_reconnect_prompt_whose_button_returns_to_the_login_screen()
    {
        FavouritesTests.LogIn();
        string guid = PersistentMode.instance.Guid;
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        bool heartbeatAnswered = false;
        // A heartbeat answer proves the session is live before the server stops, so the prompt
        // comes from the dropped connection.
        NetworkManager.Instance.RegisterMessageProcessor((int)MessageId.RES_HEART_BEAT, (id, sequence, offset) => heartbeatAnswered = true);
        RunUntil(() => heartbeatAnswered, 13f);

        Server.Stop();
        try
        {
            AssertReconnectPrompt();
            Tap("弹框/tishi/n10");
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(1, LoginTests.LoginPanels());
            Assert.Null(GRoot.inst.GetChild("xunquwawa1"));

            // Tried again while the server is still down: the prompt again, and its button leaves one login screen.
            Tap("登录/n1");
            AssertReconnectPrompt();
            Tap("弹框/tishi/n10");
            Assert.Equal(1, LoginTests.LoginPanels());
        }
        finally
        {
            // Restarts the server even when an assertion above fails, so the login below can
            // connect.
            Server.Start(NetworkInfo.PORT);
        }

        Tap("登录/n1");
        RunUntil(() => GameManager.instance != null);
        // The same guid as before shows that the login resumed the existing player.
        Assert.Equal(guid, PersistentMode.instance.Guid);
        Assert.Equal(0, LoginTests.LoginPanels());
        Assert.False(TipUIManager.Instance.HasActivePanel);
        Assert.False(MessageWaitingUIManager.Instance.IsWaiting);

        // The favourites panel opens afresh: once its dolls have settled, browsing moves its index.
        RunUntil(() => FavouritePanelUI.Instance.isInFavouritePanel);
        // The 120 frames let the dolls settle first; after that, one tap on n12 moves the index
        // text to 2/6.
        Step(120);
        Tap("xunquwawa1/n12");
        RunUntil(() => FavouritePanelUI.Instance.PanelCom.GetChild("n0").asCom.GetChild("n4").text == "2/6", 2f);
    }
}
