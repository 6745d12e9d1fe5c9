// The arena and the endless challenge (issue 17) over the game server stand-in: Ann in this process, Ben a host
// process of his own. Until the fight scene is joined, a fight's end is called as the scene's end calls it.
using System;
using System.Collections.Generic;
using System.IO;
using BrateLix.Scene.Arena;
using LitJson;
using Xunit;

public class ArenaTests : IDisposable
{
    private static readonly string[] BenLogIn = { "click satrtGameBtn", "tap nv", "type nameInput Ben", "click createRoleBtn", "wait 200" };

    private readonly string _benData = Path.Combine(Path.GetTempPath(), "bralavio-ben-" + Guid.NewGuid().ToString("N"));
    private readonly GameServer _server = new GameServer(GameServerTests.FreePort(), null);

    public ArenaTests()
    {
        _server.Start();
        // Ben is heard first, so he holds the first rank; both are at the arena's level, their tutorial done.
        Ben();
        string path = Path.Combine(_benData, "player.txt");
        JsonData row = JsonMapper.ToObject(File.ReadAllText(path));
        row["level"] = 10;
        row["newstep"] = 9999;
        File.WriteAllText(path, row.ToJson());
    }

    [Fact]
    public void ArenaShowsTheRankAwardsAndAListedPlayer()
    {
        using (Game ann = Ann())
        {
            ann.Do("click btnArena");
            ann.Do("click btnAward");
            Assert.Contains("labRank  label=\"4-10\"", ann.Do("show ChallengeAwardWindow"));
            ann.Do("click ChallengeAwardWindow/Anchor/btnClose");
            ann.Do("click btn2");
            ann.Do("click content/1");
            Assert.Contains("labName  label=\"Ben\"", ann.Do("show UserInfoWindow"));
        }
    }

    // Ann at the arena's level, her tutorial done, logged in again on that save.
    private Game Ann()
    {
        using (Game first = new Game(Settings(), false))
        {
            first.LogIn("Ann");
        }
        Game.SetPlayer(("level", 10), ("newstep", 9999));
        Game ann = new Game(Settings(), true);
        ann.LogIn("Ann");
        return ann;
    }

    private string Ben(params string[] lines)
    {
        return GameServerTests.Player(_benData, _server.Url, BenLogIn, lines);
    }

    private Dictionary<string, string> Settings()
    {
        return new Dictionary<string, string> { { "home_url", _server.Url } };
    }

    public void Dispose()
    {
        _server.Stop();
        try
        {
            Directory.Delete(_benData, true);
        }
        catch (IOException)
        {
        }
    }
}
