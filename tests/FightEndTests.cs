// The fight's end (issue 15): the result and the level-up, revive, the drops and the chests.
using System.Collections.Generic;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.VO.Player;
using LitJson;
using Xunit;

public class FightEndTests : System.IDisposable
{
    // The home's flag that reopens the world map stays set after a result: the next test's
    // home is a fresh one.
    public void Dispose()
    {
        SceneManager.Instance.isBack = false;
    }

    // A player of that level (50 exp to the next) past the tutorial (the home then opens its
    // automatic windows) starts map 101 of city 1 from the world map.
    private static Game EnterMap(string name, int level)
    {
        using (Game first = new Game())
        {
            first.LogIn(name);
        }
        Game.SetPlayer(("newstep", 9999), ("level", level), ("exp_lim", 50 * level));
        Game game = new Game(new Dictionary<string, string>(), true);
        game.LogIn(name);
        game.Do("click DialyCheckWindow/Anchor/btnClose");
        game.Do("tap ditu01");
        game.Do("click cityList/1");
        game.Do("click content/101");
        game.Do("click btnStart");
        game.Do("wait 30");
        return game;
    }

    // Fires until the screen shows the word (at most about 40 s of game time).
    private static string FightUntil(Game game, string word)
    {
        game.Do("press btnFire");
        string screen = game.Do("show");
        for (int i = 0; i < 40 && !screen.Contains(word); i++)
        {
            screen = game.Do("show");
        }
        return screen;
    }

    private static bool InBag(int goodsId)
    {
        foreach (JsonData row in JsonMapper.ToObject(System.IO.File.ReadAllText(System.IO.Path.Combine(Game.DataDir, "goods.txt"))))
        {
            if ((int)row["goods_id"] == goodsId)
            {
                return true;
            }
        }
        return false;
    }

    [Fact]
    public void AWonFightShowsItsResultLevelsUpGivesThePickedGoodsAndOpensTheNextMap()
    {
        using (Game game = EnterMap("Winner", 1))
        {
            FightUntil(game, "DropBoxWindow");
            game.Do("click DropBoxWindow/Anchor/btnClose");
            FightUntil(game, "DOverJinXi");
            game.Do("click DOverJinXi/Anchor/btnClose");
            game.Do("wait 30");

            string screen = game.Do("show FightOverPanel");
            Assert.Contains("labExp  label=\"+60\"", screen);
            Assert.Contains("labGold  label=\"+100\"", screen);
            Assert.Equal(3, (int)Game.Saved("player_map")["star_1"]);
            Assert.Contains("labNewLevel  label=\"Lv.2\"", game.Do("show PlayerLevelUpWin"));
            Assert.Equal(2, (int)Game.Saved("player")["level"]);
            foreach (ItemVO item in DropManager.Instance.DropList)
            {
                Assert.True(item.type != 6 || InBag(item.goods_id));
            }

            // OK: the home; the next map is open, not yet passed.
            game.Do("click PlayerLevelUpWin/Anchor/btnOK");
            game.Do("click FightOverPanel/Anchor/btnOK");
            game.Do("wait 60");
            game.Do("tap ditu01");
            game.Do("click cityList/1");
            Assert.Contains("labPass", game.Do("show content/101"));
            Assert.Contains("labNew", game.Do("show content/102"));
        }
    }

    // Stands still until the monsters have killed him and the revive window is up.
    private static void Die(Game game)
    {
        for (int i = 0; i < 60 && !game.Do("show").Contains("ReLifePanel"); i++)
        {
            game.Do("wait 30");
        }
    }

    [Fact]
    public void TheDeadReviveOnceAndCancelTheSecondTimeForTheHome()
    {
        using (Game game = EnterMap("Victim", 1))
        {
            Die(game);
            Character dead = SceneManager.Instance.CurrentSence.Player;
            Assert.True(dead.IsDead);
            Assert.Contains("labReviveCost  label=\"Cost: 6 diamonds\"", game.Do("show ReLifePanel"));

            // Revive (20004): a new player with full hp, and the fight goes on.
            game.Do("click btnOk");
            Character player = SceneManager.Instance.CurrentSence.Player;
            Assert.NotSame(dead, player);
            Assert.False(player.IsDead);
            Assert.True(SceneManager.Instance.CurrentSence.IsAlive);
            Assert.True(player.DataVo.hp > 900);
            string screen = game.Do("show");
            Assert.DoesNotContain("ReLifePanel", screen);
            Assert.Contains("GetGoodsWin", screen);
            game.Do("click clickbg");

            // Cancel: the home (12005, map 100).
            Die(game);
            game.Do("click btnCancel");
            game.Do("wait 60");
            screen = game.Do("show");
            Assert.Contains("HomeInfoWindow", screen);
            Assert.DoesNotContain("ControlPanelWindow", screen);
        }
    }

    [Fact]
    public void AChestIsOpenedAndTheBossChestsAllowThreeClaimsBeforeTheResultWhoseOKReopensTheWorldMap()
    {
        using (Game game = EnterMap("Looter", 2))
        {
            FightUntil(game, "DropBoxWindow");
            int gold = (int)Game.Saved("player")["gold"];
            game.Do("click DropBoxWindow/Anchor/btnGet");
            Assert.Equal(3, game.Do("show GetGoodsWin").Split("WeaponItem").Length - 1);
            Assert.DoesNotContain("DropBoxWindow", game.Do("show"));
            Assert.True((int)Game.Saved("player")["gold"] > gold);
            game.Do("click clickbg");

            // Two free boss chests, then the golden one on the pay panel; its goods' close sends
            // the result.
            FightUntil(game, "DOverJinXi");
            game.Do("click free/btnGet");
            game.Do("click clickbg");
            game.Do("click free/btnGet");
            game.Do("click clickbg");
            Assert.Contains("Golden chest", game.Do("show DOverJinXi/Anchor/pay"));
            game.Do("click pay/btnPay");
            Assert.DoesNotContain("FightOverPanel", game.Do("show"));
            game.Do("click clickbg");
            game.Do("wait 30");
            string screen = game.Do("show");
            Assert.DoesNotContain("DOverJinXi", screen);
            Assert.Contains("labExp  label=\"+60\"", screen);

            // No level-up this time: the result's OK leads home, where the world map opens again.
            game.Do("click FightOverPanel/Anchor/btnOK");
            game.Do("wait 60");
            Assert.Contains("WorldMap", game.Do("show"));
        }
    }

    [Fact]
    public void ADropIsPickedByWalkingOverItOrAtTheAreasEndAndOnlyChestMonstersLeaveChests()
    {
        using (Game game = EnterMap("Picker", 1))
        {
            DropManager.Instance.Clear();
            SceneManager.Instance.dropList = new List<int> { 0, 100103, 100101 };
            TDropVO chest = new TDropVO();
            chest.code = "7";
            chest.drop_id = 2001;
            chest.itemStr = "200104|200101";
            SceneManager.Instance.tdropList = new List<TDropVO> { chest };

            // The first monster killed leaves nothing (0), the second its goods far away, the
            // third 50 gold under the player's feet: that one is picked at once.
            UnityEngine.Vector3 player = SceneManager.Instance.CurrentSence.Player.transform.position;
            UnityEngine.Vector3 far = player + new UnityEngine.Vector3(0, 0, -50);
            DropManager.Instance.AddMonsterDrop(0, far);
            DropManager.Instance.AddMonsterDrop(1, far);
            DropManager.Instance.AddMonsterDrop(2, player);
            game.Do("wait 1");
            Assert.Equal(100101, Assert.Single(DropManager.Instance.DropList).id);
            Assert.Contains("labGold  label=\"50\"", game.Do("show ControlPanelWindow/Anchor_tl/gold"));

            // The area's end picks the one left; an area without a chest monster leaves no chest.
            AreaVO area = new AreaVO();
            area.monsters.Add(new AreaMonsterVO());
            DropManager.Instance.OnAreaEnd(area, far);
            Assert.Equal(100103, DropManager.Instance.DropList[1].id);
            Assert.Single(SceneManager.Instance.tdropList);

            area.monsters[0].dropId = 2001;
            DropManager.Instance.OnAreaEnd(area, far);
            Assert.Empty(SceneManager.Instance.tdropList);
            DropVO box = UnityEngine.GameObject.Find("box(Clone)").GetComponent<DropItem>().dropVo;
            Assert.Equal("7", box.serverKey);
            Assert.Equal(new[] { 200104, 200101 }, box.items.ConvertAll(item => item.id));
        }
    }
}
