// The game server stand-in (issue 16) behind the codes that always go over HTTP: the version check, friends and chat
// between two players (one in this process, the other a host process of its own on its own data folder), the
// dungeon helper chosen for a fight, and the network error window's retry.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BrateLix.Scene;
using BrateLix.Scene.VO.Player;
using Xunit;

public class GameServerTests : IDisposable
{
    // The other player logs in (creating his role, Ben, on his first start).
    private static readonly string[] OtherLogIn = { "click satrtGameBtn", "tap nv", "type nameInput Ben", "click createRoleBtn", "wait 200" };

    // The friends open at level 3 (their button's collider is off below it).
    private static readonly (string, int)[] Friends = { ("level", 3) };

    private readonly int _port = FreePort();
    private readonly string _otherData = Path.Combine(Path.GetTempPath(), "bralavio-other-" + Guid.NewGuid().ToString("N"));
    private GameServer _server;

    public GameServerTests()
    {
        _server = new GameServer(_port, null);
        _server.Start();
    }

    [Fact]
    public void VersionCheckShowsTheServer()
    {
        using (Game game = new Game(Settings(), false))
        {
            string screen = game.Do("show StartWindow");
            Assert.Contains("labVersion  label=\"" + GameServer.Version + "\"", screen);
            Assert.Contains("server_title  label=\"127.0.0.1:" + _port + "\"", screen);
        }
    }

    [Fact]
    public void FriendRequestAcceptedThenDeleted()
    {
        using (Game ann = Game.LoggedIn("Ann", Settings(), Friends))
        {
            BecomeFriends(ann);
            Assert.Contains("labName  label=\"Ann\"", Other("click btnFriend", "show friendList"));

            // Ann ends it, after the confirm; Ben's list loses her too.
            ann.Do("click btnFriend");
            ann.Do("click btnViewInfo");
            ann.Do("click MessageBoxWindow/btnOK");
            Assert.DoesNotContain("labName", ann.Do("show friendList"));
            Assert.DoesNotContain("labName", Other("click btnFriend", "show friendList"));
        }
    }

    [Fact]
    public void DungeonHelperIsFetchedBeforeTheEntry()
    {
        using (Game ann = Game.LoggedIn("Ann", Settings(), Friends))
        {
            BecomeFriends(ann);
            ann.Do("tap ditu01");
            ann.Do("click cityList/1");
            ann.Do("click filghtFriend");
            Assert.Contains("labName  label=\"Ben\"", ann.Do("show SelectFriendWindow"));
            ann.Do("click item_0");
            ann.Do("click SelectFriendWindow/Anchor/btnClose");
            // Ben's record (15606) comes before the entry (12005), and the fight brings him in beside Ann.
            ann.Do("click btnStart");
            Assert.Equal(101, MainManager.Instance.CurentSenceId);
            Assert.Equal("Ben", ((PlayerBaseVo)UnityEngine.Object.FindObjectOfType<OtherPlayerCharacter>().DataVo).name);
        }
    }

    [Fact]
    public void ChatLinesReachTheOtherPlayersStrip()
    {
        using (Game ann = new Game(Settings(), false))
        {
            ann.LogIn("Ann");
            ann.Do("click btnChat");
            ann.Do("type txtContent Hello Ben");
            ann.Do("click btnSend");
            Assert.Contains("Ann:Hello Ben", ann.Do("show ChatWindow/Anchor/labMessage"));

            string ben = Other("show chatContent", "click btnChat", "type txtContent Hi Ann", "click btnSend");
            Assert.Contains("labMessageList  label=\"[4fe6f7]Ann:[-]Hello Ben\"", ben);

            // Ann's home polls the notices again and shows Ben's answer.
            ann.Do("click ChatWindow/Anchor/btnClose");
            ann.Do("wait 300");
            Assert.Contains("labMessageList  label=\"[4fe6f7]Ben:[-]Hi Ann\"", ann.Do("show chatContent"));
        }
    }

    [Fact]
    public void NetworkErrorWindowRetriesTheRequest()
    {
        using (Game ann = Game.LoggedIn("Ann", Settings(), Friends))
        {
            _server.Stop();
            ann.Do("click btnFriend");
            Assert.Contains("NetErrorWindow", ann.Do("show"));

            _server = new GameServer(_port, null);
            _server.Start();
            ann.Do("click btnOK");
            string screen = ann.Do("show");
            Assert.DoesNotContain("NetErrorWindow", screen);
            Assert.Contains("FriendWindow", screen);
            // The retry's answer freed the sending: the next request is answered too.
            ann.Do("click btn2");
            ann.Do("type Input Nobody");
            ann.Do("click btnSearch");
            Assert.Contains("FontTip  label=\"No player found.\"", ann.Do("show FontTip"));
        }
    }

    [Fact]
    public void HelperListIsDrawnOnceWhenTheFriendListComesAgain()
    {
        using (Game ann = Game.LoggedIn("Ann", Settings(), Friends))
        {
            BecomeFriends(ann);
            ann.Do("tap ditu01");
            ann.Do("click cityList/1");
            ann.Do("click filghtFriend");
            // The friends, opened from the home's button, ask for the list again while the helpers are shown.
            ann.Do("click btnFriend");
            string helpers = ann.Do("show SelectFriendWindow");
            Assert.Single(Regex.Matches(helpers, "labName  label=\"Ben\""));
            Assert.Contains("item_0", helpers);
        }
    }

    // Ben finds Ann by name and asks her; Ann sees the request (its red dot at the next notice poll) and accepts it.
    private void BecomeFriends(Game ann)
    {
        Other();
        Game.SetPlayer(_otherData, Friends);
        string ben = Other("click btnFriend", "click btn2", "type Input ann", "click btnSearch", "show searchList", "click btnAdd", "show FontTip");
        Assert.Contains("labName  label=\"Ann\"", ben);
        Assert.Contains("FontTip  label=\"Request sent.\"", ben);

        ann.Do("wait 300");
        Assert.Contains("notice  sprite=redeg01", ann.Do("show btnFriend"));
        ann.Do("click btnFriend");
        ann.Do("click btn3");
        Assert.Contains("labName  label=\"Ben\"", ann.Do("show applyList"));
        ann.Do("click btnViewInfo");
        Assert.DoesNotContain("labName", ann.Do("show applyList"));
        ann.Do("click btn1");
        Assert.Contains("labName  label=\"Ben\"", ann.Do("show friendList"));
        ann.Do("click FriendWindow/Anchor_Content/offset/btnClose");
    }

    private Dictionary<string, string> Settings()
    {
        return new Dictionary<string, string> { { "home_url", _server.Url } };
    }

    // The other player: a host process of his own, given his login and then lines; returns his screen.
    private string Other(params string[] lines)
    {
        return Player(_otherData, _server.Url, OtherLogIn, lines);
    }

    // A host process on its own data folder, given the login and then lines; returns its screen.
    internal static string Player(string data, string url, string[] logIn, string[] lines)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", data, "--set", "home_url=" + url })
        {
            start.ArgumentList.Add(arg);
        }
        using (Process player = Process.Start(start))
        {
            Task<string> log = player.StandardError.ReadToEndAsync();
            player.StandardInput.Write(string.Join("\n", logIn) + "\n" + string.Join("\n", lines) + "\nquit\n");
            player.StandardInput.Close();
            string screen = player.StandardOutput.ReadToEnd();
            player.WaitForExit();
            log.Wait();
            return screen;
        }
    }

    internal static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        _server.Stop();
        try
        {
            Directory.Delete(_otherData, true);
        }
        catch (IOException)
        {
        }
    }

    [Fact]
    public void DungeonWithAHelperKeepsTheHomeAsThePreviousScene()
    {
        using (Game ann = Game.LoggedIn("Ann", Settings(), Friends))
        {
            BecomeFriends(ann);
            ann.Do("tap ditu01");
            ann.Do("click cityList/1");
            ann.Do("click filghtFriend");
            ann.Do("click item_0");
            ann.Do("click SelectFriendWindow/Anchor/btnClose");
            ann.Do("click btnStart");
            Assert.Equal(101, MainManager.Instance.CurentSenceId);
            Assert.Equal(0, SceneManager.Instance.PreCityId);
            Assert.Equal(100, SceneManager.Instance.PreMapId);
        }
    }
}
