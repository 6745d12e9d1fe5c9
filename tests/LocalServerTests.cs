// The offline server: commands answered by LocalManager.HandleCMD on a fresh save, with the shipped config tables.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;
using BrateLix.Local;
using BrateLix.Net.Command;
using BrateLix.Scene.Map;
using BrateLix.Scene.Mail;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Task;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Player;
using BralaVio.FightCorpse.VO.DialyCheck;

public class LocalServerTests
{
    /// <summary>
    /// Static, so the config tables load once per test run. Tests that change a loaded config
    /// object must put it back in a finally block, or later tests see the change.
    /// </summary>
    private static bool _configLoaded;

    // A fresh world on the run's one data folder (see Game.DataDir), emptied.
    public LocalServerTests()
    {
        // xUnit builds a new instance of the class for each test, so every test starts on an empty
        // folder and a reset loop. Nothing carries over between tests except the static config
        // tables.
        if (Directory.Exists(Game.DataDir))
        {
            Directory.Delete(Game.DataDir, true);
        }
        EngineLoop.Reset(Game.DataDir);
        if (!_configLoaded)
        {
            // The config tables, loaded as the start component loads them.
            new BralaVio.FightCorpse.GameMain().InitData();
            _configLoaded = true;
        }
    }

    // The reply as JSON, or null for an empty reply.
    private static JsonData Do(int cmd, BaseCommand data)
    {
        string reply = LocalManager.Instance.HandleCMD(cmd, data);
        // Commands that refuse without an error message answer with an empty string. Tests use
        // Assert.Null on this result to check for that silent refusal.
        return string.IsNullOrEmpty(reply) ? null : JsonMapper.ToObject(reply);
    }

    private static int I(JsonData value)
    {
        // The value is parsed from its text, so it works whether the save or reply holds a number
        // or a string (the goods_attribute rows, for example, store "2" and "7" as strings).
        return int.Parse(value.ToString());
    }

    private static string Lan(string key)
    {
        return LanguageManager.Instance.GetValueByKey(key);
    }

    private static bool Has(JsonData data, string key)
    {
        // IsObject is checked before ContainsKey so arrays and null replies answer false instead
        // of throwing.
        return data != null && data.IsObject && data.ContainsKey(key);
    }

    // Changes a table of the save (rows, or the one row of player and player_fuben) for the next command.
    private static void EditSave(string table, Action<JsonData> edit)
    {
        string path = Path.Combine(Game.DataDir, table + ".txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        // The callback edits the parsed rows in place and the whole table is written back
        // afterwards. It must not replace the root object, since only the original rows object is
        // serialised.
        edit(rows);
        File.WriteAllText(path, rows.ToJson());
    }

    // Account, role and login: the player row as the login reply sends it.
    private static JsonData NewPlayer()
    {
        // The order matters: 9000 creates the device account, 10003 creates role "Ann" on that
        // account, and only then does login (10000) return a playerinfo.
        Do(9000, new CCMD90000 { idfa = "device-1" });
        Do(10003, new CCMD10003 { accid = 0, accname = "device-1", career = 1, sex = 1, nickName = "Ann" });
        return Do(10000, new CCMD10000());
    }

    private static JsonData Player()
    {
        return JsonMapper.ToObject(LocalManager.Instance.GetPlayerInfo());
    }

    private static void Set(string field, object value)
    {
        // UpdatePlayer takes text, so numbers are passed as strings; Set("level", 2) writes "2".
        LocalManager.Instance.UpdatePlayer(field, value.ToString());
    }

    // The player's goods rows of one catalogue id, from the login reply.
    private static List<JsonData> Goods(int goodsId)
    {
        List<JsonData> rows = new List<JsonData>();
        // Each call logs in again, so the rows reflect the save as it is now. A stack shows as one
        // row with a num; separate pieces of gear show as several rows.
        JsonData goods = Do(10000, new CCMD10000())["goods"];
        for (int i = 0; i < goods.Count; i++)
        {
            if (I(goods[i]["goods_id"]) == goodsId)
            {
                rows.Add(goods[i]);
            }
        }
        return rows;
    }

    private static JsonData GoodsRow(int id)
    {
        JsonData goods = Do(10000, new CCMD10000())["goods"];
        for (int i = 0; i < goods.Count; i++)
        {
            if (I(goods[i]["id"]) == id)
            {
                return goods[i];
            }
        }
        return null;
    }

    private static JsonData EquippedGun()
    {
        JsonData goods = Do(10000, new CCMD10000())["goods"];
        for (int i = 0; i < goods.Count; i++)
        {
            if (I(goods[i]["type"]) == 1 && I(goods[i]["location"]) == 1)
            {
                return goods[i];
            }
        }
        return null;
    }

    // The first row of the starting backpack (career goods) whose catalogue entry passes the test.
    private static JsonData CareerGoods(Func<GoodsBasic, bool> test)
    {
        // Each career goods entry is split on "|" and its first field taken as the catalogue id;
        // for an entry "60001|1" the id is 60001. Entries are tried in list order, and the
        // player's first row of the first match is returned.
        foreach (string item in MapManager.Instance.GetCareerInfo(1).goods.Split(','))
        {
            int goodsId = int.Parse(item.Split('|')[0]);
            if (test(GoodsListManage.Instance.getBasicGood(goodsId)))
            {
                return Goods(goodsId)[0];
            }
        }
        return null;
    }

    private static bool IsMaterial(GoodsBasic basic)
    {
        // Subtypes 8 to 13 inclusive: type 4 with subtype 13 is a material, subtype 14 is not.
        return basic.type == 4 && basic.subtype >= 8 && basic.subtype <= 13;
    }

    [Fact]
    public void AccountLoginAndCreateRoleSeedThePlayer()
    {
        JsonData user = Do(9000, new CCMD90000 { idfa = "device-1" });
        Assert.Equal("device-1", user["accname"].ToString());
        Assert.True(File.Exists(Path.Combine(Game.DataDir, "user.txt")));
        // A second request with another idfa still returns "device-1", so the account made first
        // is kept rather than a new one created.
        Assert.Equal("device-1", Do(9000, new CCMD90000 { idfa = "other" })["accname"].ToString());

        JsonData login = Do(10000, new CCMD10000());
        // Before a role exists, login answers session 0 and has no playerinfo key.
        Assert.Equal(0, I(login["session_id"]));
        Assert.False(Has(login, "playerinfo"));

        // The role request carries no account name, so it is refused with the creation-failed
        // text.
        Assert.Equal(Lan("CREATE_RLOE_FAILED"), Do(10003, new CCMD10003 { career = 1, sex = 1 })["info"].ToString());
        JsonData created = Do(10003, new CCMD10003 { accid = 0, accname = "device-1", career = 1, sex = 2, nickName = "Ann" });
        Assert.Equal("", created["error"].ToString());

        login = Do(10000, new CCMD10000());
        CareerVO career = MapManager.Instance.GetCareerInfo(1);
        JsonData player = login["playerinfo"];
        Assert.Equal("Ann", player["nickname"].ToString());
        Assert.Equal(1, I(player["level"]));
        Assert.Equal(career.gold, I(player["gold"]));
        Assert.Equal(career.cash, I(player["cash"]));
        Assert.Equal(EquipManager.Instance.GetMPlayerLevelAndExp(1).energy, I(player["max_energy"]));

        int gunId = RoleBasicConfig.Instance.GetBasicRoleById(1, 2).weapon.basicId;
        JsonData gun = EquippedGun();
        Assert.Equal(gunId, I(gun["goods_id"]));
        Assert.Equal(gunId.ToString(), player["weapon"]["gunbody"].ToString());
        foreach (string part in GoodsListManage.Instance.getBasicGood(gunId).initParts.Split(','))
        {
            // Zero and empty entries in initParts mean no part; each real initial part must sit at
            // location 0, fitted on the gun.
            if (part != "0" && part != "")
            {
                Assert.Equal(0, I(Goods(int.Parse(part))[0]["location"]));
            }
        }
        foreach (string item in career.goods.Split(','))
        {
            Assert.NotEmpty(Goods(int.Parse(item.Split('|')[0])));
        }
        Assert.False(Has(login, "skills"));

        JsonData maps = login["player_map"];
        int cityOne = 0;
        int weekday = 0;
        // Every map of city 1 and of city 9999 gets a row at creation, and the first row is
        // playable (status_1 = 1).
        for (int i = 0; i < maps.Count; i++)
        {
            cityOne += I(maps[i]["city_id"]) == 1 ? 1 : 0;
            weekday += I(maps[i]["city_id"]) == 9999 ? 1 : 0;
        }
        Assert.Equal(MapManager.Instance.GetCityVOById(1).maps.Count, cityOne);
        Assert.Equal(MapManager.Instance.GetCityVOById(9999).maps.Count, weekday);
        Assert.Equal(1, I(maps[0]["status_1"]));

        int roots = 0;
        foreach (TaskVO task in TaskManager.Instance.TaskDic.Values)
        {
            // Only tasks with no preceding task are handed out at first login, so the task list
            // length equals this count of root tasks.
            roots += task.beforetask == 0 ? 1 : 0;
        }
        Assert.Equal(roots, login["task"].Count);

        // the client's parser reads the whole reply
        BaseCommand parsed = new BaseCommand();
        // CommonInfo parses the same reply the client gets, checking that the login reply fits the
        // client's parser field by field.
        parsed.CommonInfo(login);
        Assert.Equal(career.gold, parsed.playerInfo.gold);
        Assert.Equal(gunId, parsed.playerInfo.gunBodyId);
        Assert.Equal(login["goods"].Count, parsed.goodsList.Count);
        Assert.Equal(roots, parsed.taskList.Count);
        Assert.Equal(ShopManager.Instance.CashShopVODic.Count, parsed.cashShopList.Count);
    }

    [Fact]
    public void EquipSellAndDecompose()
    {
        NewPlayer();
        JsonData armour = CareerGoods(b => b.type == 2 || b.type == 6 || b.type == 7 || b.type == 8);
        int id = I(armour["id"]);

        // The reply type tells the two cases apart: 1 for putting on, 2 for taking off. A gid of 0
        // matches no row and gets an empty reply.
        JsonData reply = Do(15030, new CCMD15030 { gid = id, equip = 1 });
        Assert.Equal(1, I(reply["type"]));
        Assert.Equal(1, I(GoodsRow(id)["location"]));
        reply = Do(15030, new CCMD15030 { gid = id, equip = 0 });
        Assert.Equal(2, I(reply["type"]));
        Assert.Equal(4, I(GoodsRow(id)["location"]));
        Assert.Null(Do(15030, new CCMD15030 { gid = 0, equip = 0 }));

        // decompose: the item is used up and a material comes back; a material has no decompose row
        JsonData material = CareerGoods(IsMaterial);
        reply = Do(15306, new CCMD15306 { type = 2, goodsIdList = { I(material["id"]) } });
        Assert.Equal(Lan("DECOMP_MATERIAL_ERROR0"), reply["error"].ToString());
        reply = Do(15306, new CCMD15306 { type = 2, goodsIdList = { id } });
        Assert.Equal(Lan("DECOM_GOODS_SUCCESS"), reply["info"].ToString());
        Assert.True(reply["material"].Count == 1);
        Assert.Null(GoodsRow(id));

        // sell: one sell_price per piece sold, the stack goes down by the number sold
        int gold = I(Player()["gold"]);
        int price = I(material["sell_price"]);
        int num = I(material["num"]);
        reply = Do(15306, new CCMD15306 { type = 1, goodsIdList = { I(material["id"]) }, goodsNumList = { 1 } });
        Assert.Equal(Lan("SALE_GOODS_SUCCESS"), reply["info"].ToString());
        Assert.Equal(gold + price, I(reply["playerinfo"]["gold"]));
        Assert.Equal(num - 1, I(GoodsRow(I(material["id"]))["num"]));
    }

    [Fact]
    public void StrengthenNeedsALevelAboveTheItemAndGold()
    {
        NewPlayer();
        JsonData gun = EquippedGun();
        int id = I(gun["id"]);
        // At level 1 the player's own gun fails with ERROR2 (level too low), while gid -5 matches
        // no row and fails with ERROR1.
        Assert.Equal(Lan("GOODS_STREN_ERROR2"), Do(15062, new CCMD15062 { gid = id, type = 0 })["error"].ToString());
        Assert.Equal(Lan("GOODS_STREN_ERROR1"), Do(15062, new CCMD15062 { gid = -5, type = 0 })["error"].ToString());

        Set("level", 2);
        Set("gold", 0);
        Assert.Equal(Lan("GOLD_NOT_ENOUGH"), Do(15062, new CCMD15062 { gid = id, type = 0 })["error"].ToString());

        Set("gold", 100000);
        // The key is built as type_subtype_nextLevel; for the starting gun of type 1 and subtype
        // 101 this is "1_101_1", the same row the next tests edit.
        int cost = EquipManager.Instance.GetStrengthVO(gun["type"] + "_" + gun["subtype"] + "_1").gold;
        JsonData reply = Do(15062, new CCMD15062 { gid = id, type = 0 });
        Assert.Equal(100000 - cost, I(reply["playerinfo"]["gold"]));
        // Success is random under the row's prob, so stren_num is only checked when the result is
        // "1"; the gold is taken in either case.
        if (reply["result"].ToString() == "1")
        {
            Assert.Equal(1, I(GoodsRow(id)["stren_num"]));
        }
    }

    [Fact]
    public void AFailedStrengthenKeepsTheMaterialSpent()
    {
        NewPlayer();
        int id = I(EquippedGun()["id"]);
        Set("level", 2);
        BralaVio.FightCorpse.VO.Equip.StrengthVO strength = EquipManager.Instance.GetStrengthVO("1_101_1");
        int stones = I(Goods(strength.goodsList[0])[0]["num"]);
        int prob = strength.prob;
        // a strengthen that always fails
        strength.prob = -1;
        try
        {
            Assert.Equal("0", Do(15062, new CCMD15062 { gid = id, type = 0 })["result"].ToString());
        }
        finally
        {
            strength.prob = prob;
        }
        // Even the failed attempt uses up goodsNumList[0] pieces of the first material, and the
        // level stays 0.
        Assert.Equal(stones - strength.goodsNumList[0], I(Goods(strength.goodsList[0])[0]["num"]));
        Assert.Equal(0, I(GoodsRow(id)["stren_num"]));
    }

    [Fact]
    public void StrengthenOfAGunWithoutRandomStatsWhereTheLevelHasSome()
    {
        NewPlayer();
        int id = I(EquippedGun()["id"]);
        Set("level", 2);
        BralaVio.FightCorpse.VO.Equip.StrengthVO strength = EquipManager.Instance.GetStrengthVO("1_101_1");
        // The level row is given a random stat the gun lacks. The strengthen still succeeds, and
        // randpro stays empty, so no stat is invented for the gun. The finally block empties both
        // lists.
        strength.rand_properties.Add("hit");
        strength.rand_values.Add(1000);
        try
        {
            Assert.Equal("1", Do(15062, new CCMD15062 { gid = id, type = 1 })["result"].ToString());
        }
        finally
        {
            strength.rand_properties.Clear();
            strength.rand_values.Clear();
        }
        Assert.Equal(1, I(GoodsRow(id)["stren_num"]));
        Assert.Equal("", GoodsRow(id)["randpro"].ToString());
    }

    [Fact]
    public void APolishDrawOfAnEmptyStatAddsNone()
    {
        NewPlayer();
        int id = I(EquippedGun()["id"]);
        BralaVio.FightCorpse.VO.Equip.EquipPolishStarVO star = EquipManager.Instance.GetEquipPolishStar("1_1");
        BralaVio.FightCorpse.VO.Equip.EquipPolishVO polish = EquipManager.Instance.GetEquipPolish("1_1");
        string propeties = polish.propeties;
        int num = star.propety_num;
        // three draws of "no stat", hit and crit
        star.propety_num = 3;
        polish.propeties = ",hit,crit";
        try
        {
            Do(15130, new CCMD15130 { gid = id, type = 1 });
        }
        finally
        {
            star.propety_num = num;
            polish.propeties = propeties;
        }
        List<string> roll = new List<string>(GoodsRow(id)["new_polish_pro"].ToString().Split(','));
        roll.Sort();
        Assert.Equal(2, roll.Count);
        Assert.StartsWith("crit|", roll[0]);
        Assert.StartsWith("hit|", roll[1]);
    }

    [Fact]
    public void AVestsDrawOfAnEmptyAttributeAddsNone()
    {
        BralaVio.FightCorpse.VO.DropEquipConfigVO drop = EquipManager.Instance.GetDropEquipConfigVO("6_1");
        string propeties = drop.propeties;
        string pro = drop.propeties_pro;
        int num = drop.propety_num;
        // three draws of "no attribute", def and dodge for the new player's vest
        drop.propety_num = 3;
        drop.propeties = ",def,dodge";
        try
        {
            NewPlayer();
            List<string> randpro = new List<string>(Goods(60001)[0]["randpro"].ToString().Split(','));
            randpro.Sort();
            Assert.Equal(2, randpro.Count);
            Assert.StartsWith("def|", randpro[0]);
            Assert.StartsWith("dodge|", randpro[1]);

            // one draw, always "no attribute": a vest without one
            drop.propety_num = 1;
            drop.propeties_pro = "10000,0,0";
            BaseModle modle = new BaseModle();
            // give_goods returns the new row's id, which is then looked up to check that its
            // randpro is empty.
            int vest = modle.give_goods("60001", "4", 1);
            Assert.Equal("", GoodsRow(vest)["randpro"].ToString());
        }
        finally
        {
            drop.propety_num = num;
            drop.propeties = propeties;
            drop.propeties_pro = pro;
        }
    }

    [Fact]
    public void AFlatBonusOutsideTheBaseStatsCountsOnce()
    {
        NewPlayer();
        int gun = I(EquippedGun()["id"]);
        // a polish row of the worn gun for a stat that is not one of the base ones
        string path = Path.Combine(Game.DataDir, "goods_attribute.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        // This row adds 7 mp to the worn gun. Because mp is not a base stat, the equip and unequip
        // of the vest afterwards makes the server recompute attributes, and mp must come out as 7
        // rather than 14.
        JsonData row = new JsonData();
        row["player_id"] = 0;
        row["gid"] = gun;
        row["type"] = "2";
        row["fieldname"] = "mp";
        row["fieldvalue"] = "7";
        rows.Add(row);
        File.WriteAllText(path, rows.ToJson());

        int vest = I(Goods(60001)[0]["id"]);
        Do(15030, new CCMD15030 { gid = vest, equip = 1 });
        Do(15030, new CCMD15030 { gid = vest, equip = 0 });
        Assert.Equal(7, I(JsonMapper.ToObject(LocalManager.Instance.GetPlayerAtt())["mp"]));
    }

    [Fact]
    public void PolishRollsAndKeepsTheRoll()
    {
        NewPlayer();
        int id = I(EquippedGun()["id"]);
        // Type 1 rolls into new_polish_pro and raises polish_num; type 3 then moves that roll into
        // polish_pro and empties new_polish_pro.
        JsonData reply = Do(15130, new CCMD15130 { gid = id, type = 1 });
        string roll = GoodsRow(id)["new_polish_pro"].ToString();
        Assert.NotEqual("", roll);
        Assert.Equal(1, I(GoodsRow(id)["polish_num"]));

        Do(15130, new CCMD15130 { gid = id, type = 3 });
        Assert.Equal(roll, GoodsRow(id)["polish_pro"].ToString());
        Assert.Equal("", GoodsRow(id)["new_polish_pro"].ToString());

        // without the polish material the roll is refused
        int material = EquipManager.Instance.GetEquipPolish("1_1").material;
        JsonData stack = Goods(material)[0];
        // Selling the whole stack (its full num) leaves no polish material, so the next roll is
        // refused with ERROR2.
        Do(15306, new CCMD15306 { type = 1, goodsIdList = { I(stack["id"]) }, goodsNumList = { I(stack["num"]) } });
        Assert.Equal(Lan("POLISH_GOODS_ERROR2"), Do(15130, new CCMD15130 { gid = id, type = 1 })["error"].ToString());
    }

    [Fact]
    public void WeaponPartsGoInAHoleTheWeaponLevelOpensAndComeOutForGold()
    {
        NewPlayer();
        int gun = I(EquippedGun()["id"]);
        JsonData part = CareerGoods(b => b.type == 3);
        int pid = I(part["id"]);
        // Hole 3 is not yet open at the new gun's level, while hole 0 is.
        Assert.Equal(Lan("WEAPON_PART_LEVEL_LOW"), Do(15301, new CCMD15301 { gid = gun, pid = pid, hole_num = 3, type = 1 })["error"].ToString());

        Do(15301, new CCMD15301 { gid = gun, pid = pid, hole_num = 0, type = 1 });
        Assert.Equal(0, I(GoodsRow(pid)["location"]));
        // After fitting, the holes string starts with the part's row id and a "|", the part's row
        // moves to location 0, and its catalogue id joins the gun's parts string.
        Assert.StartsWith(pid + "|", GoodsRow(gun)["holes"].ToString());
        Assert.Contains(part["goods_id"].ToString(), GoodsRow(gun)["parts"].ToString());

        int gold = I(Player()["gold"]);
        // Unloading costs gold by the part's star, and the part returns to the bag (location 4).
        int cost = EquipManager.Instance.GetWeaponUnloadCost(I(part["star"]));
        Do(15301, new CCMD15301 { gid = gun, pid = pid, hole_num = 0, type = 2 });
        Assert.Equal(4, I(GoodsRow(pid)["location"]));
        Assert.Equal(gold - cost, I(Player()["gold"]));

        // the hole, already empty, stays in the holes string
        Do(15301, new CCMD15301 { gid = gun, pid = pid, hole_num = 0, type = 2 });
        // Unloading an empty hole again still leaves all four holes in the string, each as 0.
        Assert.Equal("0|0|0|0", GoodsRow(gun)["holes"].ToString());
    }

    [Fact]
    public void ASecondSightInAHoleLeavesTheGunsOwnSightInItsParts()
    {
        NewPlayer();
        JsonData gun = EquippedGun();
        int id = I(gun["id"]);
        Assert.Equal("30001", gun["parts"].ToString());
        // a second Red Dot Sight (id 99) in the bag
        string path = Path.Combine(Game.DataDir, "goods.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        // The copy is made from the existing 30001 row, so only id and location need changing to
        // give a separate bag piece.
        JsonData sight = JsonMapper.ToObject(Goods(30001)[0].ToJson());
        sight["id"] = 99;
        sight["location"] = 4;
        rows.Add(sight);
        File.WriteAllText(path, rows.ToJson());

        Do(15301, new CCMD15301 { gid = id, pid = 99, hole_num = 0, type = 1 });
        // The gun's own sight stays in parts, and the fitted one is appended, giving two entries.
        // Unfitting removes just the appended one.
        Assert.Equal("30001|30001", GoodsRow(id)["parts"].ToString());
        Do(15301, new CCMD15301 { gid = id, pid = 99, hole_num = 0, type = 2 });
        Assert.Equal("30001", GoodsRow(id)["parts"].ToString());

        // replaced by the magazine, the fitted sight goes and the gun's own stays
        Do(15301, new CCMD15301 { gid = id, pid = 99, hole_num = 0, type = 1 });
        int magazine = I(Goods(30002)[0]["id"]);
        // Fitting into hole 0 while it holds the sight replaces it: the sight's entry leaves parts
        // and the magazine's 30002 is added after the gun's own 30001.
        Do(15301, new CCMD15301 { gid = id, pid = magazine, hole_num = 0, type = 1 });
        Assert.Equal("30001|30002", GoodsRow(id)["parts"].ToString());
    }

    [Fact]
    public void ComposeTakesMaterialAndGold()
    {
        NewPlayer();
        JsonData material = CareerGoods(b => EquipManager.Instance.GetMaterialComposeVO(b.goods_id) != null);
        BralaVio.FightCorpse.VO.Material.MaterialComposeVO compose = EquipManager.Instance.GetMaterialComposeVO(I(material["goods_id"]));
        int id = I(material["id"]);
        // A num of 1000 asks for far more than the stack holds, so the request is refused before
        // any gold is taken.
        Assert.Equal(Lan("MATERIAL_NOT_ENOUGH"), Do(15307, new CCMD15307 { id = id, num = 1000 })["error"].ToString());

        int gold = I(Player()["gold"]);
        JsonData reply = Do(15307, new CCMD15307 { id = id, num = 1 });
        Assert.Equal(Lan("COMPOSE_GOODS_SUCCESS"), reply["info"].ToString());
        Assert.Equal(gold - compose.gold, I(reply["playerinfo"]["gold"]));
        // One compose takes compose.num pieces from the stack and compose.gold from the player.
        // For a stack of 12 with a num of 3, the stack drops to 9.
        Assert.Equal(I(material["num"]) - compose.num, I(GoodsRow(id)["num"]));
        Assert.NotEmpty(Goods(compose.compose_goods));

        Set("gold", 0);
        Assert.Equal(Lan("GOLD_NOT_ENOUGH"), Do(15307, new CCMD15307 { id = id, num = 1 })["error"].ToString());
    }

    [Fact]
    public void BetGivesTheTutorialPrizesThenCharges()
    {
        NewPlayer();
        // Before the tutorial ends (newstep below 9999) draws are free and fixed: type 1 gives
        // goods 40000 at 3 stars, and type 0 gives 43100 and skill 20001.
        JsonData reply = Do(15300, new CCMD15300 { type = 1, num = 1 });
        Assert.Equal(40000, I(reply["goods"][0]["goods_id"]));
        Assert.Equal(3, I(reply["goods"][0]["star"]));
        reply = Do(15300, new CCMD15300 { type = 0, num = 1 });
        Assert.Equal(43100, I(reply["goods"][0]["goods_id"]));
        Assert.Equal(20001, I(reply["skills"][0]["skill_id"]));

        Set("newstep", 9999);
        int cost = BetGoodsConfig.Instance.GetBetGoodsConfig(0).cost1;
        // Setting gold to exactly cost1 lets one draw through and leaves 0, so the next draw fails
        // on gold.
        Set("gold", cost);
        reply = Do(15300, new CCMD15300 { type = 0, num = 1, costtype = 0 });
        Assert.Equal(1, reply["goods"].Count);
        Assert.Equal(0, I(reply["playerinfo"]["gold"]));
        Assert.Equal(Lan("GOLD_NOT_ENOUGH"), Do(15300, new CCMD15300 { type = 0, num = 1, costtype = 0 })["error"].ToString());
        // Gold is still 0 here, yet the answer is the full-bag text, so the bag is checked before
        // the gold.
        Set("cell_num", 0);
        Assert.Equal(Lan("BACKPACK_IS_FULL"), Do(15300, new CCMD15300 { type = 0, num = 1, costtype = 0 })["error"].ToString());
    }

    [Fact]
    public void ATenDrawPaidWithTicketsTakesTenTickets()
    {
        NewPlayer();
        Set("newstep", 9999);
        // the gold box's ticket, of which the new player holds two
        int id = I(Goods(10006)[0]["id"]);
        int had = I(GoodsRow(id)["num"]);
        Assert.True(had < 10);
        // num 2 with costtype 1 is the ten draw paid in tickets. With fewer than ten, it is
        // refused and none of the tickets are taken.
        Assert.Equal(Lan("MATERAIL_NOT_ENOUGH"), Do(15300, new CCMD15300 { type = 0, num = 2, costtype = 1 })["error"].ToString());
        Assert.Equal(had, I(GoodsRow(id)["num"]));

        EditSave("goods", rows =>
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (I(rows[i]["id"]) == id)
                {
                    rows[i]["num"] = 10;
                }
            }
        });
        JsonData reply = Do(15300, new CCMD15300 { type = 0, num = 2, costtype = 1 });
        // After drawing with exactly ten tickets, no row of 10006 has a num above 0, whether the
        // row is emptied or removed.
        Assert.Empty(Goods(10006).FindAll(row => I(row["num"]) > 0));
        Assert.True(reply["goods"].Count >= 10);
    }

    [Fact]
    public void SkillUpgradeNeedsThePlayerLevelAndGold()
    {
        NewPlayer();
        // The tutorial draw of type 0 gives a skill, so the login reply has a skill row to
        // upgrade.
        Do(15300, new CCMD15300 { type = 0, num = 1 });
        JsonData skill = Do(10000, new CCMD10000())["skills"][0];
        int id = I(skill["id"]);
        Assert.Equal(Lan("ROLE_LEVEL_NOT_REACH"), Do(15303, new CCMD15303 { id = id })["error"].ToString());

        Set("level", 2);
        Set("gold", 0);
        int cost = SkillManager.Instance.GetSkillVOByTypeId(I(skill["skill_id"])).getLevelVo(2).gold;
        // A level-2 cost of 0 cannot fail on gold, so the gold error is only asserted when the
        // level costs something.
        if (cost > 0)
        {
            Assert.Equal(Lan("GOLD_NOT_ENOUGH"), Do(15303, new CCMD15303 { id = id })["error"].ToString());
        }
        // Gold set to exactly the cost must end at 0, which shows the cost is taken once.
        Set("gold", cost);
        JsonData reply = Do(15303, new CCMD15303 { id = id });
        Assert.Equal(2, I(reply["skills"][0]["level"]));
        Assert.Equal(0, I(Player()["gold"]));
    }

    [Fact]
    public void ShopBuyPaysCashOrHonour()
    {
        NewPlayer();
        ShopGoodsVoPick(out int rowId, out int price, out int goodsId);
        int cash = I(Player()["cash"]);
        JsonData reply = Do(15019, new CCMD15019 { type = 2, id = rowId });
        Assert.Equal(cash - price, I(reply["playerinfo"]["cash"]));
        Assert.Equal(goodsId, I(reply["goods"][0]["goods_id"]));
        // The same row bought with honour (type 1) is refused, since the new player's honour does
        // not cover it.
        Assert.Equal(Lan("HONOUR_NOT_ENOUGH"), Do(15019, new CCMD15019 { type = 1, id = rowId })["error"].ToString());
        Set("cash", 0);
        Assert.Equal(Lan("CASH_NOT_ENOUGH"), Do(15019, new CCMD15019 { type = 2, id = rowId })["error"].ToString());
    }

    private static void ShopGoodsVoPick(out int rowId, out int price, out int goodsId)
    {
        foreach (BrateLix.Scene.Shop.Vo.ShopGoodsVo vo in ShopManager.Instance.ShopGoodsVoDic.Values)
        {
            // The first row in the dictionary's enumeration order that has both a cash price and
            // an honour price and a goods_id above 10 is used. If none exists the test stops with
            // the exception.
            if (vo.honour > 0 && vo.price > 0 && vo.goods_id > 10)
            {
                rowId = vo.id;
                price = vo.price;
                goodsId = vo.goods_id;
                return;
            }
        }
        throw new InvalidOperationException("no shop row with a price and honour");
    }

    [Fact]
    public void TaskAwardIsPaidOnceAfterTheTaskIsDone()
    {
        NewPlayer();
        JsonData tasks = Do(10000, new CCMD10000())["task"];
        int rowId = I(tasks[0]["id"]);
        // A task not yet finished cannot be claimed and gets an empty reply.
        Assert.Null(Do(15608, new CCMD15608 { task_id = rowId }));

        Do(15609, new CCMD15609 { task_ids = { rowId } });
        // the task's goal depends on the table; the test marks it done in the save
        string path = Path.Combine(Game.DataDir, "player_task.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        // The first saved task row is marked done (state 2) directly. Claiming then moves it to
        // state 3 (paid), and a second claim gets an empty reply.
        rows[0]["state"] = 2;
        File.WriteAllText(path, rows.ToJson());

        JsonData reply = Do(15608, new CCMD15608 { task_id = rowId });
        Assert.Equal(rowId, I(reply["task"][0]["id"]));
        Assert.Equal(3, I(reply["task"][0]["state"]));
        Assert.Null(Do(15608, new CCMD15608 { task_id = rowId }));
    }

    // The state of the listed task of that config id, or -1.
    private static int TaskState(JsonData tasks, int taskId)
    {
        for (int i = 0; i < tasks.Count; i++)
        {
            if (I(tasks[i]["task_id"]) == taskId)
            {
                return I(tasks[i]["state"]);
            }
        }
        return -1;
    }

    [Fact]
    public void APerfectClearTaskIsDoneOnlyWithThreeStarsOnEveryMapAndLevel()
    {
        NewPlayer();
        // a perfect clear of city 1, offered once the recycler achievement (302) is paid
        TaskVO perfect = new TaskVO { id = 901, task_id = 901, type = 3, beforetask = 302, title = "t", desc = "d", award = "gold|1", condition = "wanmeitongguan|1" };
        TaskManager.Instance.TaskDic.Add(perfect.task_id, perfect);
        try
        {
            EditSave("player_task", rows =>
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    if (I(rows[i]["task_id"]) == 302)
                    {
                        rows[i]["state"] = 3;
                    }
                }
            });
            // city 1 cleared with three stars on the normal level only
            EditSave("player_map", rows =>
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    if (I(rows[i]["city_id"]) == 1)
                    {
                        rows[i]["status_1"] = 2;
                        rows[i]["star_1"] = 3;
                    }
                }
            });
            // With only star_1 at 3 the perfect clear is offered but stays at state 0.
            Assert.Equal(0, TaskState(Do(10000, new CCMD10000())["task"], 901));

            // every level with three stars: offered again, it is done at once
            EditSave("player_task", rows =>
            {
                // The loop runs backwards so RemoveAt does not shift rows not yet visited.
                // JsonData is cast to IList because that is where RemoveAt is available. The task
                // is removed so login offers it again and checks it at once.
                for (int i = rows.Count - 1; i >= 0; i--)
                {
                    if (I(rows[i]["task_id"]) == 901)
                    {
                        ((System.Collections.IList)rows).RemoveAt(i);
                    }
                }
            });
            EditSave("player_map", rows =>
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    if (I(rows[i]["city_id"]) == 1)
                    {
                        rows[i]["star_2"] = 3;
                        rows[i]["star_3"] = 3;
                    }
                }
            });
            Assert.Equal(2, TaskState(Do(10000, new CCMD10000())["task"], 901));
        }
        finally
        {
            TaskManager.Instance.TaskDic.Remove(perfect.task_id);
        }
    }

    [Fact]
    public void MailAwardIsClaimedOnceAndNeedsBagRoom()
    {
        NewPlayer();
        MailVO mail = new MailVO { type = 2, title = "t", content = "c", award = "1|100", state = 1 };
        LocalManager.Instance.MakeLocalMail(mail);
        int gold = I(Player()["gold"]);
        // The mail award "1|100" raises gold by 100; claiming the same mail again leaves gold
        // where it was.
        Assert.Equal(gold + 100, I(Do(61001, new CCMD61001 { id = mail.id })["playerinfo"]["gold"]));
        Assert.Equal(gold + 100, I(Do(61001, new CCMD61001 { id = mail.id })["playerinfo"]["gold"]));

        // a goods mail, as the server sends when the bag is full
        JsonData armour = CareerGoods(b => b.type == 2 || b.type == 6 || b.type == 7 || b.type == 8);
        // PushGoodsInMail returns the new mail's id, used below to claim that mail alone.
        int goodsMail = new BaseModle().PushGoodsInMail(2, "t", "c", armour["goods_id"] + "|1", 1, string.Empty, string.Empty);
        Set("cell_num", 0);
        Assert.Equal(Lan("BACKPACK_IS_FULL"), Do(61001, new CCMD61001 { id = goodsMail })["error"].ToString());
        Set("cell_num", 100);
        JsonData reply = Do(61001, new CCMD61001 { id = goodsMail });
        Assert.Equal(Lan("MAIL_GET_GOODS_SUCCESS"), reply["info"].ToString());
        Assert.Equal(armour["goods_id"].ToString(), reply["goods"][0]["goods_id"].ToString());
    }

    [Fact]
    public void ClaimAllStopsAtTheMailTheBagCannotHoldAndKeepsWhatItGave()
    {
        NewPlayer();
        int armour = I(CareerGoods(b => b.type == 2 || b.type == 6 || b.type == 7 || b.type == 8)["goods_id"]);
        int first = new BaseModle().PushGoodsInMail(2, "t", "c", armour + "|1", 1, string.Empty, string.Empty);
        int second = new BaseModle().PushGoodsInMail(2, "t", "c", armour + "|1", 1, string.Empty, string.Empty);
        int had = Goods(armour).Count;
        // room for one more piece in the bag
        int used = 0;
        JsonData goods = Do(10000, new CCMD10000())["goods"];
        for (int i = 0; i < goods.Count; i++)
        {
            // Bag cells are counted as rows at location 4 that are not type 4 and still have
            // pieces. Materials (type 4) are left out, matching the count the full-bag check needs
            // for this test to leave room for exactly one piece.
            used += I(goods[i]["location"]) == 4 && I(goods[i]["type"]) != 4 && I(goods[i]["num"]) > 0 ? 1 : 0;
        }
        Set("cell_num", used + 1);

        // An id of -1 claims all mails. With room for one, the first mail is paid and the second
        // stays unread without an error. With 2 pieces held before, the count becomes 3 and one
        // mail remains.
        JsonData reply = Do(61001, new CCMD61001 { id = -1 });
        Assert.False(Has(reply, "error"));
        Assert.Equal(had + 1, Goods(armour).Count);
        JsonData mails = Do(10000, new CCMD10000())["mail"];
        Assert.Equal(1, mails.Count);
        Assert.Equal(second, I(mails[0]["id"]));

        Set("cell_num", 100);
        Do(61001, new CCMD61001 { id = -1 });
        Assert.Equal(had + 2, Goods(armour).Count);
        Assert.NotEqual(first, second);
    }

    [Fact]
    public void CheckInOncePerDay()
    {
        NewPlayer();
        JsonData list = Do(10000, new CCMD10000())["dialycheck"]["list"];
        JsonData open = null;
        // The loop keeps the last entry with status 1, so that is the day claimed.
        for (int i = 0; i < list.Count; i++)
        {
            if (I(list[i]["status"]) == 1)
            {
                open = list[i];
            }
        }
        JsonData reply = Do(61000, new CCMD61000 { id = I(open["id"]) });
        Assert.Equal(1, I(reply["dialycheck"]["totalday"]));
        // A second claim of the same day is refused with ERROR1 and totalday stays 1.
        Assert.Equal(Lan("DIALY_CHECK_ERROR1"), Do(61000, new CCMD61000 { id = I(open["id"]) })["error"].ToString());
    }

    [Fact]
    public void CheckInPaysTheDayClaimedNotADayOfAnotherMonth()
    {
        NewPlayer();
        // a reward on a day of January whose date reads like this month's first day when the parts
        // are run together (December 1 and January 21, November 1 and January 11); in other months
        // no such day exists
        int month = DateTime.Now.Month;
        BasicDialyCheckVO other = new BasicDialyCheckVO { year = DateTime.Now.Year, month = 1, day = month == 12 ? 21 : 11, goods = "2|7" };
        Dictionary<int, BasicDialyCheckVO> config = DialyCheckManager.Instance.DialyCheckDic;
        // The entry is added under key -1 and removed in the finally block. Cash must stay
        // unchanged, so its reward of goods 2 is not paid by mistake.
        config.Add(-1, other);
        try
        {
            JsonData list = Do(10000, new CCMD10000())["dialycheck"]["list"];
            JsonData open = null;
            for (int i = 0; i < list.Count; i++)
            {
                if (I(list[i]["status"]) == 1)
                {
                    open = list[i];
                }
            }
            int gold = I(Player()["gold"]);
            int cash = I(Player()["cash"]);
            JsonData reply = Do(61000, new CCMD61000 { id = I(open["id"]) });
            Assert.Equal(1, I(reply["dialycheck"]["totalday"]));
            Assert.Equal(cash, I(reply["playerinfo"]["cash"]));
            // Gold rises by the day's num only when the claimed day's goods is 1; otherwise it is
            // unchanged.
            Assert.Equal(I(open["goods"]) == 1 ? gold + I(open["num"]) : gold, I(reply["playerinfo"]["gold"]));
        }
        finally
        {
            config.Remove(-1);
        }
    }

    [Fact]
    public void EnterSceneFightResultAndBoxes()
    {
        NewPlayer();
        MapVO map = MapManager.Instance.GetCityVOById(1).maps[0];
        JsonData enter = Do(12005, new CCMD12005 { cityId = 1, mapId = map.id, model = 1 });
        Assert.Equal(1, I(enter["result"]));
        // With model 1 the entry succeeds with result 1, and the reply carries one drop entry per
        // monster of the map.
        Assert.Equal(map.GetMonsterNum(), enter["drop"].Count);

        // a box given on entry opens once
        if (enter["tdrop"].IsArray && enter["tdrop"].Count > 0)
        {
            string code = enter["tdrop"][0]["code"].ToString();
            Assert.True(Has(Do(30005, new CCMD30005 { code = code }), "gotGoods"));
            Assert.Null(Do(30005, new CCMD30005 { code = code }));
        }
        // A code that matches no chest gets an empty reply.
        Assert.Null(Do(30005, new CCMD30005 { code = "-1" }));

        List<string> picked = new List<string>();
        for (int i = 0; i < enter["drop"].Count; i++)
        {
            picked.Add(enter["drop"][i].ToString());
        }
        int gold = I(Player()["gold"]);
        // Sending back every dropped entry as picked, with 3 stars, marks the map cleared
        // (status_1 = 2, star_1 = 3). The gold paid is at least the map's own gold.
        JsonData result = Do(15305, new CCMD15305 { cityId = 1, mapId = map.id, score = 100, star = 3, level = 1, monster_num = 2, goods_str = string.Join("|", picked) });
        Assert.True(I(result["gold"]) >= map.gold);
        Assert.Equal(gold + I(result["gold"]), I(result["playerinfo"]["gold"]));
        JsonData maps = result["player_map"];
        for (int i = 0; i < maps.Count; i++)
        {
            if (I(maps[i]["map_id"]) == map.id)
            {
                Assert.Equal(2, I(maps[i]["status_1"]));
                Assert.Equal(3, I(maps[i]["star_1"]));
            }
        }

        // after the tutorial a field map costs energy
        Set("newstep", 9999);
        int energy = I(Player()["energy"]);
        Do(12005, new CCMD12005 { cityId = 1, mapId = map.id, model = 1 });
        Assert.Equal(energy - map.energy1, I(Player()["energy"]));
        Set("energy", 0);
        // energy_time is set to now so no energy is regained before the entry, and 0 energy is
        // refused.
        Set("energy_time", (int)(DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds);
        Assert.Equal(Lan("ENERGY_NOT_ENOUGH"), Do(12005, new CCMD12005 { cityId = 1, mapId = map.id, model = 1 })["error"].ToString());
    }

    [Fact]
    public void StarCollectionAndReviveAwards()
    {
        NewPlayer();
        // star award of a city: not before the city's maps hold its stars, then paid once
        int gold0 = I(Player()["gold"]);
        // Asking for an award before the city's maps hold the stars gets an empty reply and pays
        // nothing.
        Assert.Null(Do(30003, new CCMD30003 { cityId = 1, star = 3 }));
        Assert.Equal(gold0, I(Player()["gold"]));
        EditSave("player_map", rows =>
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (I(rows[i]["city_id"]) == 1)
                {
                    rows[i]["star_1"] = 3;
                }
            }
        });
        // Award keys are cityid_star, so "1_2" is city 1's 2-star award. Keys with no award row
        // are skipped, and each one found must pay its gold once only.
        foreach (string key in new string[] { "1_1", "1_2", "1_3" })
        {
            FuBenAwardVO award = MapManager.Instance.GetFuBenAwardVO(key);
            if (award != null)
            {
                int gold = I(Player()["gold"]);
                JsonData reply = Do(30003, new CCMD30003 { cityId = award.cityid, star = award.star });
                Assert.Equal(gold + award.gold, I(reply["playerinfo"]["gold"]));
                Assert.Null(Do(30003, new CCMD30003 { cityId = award.cityid, star = award.star }));
            }
        }

        // the collection award of the starting gun: paid once
        int gun = I(EquippedGun()["goods_id"]);
        int cash = I(Player()["cash"]);
        JsonData tujian = Do(30004, new CCMD30004 { goods_id = gun });
        // The collection award is looked up as goodsId_1 and paid in cash. The tujian entry then
        // has status 2, and a second request leaves cash unchanged.
        Assert.Equal(cash + GoodsListManage.Instance.GetTuJianVO(gun + "_1").cash, I(tujian["playerinfo"]["cash"]));
        Assert.Equal(2, I(tujian["tujian"][0]["status"]));
        Assert.Equal(I(tujian["playerinfo"]["cash"]), I(Do(30004, new CCMD30004 { goods_id = gun })["playerinfo"]["cash"]));

        // a revive in a map costs its diamonds; without them it is refused
        Do(12005, new CCMD12005 { cityId = 1, mapId = MapManager.Instance.GetCityVOById(1).maps[0].id, model = 1 });
        cash = I(Player()["cash"]);
        JsonData revive = Do(20004, null);
        Assert.Equal(6, I(revive["revivecost"]));
        Assert.True(revive["gotGoods"].Count > 0);
        int got = 0;
        for (int i = 0; i < revive["gotGoods"].Count; i++)
        {
            // Goods id 2 in gotGoods is counted as cash, so the expected cash is the old cash
            // minus 6 plus those amounts. From 20 cash with 3 given back, for example, it ends at
            // 17.
            got += I(revive["gotGoods"][i]["goods_id"]) == 2 ? I(revive["gotGoods"][i]["num"]) : 0;
        }
        Assert.Equal(cash - 6 + got, I(revive["playerinfo"]["cash"]));
        Assert.Equal(1, I(Player()["relive_times"]));
        // With 5 cash, below the cost of 6, the revive is refused and the cash stays 5.
        Set("cash", 5);
        Assert.Equal(Lan("CASH_NOT_ENOUGH"), Do(20004, null)["error"].ToString());
        Assert.Equal(5, I(Player()["cash"]));
    }

    [Fact]
    public void APickedDropPaysAsOftenAsItDropped()
    {
        NewPlayer();
        MapVO map = MapManager.Instance.GetCityVOById(1).maps[0];
        Do(12005, new CCMD12005 { cityId = 1, mapId = map.id, model = 1 });
        // two of the monsters dropped the drop list's material
        BralaVio.FightCorpse.VO.drop.ItemVO drop = DropManager.Instance.GetDropVOById(map.dropid).items.Find(item => item.type == 6 && IsMaterial(GoodsListManage.Instance.getBasicGood(item.goods_id)));
        // The map's drop list now holds the material twice, so picking it three times must pay
        // only 2 × drop.num pieces.
        EditSave("player_fuben", fuben => fuben["drop"] = drop.id + "|" + drop.id + "|");
        int had = Goods(drop.goods_id).Count > 0 ? I(Goods(drop.goods_id)[0]["num"]) : 0;
        string picked = drop.id + "|" + drop.id + "|" + drop.id;
        Do(15305, new CCMD15305 { cityId = 1, mapId = map.id, score = 100, star = 3, level = 1, monster_num = 5, goods_str = picked });
        Assert.Equal(had + 2 * drop.num, I(Goods(drop.goods_id)[0]["num"]));
    }

    [Fact]
    public void TheLastMapOfACityPaysItsOwnGoldAndExp()
    {
        NewPlayer();
        List<MapVO> maps = MapManager.Instance.GetCityVOById(1).maps;
        JsonData result = null;
        foreach (MapVO map in maps)
        {
            Do(12005, new CCMD12005 { cityId = 1, mapId = map.id, model = 1 });
            result = Do(15305, new CCMD15305 { cityId = 1, mapId = map.id, score = 100, star = 3, level = 1, monster_num = 5, goods_str = string.Empty });
        }
        MapVO last = maps[maps.Count - 1];
        Assert.Equal(last.gold, I(result["gold"]));
        // Only the first comma field of exp is paid as the result's exp; for an exp of "120,30"
        // the result's exp would be 120.
        Assert.Equal(int.Parse(last.exp.Split(',')[0]), I(result["exp"]));
    }

    [Fact]
    public void AMapWithoutChestsLeavesNoChestOfTheMapBefore()
    {
        NewPlayer();
        JsonData enter = Do(12005, new CCMD12005 { cityId = 1, mapId = MapManager.Instance.GetCityVOById(1).maps[0].id, model = 1 });
        string code = enter["tdrop"][0]["code"].ToString();
        // the weekday trials have no chest monsters
        MapVO trial = MapManager.Instance.GetCityVOById(9999).maps[0];
        // Entering a trial map with no chests succeeds and discards the chest left by the map
        // before, so its code no longer opens.
        Assert.Equal(1, I(Do(12005, new CCMD12005 { cityId = 9999, mapId = trial.id, model = 1 })["result"]));
        Assert.Null(Do(30005, new CCMD30005 { code = code }));
    }

    [Fact]
    public void AChestGivesTheGearItShows()
    {
        NewPlayer();
        JsonData enter = Do(12005, new CCMD12005 { cityId = 1, mapId = MapManager.Instance.GetCityVOById(1).maps[0].id, model = 1 });
        string code = enter["tdrop"][0]["code"].ToString();
        int dropId = I(enter["tdrop"][0]["drop_id"]);
        // a chest whose list holds a piece of armour, and the armour is what it holds this time
        BralaVio.FightCorpse.VO.drop.DropVO chest = DropManager.Instance.GetDropVOById(dropId);
        // The new item's id is dropId × 100 + 99; for drop 1001 it is 100199. Writing that id into
        // the chest's saved items_id fixes what the chest gives, so the armour and its 2 stars can
        // be checked.
        BralaVio.FightCorpse.VO.drop.ItemVO gear = new BralaVio.FightCorpse.VO.drop.ItemVO { id = dropId * 100 + 99, type = 6, goods_id = 60001, num = 1, star = 2 };
        chest.items.Add(gear);
        try
        {
            EditSave("player_fuben2", rows =>
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    if (rows[i]["id"].ToString() == code)
                    {
                        rows[i]["items_id"] = gear.id.ToString();
                    }
                }
            });
            int had = Goods(gear.goods_id).Count;
            JsonData reply = Do(30005, new CCMD30005 { code = code });
            Assert.Equal(gear.goods_id, I(reply["gotGoods"][0]["goods_id"]));
            Assert.Equal(had + 1, Goods(gear.goods_id).Count);
            Assert.Equal(gear.star, I(reply["goods"][0]["star"]));
        }
        finally
        {
            chest.items.Remove(gear);
        }
    }

    [Fact]
    public void AnOwnedItemRecordGoesThroughProtobuf()
    {
        MemoryStream stream = new MemoryStream();
        // The record is written to a stream and read back after rewinding to position 0, so attack
        // must survive serialisation.
        ProtoBuf.Serializer.Serialize(stream, new BrateLix.Local.DB.MPlayerGoodsVO { attack = 7 });
        stream.Position = 0;
        Assert.Equal(7, ProtoBuf.Serializer.Deserialize<BrateLix.Local.DB.MPlayerGoodsVO>(stream).attack);
    }

    [Fact]
    public void PaymentDoublesTheFirstAndGiftPacksPay()
    {
        NewPlayer();
        // the client keeps the cash shop of the login reply
        BaseCommand login = new BaseCommand();
        login.CommonInfo(Do(10000, new CCMD10000()));
        // The cash shop from the login reply is put into ShopManager, as the client would keep it,
        // before the payment is sent.
        ShopManager.Instance.cashShopList = login.cashShopList;
        BrateLix.Scene.Shop.Vo.CashShopVO row = login.cashShopList[0];
        int cash = I(Player()["cash"]);
        JsonData reply = Do(30000, new CCMD30000 { id = row.id });
        Assert.Equal(Lan("PAY_SUCCESS"), reply["info"].ToString());
        // The first purchase of a row pays (cash + present) twice and the second pays it once. For
        // a cash of 60 and a present of 0, the totals are +120 and then +180.
        Assert.Equal(cash + 2 * (row.cash + row.present), I(reply["playerinfo"]["cash"]));
        reply = Do(30000, new CCMD30000 { id = row.id });
        Assert.Equal(cash + 3 * (row.cash + row.present), I(reply["playerinfo"]["cash"]));

        // Gift pack 1 pays goods and sets xslb to 1 in the player row.
        reply = Do(30007, new CCMD30007 { id = 1 });
        Assert.True(reply["gotGoods"].Count > 0);
        Assert.Equal(1, I(reply["playerinfo"]["xslb"]));
    }
}
