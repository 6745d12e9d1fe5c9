// The arena and the endless challenge (issue 17) over the game server stand-in: Ann in this process, Ben a host
// process of his own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Net.Command;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Skill;
using LitJson;
using Xunit;

/// <summary>
/// Tests the arena and the endless challenge against a GameServer that each test instance starts
/// for itself, since xUnit builds one instance per test. Ann is played in this process through Game
/// commands, and every Ben call runs a whole scripted session over his temporary data folder
/// through GameServerTests.Player. The constructor makes Ben known first and then raises his save,
/// so Ann meets him ranked above her; FightToTheEnd polls until the home window returns, and
/// Dispose stops the server and removes Ben's folder.
/// </summary>
public class ArenaTests : IDisposable
{
    /// <summary>
    /// Log-in commands handed to GameServerTests.Player with every Ben run, ahead of that run's own
    /// lines.
    /// </summary>
    private static readonly string[] BenLogIn = { "click satrtGameBtn", "tap nv", "type nameInput Ben", "click createRoleBtn", "wait 200" };

    /// <summary>
    /// A new random folder per instance keeps Ben's save from reaching other tests.
    /// </summary>
    private readonly string _benData = Path.Combine(Path.GetTempPath(), "bralavio-ben-" + Guid.NewGuid().ToString("N"));
    private readonly GameServer _server = new GameServer(GameServerTests.FreePort(), null);

    public ArenaTests()
    {
        _server.Start();
        // Ben is heard first, so he holds the first rank; both are at the arena's level, their tutorial done.
        Ben();
        // Runs after Ben's first session, so it edits the save that session wrote.
        Game.SetPlayer(_benData, ("level", 10), ("newstep", 9999));
    }

    [Fact]
    public void ArenaChallengeWonTakesTheRankAndLeavesRevenge()
    {
        using (Game ann = Ann())
        {
            ann.Do("click btnArena");
            string arena = ann.Do("show ArenaWindow");
            Assert.Contains("labName  label=\"Ben\"", arena);
            Assert.Contains("labRank  label=\"Rank: 2\"", arena);

            // Ben's record fights her in the arena; she shoots until he falls, and the home reopens the arena.
            ann.Do("click buttons/btnViewInfo");
            // The challenge loads the arena fight scene and sets Ben's record as the opponent.
            Assert.Equal(601, MainManager.Instance.CurentSenceId);
            Assert.Equal("Ben", ArenaManager.Instance.OtherPlayerBaseVO.name);
            ann.Do("press btnFire");
            arena = FightToTheEnd(ann, "ArenaWindow");
            Assert.Contains("labRank  label=\"Rank: 1\"", arena);
            Assert.Contains("labScore  label=\"Score: 10\"", arena);
            // Comparing ToString results passes whether the saved JSON holds these as numbers or
            // strings.
            Assert.Equal("1", Game.Saved("player")["arena_rank"].ToString());
            Assert.Equal("10", Game.Saved("player")["honour"].ToString());
            // One of her five arena tries is spent.
            Assert.Contains("labValue  label=\"4/5", ann.Do("show MainInfoWindow"));
        }
        // A new Ben session after hers: his rank fell to 2, and the list behind btn3 offers
        // revenge for the loss.
        string ben = Ben("click btnArena", "show labRank", "click btn3", "show buttons");
        Assert.Contains("labRank  label=\"Rank: 2\"", ben);
        Assert.Contains("labFuChou  label=\"Revenge\"", ben);
    }

    [Fact]
    public void ArenaChallengeLostKeepsTheRanksAndTheTryComesBack()
    {
        // A three-second restore, so the sleep below outlasts it.
        _server.TriesRestoreSeconds = 3;
        using (Game ann = Ann())
        {
            ann.Do("click btnArena");
            ann.Do("click buttons/btnViewInfo");
            // She never fires in this test, so she loses and keeps rank 2.
            Assert.Contains("labRank  label=\"Rank: 2\"", FightToTheEnd(ann, "ArenaWindow"));
            ann.Do("click btn3");
            // A lost fight leaves no revenge entry.
            Assert.DoesNotContain("labFuChou", ann.Do("show ArenaWindow"));
            // The tries read 4/5 followed by coloured text, which the 5/5 below no longer has.
            Assert.Contains("labValue  label=\"4/5  [33ff00]", ann.Do("show MainInfoWindow"));

            // The countdown's end asks for the tries again (49007).
            Thread.Sleep(3000);
            ann.Do("wait 60");
            Assert.Contains("labValue  label=\"5/5\"", ann.Do("show MainInfoWindow"));
        }
        Assert.Contains("labRank  label=\"Rank: 1\"", Ben("click btnArena", "show labRank"));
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

    [Fact]
    public void EndlessChallengeWonGoesAFloorUp()
    {
        using (Game ann = Ann())
        {
            ann.Do("click btnUChallenge");
            Assert.Contains("labLevel  label=\"Floor: 0\"", ann.Do("show ChallengeWindow"));
            ann.Do("click btnStart");
            Assert.Equal(602, MainManager.Instance.CurentSenceId);
            ann.Do("press btnFire");
            string screen = FightToTheEnd(ann, "ChallengeWindow");
            // A win raises the floor from 0 to 1, sets the best to 1 and spends one of five tries.
            Assert.Contains("labLevel  label=\"Floor: 1\"", screen);
            Assert.Contains("labBest  label=\"Best floor: 1\"", screen);
            Assert.Contains("labNum  label=\"Tries: 4/5\"", screen);
        }
    }

    [Fact]
    public void EndlessChallengeWithoutTriesTellsIt()
    {
        using (Game ann = Ann())
        {
            // Each fight left by the exit has cost its try.
            for (int i = 0; i < 5; i++)
            {
                ann.Do("click btnUChallenge");
                ann.Do("click btnStart");
                ann.Do("click btnFuBen");
                ann.Do("click ExitWindow/btnOK");
            }
            ann.Do("click btnUChallenge");
            Assert.Contains("labNum  label=\"Tries: 0/5\"", ann.Do("show ChallengeWindow"));
            ann.Do("click btnStart");
            Assert.Contains("FontTip  label=\"No challenges left today.\"", ann.Do("show FontTip"));
            // With no tries the start stays in the home scene.
            Assert.Equal(100, MainManager.Instance.CurentSenceId);
        }
    }

    [Fact]
    public void AnotherPlayersRecordLeavesTheSkillTableAlone()
    {
        using (Game ann = Ann())
        {
            // A record (49002, 15606) whose player has skill 20001 at level 3.
            JsonData info = Game.Saved("player");
            info["weapon"] = JsonMapper.ToObject("{\"gunbody\":0,\"parts\":\"\"}");
            info["skills"] = JsonMapper.ToObject("[{\"id\":7,\"skill_id\":20001,\"level\":3,\"status\":1}]");
            JsonData reply = new JsonData();
            reply["userinfo"] = info;
            // The client's own level is read before parsing, so a change made by PaseData would
            // show below.
            int level = SkillManager.Instance.GetSkillVOByTypeId(20001).level;
            SCMD49002 record = new SCMD49002();
            record.PaseData(reply);
            // The record keeps the other player's level 3 while the client's skill table is
            // unchanged.
            Assert.Equal(3, record.userInfo.skillList[0].level);
            Assert.Equal(level, SkillManager.Instance.GetSkillVOByTypeId(20001).level);
        }
    }

    [Fact]
    public void TheOpponentRunsAgainAfterHeStopsToFire()
    {
        using (Game ann = Ann())
        {
            ann.Do("click btnArena");
            ann.Do("click buttons/btnViewInfo");
            // His AI held, he stops to fire and is then sent on.
            BaseAIController.isStop = true;
            try
            {
                OtherPlayerCharacter ben = UnityEngine.Object.FindObjectOfType<OtherPlayerCharacter>();
                ben.DoAttack();
                UnityEngine.Vector3 start = ben.transform.position;
                // A move of 20 units along x after the attack; five frames must shift him.
                ben.DoMove(start + new UnityEngine.Vector3(20, 0, 0));
                ann.Do("wait 5");
                Assert.NotEqual(start, ben.transform.position);
            }
            finally
            {
                BaseAIController.isStop = false;
            }
        }
    }

    // The fight runs until its end has taken her back to the home's window; its screen.
    private static string FightToTheEnd(Game ann, string window)
    {
        string screen = "";
        // Up to 30 rounds of 60 frames; if the window never appears, the last screen is returned
        // and the caller's assertions fail on its content.
        for (int i = 0; i < 30 && !screen.StartsWith(window); i++)
        {
            ann.Do("wait 60");
            screen = ann.Do("show " + window);
        }
        return screen;
    }

    // Ann at the arena's level, her tutorial done, strong enough to win a fight she fires in, logged in again.
    private Game Ann()
    {
        return Game.LoggedIn("Ann", Settings(), ("level", 10), ("newstep", 9999), ("attack", 5000));
    }

    private string Ben(params string[] lines)
    {
        // Each call is a whole new session of Ben, and its output is returned for the asserts.
        return GameServerTests.Player(_benData, _server.Url, BenLogIn, lines);
    }

    private Dictionary<string, string> Settings()
    {
        // home_url points the client at this test's server.
        return new Dictionary<string, string> { { "home_url", _server.Url } };
    }

    public void Dispose()
    {
        _server.Stop();
        // A missing folder throws DirectoryNotFoundException, an IOException, so it is ignored
        // too.
        try
        {
            Directory.Delete(_benData, true);
        }
        catch (IOException)
        {
        }
    }
}
