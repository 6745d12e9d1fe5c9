// Skills and the lottery (issue 10): the draws of BetWindow and the upgrades of SkillWindow, from the home.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Skill;
using LitJson;
using Xunit;

public class SkillBetTests
{
    // A player logged in to the home on a fresh save, with the given fields of the player row; a
    // player past the tutorial first closes the check-in window the home opens by itself.
    private static Game Home(params (string field, int value)[] fields)
    {
        using (Game game = new Game())
        {
            game.LogIn("Sky");
        }
        Game.SetPlayer(fields);
        Game again = new Game(new Dictionary<string, string>(), true);
        again.LogIn("Sky");
        if (again.Do("show").Contains("DialyCheckWindow"))
        {
            again.Do("click DialyCheckWindow/Anchor/btnClose");
        }
        return again;
    }

    // All rows of a table of the local server.
    private static JsonData Rows(string table)
    {
        return JsonMapper.ToObject(File.ReadAllText(Path.Combine(Game.DataDir, table + ".txt")));
    }

    private static int I(JsonData value)
    {
        return int.Parse(value.ToString());
    }

    private static int Gold()
    {
        return I(Game.Saved("player")["gold"]);
    }

    // The goods rows that a draw put in the backpack after the row of id lastId.
    private static List<JsonData> DrawnSince(int lastId)
    {
        List<JsonData> drawn = new List<JsonData>();
        JsonData goods = Rows("goods");
        for (int i = 0; i < goods.Count; i++)
        {
            if (I(goods[i]["id"]) > lastId && I(goods[i]["location"]) == 4)
            {
                drawn.Add(goods[i]);
            }
        }
        return drawn;
    }

    private static int LastGoodsId()
    {
        int last = 0;
        JsonData goods = Rows("goods");
        for (int i = 0; i < goods.Count; i++)
        {
            last = System.Math.Max(last, I(goods[i]["id"]));
        }
        return last;
    }

    private static string Tip(Game game)
    {
        return Regex.Match(game.Do("show FontTip"), "label=\"(.*)\"").Groups[1].Value;
    }

    // One draw with a bet button, its reveal skipped and a gun shown clicked away; the reveal's screen.
    private static string DrawOnce(Game game, string button)
    {
        game.Do("click " + button);
        game.Do("click btnSkip");
        game.Do("wait 90");
        string reveal = game.Do("show gunInfo");
        if (reveal.Contains("labTitle"))
        {
            game.Do("click gunInfo");
        }
        return reveal;
    }

    [Fact]
    public void SkillWindowUpgradesTheSkillOfTheWornGunUpToItsTop()
    {
        using (Game game = Home(("level", 2), ("gold", 1000), ("newstep", 13)))
        {
            // The tutorial's gold draw gives a gun that carries a skill; the skill counts once the gun is worn.
            game.Do("tap zuozi02");
            game.Do("click btnGold");
            game.Do("click betOneBtn");
            JsonData skill = Game.Saved("skill");
            Assert.Equal(20001, I(skill["skill_id"]));
            // The first close goes back to the box choice, the second closes the window.
            game.Do("click BetWindow/SelTypeAnchor/offset/btnClose");
            game.Do("click BetWindow/SelTypeAnchor/offset/btnClose");
            JsonData goods = Rows("goods");
            for (int i = 0; i < goods.Count; i++)
            {
                if (I(goods[i]["skillId"]) == I(skill["id"]))
                {
                    NetManager.Instance.SendData(CMD.CMD_15030, new CCMD15030 { gid = I(goods[i]["id"]), equip = 1 });
                }
            }
            game.Do("wait 10");

            game.Do("tap qiangba");
            game.Do("click aSkill/" + skill["id"]);
            int cost = SkillManager.Instance.GetSkillVOByTypeId(20001).getLevelVo(2).gold;
            Assert.Contains("txtNeedGold  label=\"" + cost + "\"", game.Do("show SkillWindow/Anchor/offset/right"));
            game.Do("click btnUpgrd");
            Assert.Equal(LanguageManager.Instance.GetValueByKey("SKILL_UPDATE_SUCCESS"), Tip(game));
            Assert.Contains("labLevel  label=\"Lv2\"", game.Do("show aSkill"));
            Assert.Equal(1000 - cost, Gold());
            // The home's gold follows the reply.
            Assert.Equal(1000 - cost, BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gold);

            // Level 3 of the skill needs a player of level 3.
            game.Do("wait 90");
            game.Do("click btnUpgrd");
            Assert.Equal(LanguageManager.Instance.GetValueByKey("ROLE_LEVEL_NOT_REACH"), Tip(game));
            Assert.Contains("labLevel  label=\"Lv2\"", game.Do("show aSkill"));

            LocalManager.Instance.UpdatePlayer("level", "10");
            LocalManager.Instance.UpdatePlayer("gold", "99999");
            game.Do("click btnUpgrd");
            game.Do("click btnUpgrd");
            game.Do("click btnUpgrd");
            Assert.Contains("labLevel  label=\"Lv5\"", game.Do("show aSkill"));
            game.Do("wait 90");
            game.Do("click btnUpgrd");
            Assert.Equal(LanguageManager.Instance.GetValueByKey("SKILL_UPGRADE_IS_TOP"), Tip(game));
            Assert.Equal(5, I(Game.Saved("skill")["level"]));
        }
    }

    [Fact]
    public void GoldBoxDrawsOneThenTenAfterTheTutorial()
    {
        BetGoodsConfigVo box = BetGoodsConfig.Instance.GetBetGoodsConfig(0);
        using (Game game = Home(("level", 2), ("gold", box.cost1 + box.cost2), ("newstep", 9999)))
        {
            game.Do("tap zuozi02");
            game.Do("click btnGold");
            Assert.Contains("labGold2  label=\"" + box.cost2 + "\"", game.Do("show BetContent"));

            // One draw: the goods got is shown alone.
            int last = LastGoodsId();
            string reveal = DrawOnce(game, "betOneBtn");
            List<JsonData> drawn = DrawnSince(last);
            Assert.Single(drawn);
            Assert.Equal(box.cost2, Gold());
            Assert.Equal(I(drawn[0]["type"]) == 1, reveal.Contains("labTitle  label=\"" + drawn[0]["goods_name"] + "\""));

            // Ten draws: the guns and parts got are laid out as a list.
            last = LastGoodsId();
            game.Do("click betTenBtn");
            game.Do("click btnSkip");
            game.Do("wait 120");
            drawn = DrawnSince(last);
            Assert.Equal(10, drawn.Count);
            Assert.Equal(0, Gold());
            int shown = drawn.FindAll(g => I(g["type"]) == 1 || I(g["type"]) == 3).Count;
            Assert.Equal(shown, Regex.Matches(game.Do("show goodsContent"), "WeaponItem").Count);
            game.Do("click goodsContentbg");
            Assert.Contains("betTenBtn", game.Do("show BetContent"));

            // Too little gold: the tip, beside the gold pack on offer, and nothing drawn.
            last = LastGoodsId();
            game.Do("click betOneBtn");
            Assert.Equal(LanguageManager.Instance.GetValueByKey("GOLD_NOT_ENOUGH"), Tip(game));
            Assert.Empty(DrawnSince(last));
        }
    }

    [Fact]
    public void LoveBoxNeedsLoveOrOneTicketADraw()
    {
        using (Game game = Home(("level", 2), ("love", 0), ("newstep", 9999)))
        {
            game.Do("tap zuozi02");
            game.Do("click btnLove");
            int last = LastGoodsId();
            game.Do("click betOneBtn");
            Assert.Equal(LanguageManager.Instance.GetValueByKey("LOVE_NOT_ENOUGH"), Tip(game));
            Assert.Empty(DrawnSince(last));

            // The love box shares the gold box's ticket; the new player holds two.
            Assert.Contains("labGold3  label=\"2/1\"", game.Do("show BetContent"));
            DrawOnce(game, "betMaterialBtn");
            Assert.Single(DrawnSince(last));
            Assert.Contains("labGold3  label=\"1/1\"", game.Do("show BetContent"));
            DrawOnce(game, "betMaterialBtn");
            game.Do("click betMaterialBtn");
            Assert.Equal(LanguageManager.Instance.GetValueByKey("MATERAIL_NOT_ENOUGH"), Tip(game));
            Assert.Equal(2, DrawnSince(last).Count);
            Assert.Equal(0, I(Game.Saved("player")["love"]));
        }
    }

    [Fact]
    public void AFullScreenWindowClosedByItsOwnButtonGivesTheTopBarBackToTheHome()
    {
        using (Game game = Home(("level", 2), ("newstep", 9999)))
        {
            game.Do("tap qiangba");
            Assert.DoesNotContain("labName", game.Do("show MainInfoWindow"));
            game.Do("click SkillWindow/Anchor/btnClose");
            string bar = game.Do("show MainInfoWindow");
            Assert.Contains("labName  label=\"Sky\"", bar);
            Assert.DoesNotContain("btnBack", bar);
        }
    }

    [Fact]
    public void TheLotteryCloseInTheBetScreenGoesBackToTheBoxChoiceFirst()
    {
        using (Game game = Home(("level", 2), ("newstep", 9999)))
        {
            game.Do("tap zuozi02");
            game.Do("click btnGold");
            game.Do("click BetWindow/SelTypeAnchor/offset/btnClose");
            Assert.Contains("SelContent", game.Do("show BetWindow"));
            game.Do("click BetWindow/SelTypeAnchor/offset/btnClose");
            Assert.DoesNotContain("BetWindow", game.Do("show"));
            Assert.Contains("labName  label=\"Sky\"", game.Do("show MainInfoWindow"));
        }
    }

    [Fact]
    public void AGoldPackBoughtBeforeABoxIsChosenIsGivenAndTheLotteryStaysOnTheBoxChoice()
    {
        using (Game game = Home(("level", 2), ("newstep", 9999)))
        {
            game.Do("tap zuozi02");
            // The top bar's gold button offers the gold pack (30007 once paid).
            game.Do("click MainInfoWindow/Anchor/valueInfo/value1/btnAdd");
            StoreBilling.PayNext();
            game.Do("click JinBiLiBao/Anchor/btnBuy");
            string screen = game.Do("show");
            Assert.Contains("GetGoodsWin", screen);
            Assert.DoesNotContain("JinBiLiBao", screen);
            Assert.Contains("SelContent", game.Do("show BetWindow"));
        }
    }
}
