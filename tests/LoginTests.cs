// The login job, driven through the windows as the host drives them: a new player creates a role and asks for the
// home; a second start on the same save logs straight in.
using System.Collections.Generic;
using System.IO;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using Xunit;

public class LoginTests
{
    [Fact]
    public void NewPlayerCreatesARoleThenLogsStraightIn()
    {
        using (Game game = new Game())
        {
            Assert.Contains("satrtGameBtn", game.Do("show"));
            game.Do("click satrtGameBtn");
            string screen = game.Do("show");
            Assert.Contains("CreateRoleWindow", screen);
            Assert.DoesNotContain("StartWindow", screen);

            // No role picked yet: creating only gives the tip.
            game.Do("click createRoleBtn");
            Assert.Contains("FontTip  label=\"" + LanguageManager.Instance.GetValueByKey("PLEASE_SEL_ROLE") + "\"", game.Do("show"));

            // Picking a role fills in a random name; a typed one replaces it.
            Assert.StartsWith("tapped", game.Do("tap nv"));
            Assert.DoesNotContain("roleName  label=\"\"", game.Do("show CreateRoleWindow"));
            game.Do("type nameInput Bob");
            game.Do("click createRoleBtn");
            game.Do("wait 120");

            Assert.Contains("\"nickname\":\"Bob\"", File.ReadAllText(Path.Combine(Game.DataDir, "player.txt")));
            Assert.Equal("Bob", RoleManager.Instance.roleBaseInfo.name);
            Assert.Equal(2, RoleManager.Instance.roleBaseInfo.sex);
            // 12005 answered: the game has entered the home (map 100, level "100").
            Assert.Equal(GameState.ENTER_SENCE, MainManager.Instance.gameState);
            Assert.Equal(100, SceneManager.Instance.CurSceneInfoVo.id);
            Assert.Equal("100", SceneManager.Instance.CurSceneInfoVo.resId);
        }
        using (Game again = new Game(new Dictionary<string, string>(), true))
        {
            Assert.Equal(GameState.NONE, MainManager.Instance.gameState);
            again.Do("click satrtGameBtn");
            Assert.DoesNotContain("CreateRoleWindow", again.Do("show"));
            Assert.Equal(GameState.ENTER_SENCE, MainManager.Instance.gameState);
            Assert.Equal("Bob", RoleManager.Instance.roleBaseInfo.name);
        }
    }

    [Fact]
    public void AnEmptyNameIsRefusedAndTheRoleCanBeMadeAgain()
    {
        using (Game game = new Game())
        {
            game.Do("click satrtGameBtn");
            game.Do("tap nan");
            game.Do("type nameInput");
            game.Do("click createRoleBtn");
            game.Do("wait 100");
            Assert.Contains("FontTip  label=\"" + LanguageManager.Instance.GetValueByKey("CREATE_RLOE_FAILED") + "\"", game.Do("show"));
            Assert.False(File.Exists(Path.Combine(Game.DataDir, "player.txt")));

            // The second try goes out at once, without the role's effect.
            game.Do("type nameInput Max");
            game.Do("click createRoleBtn");
            Assert.Equal("Max", RoleManager.Instance.roleBaseInfo.name);
            Assert.Equal(1, RoleManager.Instance.roleBaseInfo.sex);
            Assert.Equal(GameState.ENTER_SENCE, MainManager.Instance.gameState);
        }
    }
}
