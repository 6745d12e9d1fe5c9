// The forge (issue 9): strengthen, polish, weapon parts and material compose, through their windows.
using System.Collections.Generic;
using System.IO;
using BrateLix.Local;
using BrateLix.Scene.Characters;
using LitJson;
using Xunit;

/// <summary>
/// Tests the forge's windows (strengthen, polish, weapon parts, selling and compose) by driving the
/// game with Game.Do, then reading goods.txt, goods_attribute.txt and the player row under
/// Game.DataDir. Restart is the shared setup. It creates the "Smith" save at level 2 and optionally
/// plays in it. Then, with no game running, it applies an edit to the save files and logs into that
/// save on a new Game. The goods helpers read and rewrite goods.txt as a JSON array. They match
/// rows by the catalogue goods_id, and several rows may share one goods_id when the bag holds more
/// than one stack.
/// </summary>
public class ForgeTests
{
    // The saved goods rows of a catalogue id (the starter gun 40001, the gold draw ticket 10006, ...).
    private static List<JsonData> SavedGoodsRows(int goodsId)
    {
        // Collects every row with the goods_id, in file order. The list is empty when the bag
        // holds none.
        List<JsonData> list = new List<JsonData>();
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Game.DataDir, "goods.txt")));
        for (int i = 0; i < rows.Count; i++)
        {
            if ((int)rows[i]["goods_id"] == goodsId)
            {
                list.Add(rows[i]);
            }
        }
        return list;
    }

    private static JsonData SavedGoods(int goodsId)
    {
        // Only the first matching row is returned. With no match, the list indexer throws
        // ArgumentOutOfRangeException.
        return SavedGoodsRows(goodsId)[0];
    }

    // A second stack of the goods goodsId, with the id id, in the bag.
    private static void AddGoodsCopy(int goodsId, int id)
    {
        string path = Path.Combine(Game.DataDir, "goods.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        // The JSON round trip gives the new stack an object of its own. Only its id and its
        // location change; location 4 is a place in the bag, the same value an unloaded part
        // returns to.
        JsonData copy = JsonMapper.ToObject(SavedGoods(goodsId).ToJson());
        copy["id"] = id;
        copy["location"] = 4;
        rows.Add(copy);
        // The whole array is written back. Callers run this from Restart's edit, between the two
        // games, so the next game reads the added stack.
        File.WriteAllText(path, rows.ToJson());
    }

    private static void SetGoods(int goodsId, string field, int value)
    {
        string path = Path.Combine(Game.DataDir, "goods.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        for (int i = 0; i < rows.Count; i++)
        {
            if ((int)rows[i]["goods_id"] == goodsId)
            {
                // Every matching row gets the value, so all stacks of that goods change.
                rows[i][field] = value;
            }
        }
        File.WriteAllText(path, rows.ToJson());
    }

    // A new player at the forge's level (2; who plays first, if given), then the same save started again after
    // edit (the player's level, gold, goods, ...).
    private static Game Restart(System.Action edit, System.Action<Game> play = null)
    {
        // The first game is disposed before edit runs. That way the edits land on the finished
        // save and are not written over by a running game.
        using (Game first = Game.LoggedIn("Smith", new Dictionary<string, string>(), ("level", 2)))
        {
            if (play != null)
            {
                play(first);
            }
        }
        edit();
        // The second game logs into the same save name and reads the edited files.
        Game game = new Game(new Dictionary<string, string>(), true);
        game.LogIn("Smith");
        return game;
    }

    [Fact]
    public void StrengthenThePickedGunForCash()
    {
        using (Game game = Restart(() => Game.SetPlayer(("level", 5))))
        {
            game.Do("tap daojuxiangzi");
            Assert.Contains("labName  label=\"Recruit Rifle\"", game.Do("show SelEquipStrenWindow"));
            game.Do("click btnStrengthen");
            // Before and after: attack 120 and 120 * 1.05 (the first level's +500/10000), as the strengthen gives it.
            string window = game.Do("show StrengthenWindow");
            // 120 × (10000 + 500) / 10000 = 126, the attack after the first strengthen level.
            Assert.Contains("labOPro  label=\"Attack 120\"", window);
            Assert.Contains("labNPro  label=\"126\"", window);

            game.Do("click btnStreng2");
            game.Do("wait 30");
            Assert.Contains("label=\"Strengthen succeeded.\"", game.Do("show FontTip"));
            Assert.Contains("label=\"Recruit Rifle [ff6600]+1[-]\"", game.Do("show StrengthenWindow/Anchor/txtTitle"));
            JsonData gun = SavedGoods(40001);
            Assert.Equal(1, (int)gun["stren_num"]);
            Assert.Equal(126, (int)gun["attack"]);
            // The cash started at 500, and one strengthen took 10 of it.
            Assert.Equal(500 - 10, RoleManager.Instance.roleBaseInfo.cash);
        }
    }

    [Fact]
    public void AGunAtTheTopLevelIsNotOpenedForStrengthen()
    {
        // With level 100 the click yields only the tip; no strengthen window opens.
        using (Game game = Restart(() => SetGoods(40001, "level", 100)))
        {
            game.Do("tap daojuxiangzi");
            game.Do("click btnStrengthen");
            Assert.Contains("label=\"Strengthen level is at its maximum.\"", game.Do("show FontTip"));
            Assert.DoesNotContain("StrengthenWindow", game.Do("show"));
        }
    }

    [Fact]
    public void PolishRollsAndTheRollIsKept()
    {
        using (Game game = Restart(() => { }))
        {
            game.Do("tap gongzuotai01");
            game.Do("click WeaponItem(Clone)#1");
            game.Do("click btnStrengthen");
            // The keep button shows only once a roll is waiting.
            Assert.DoesNotContain("btnKeep", game.Do("show PolishPanle"));

            game.Do("click btnPolish1");
            // The pending roll is saved as text with '|' between a field and its value. stat[1] is
            // the text after the first '|', and the panel must show it after " +".
            string roll = (string)SavedGoods(40001)["new_polish_pro"];
            string[] stat = roll.Split('|');
            Assert.Contains("labNewPolishPro  label=\"", game.Do("show PolishPanle"));
            Assert.Contains(" +" + stat[1], game.Do("show PolishPanle/labNewPolishPro"));

            // Keeping moves the pending roll into polish_pro. It also clears the new-roll label
            // and hides the keep button again.
            game.Do("click btnKeep");
            Assert.Equal(roll, (string)SavedGoods(40001)["polish_pro"]);
            string panel = game.Do("show PolishPanle");
            Assert.Contains("labNewPolishPro  label=\"\"", panel);
            Assert.DoesNotContain("btnKeep", panel);

            // A roll for diamonds without them is refused and rolls nothing.
            LocalManager.Instance.UpdatePlayer("cash", "0");
            game.Do("click btnPolish2");
            Assert.Contains("label=\"Not enough diamonds.\"", game.Do("show FontTip"));
            Assert.Equal("", (string)SavedGoods(40001)["new_polish_pro"]);
        }
    }

    [Fact]
    public void AKeptRollReplacesTheEarlierOneAndStaysAfterARestart()
    {
        string kept = null;
        using (Game game = Restart(() => { }))
        {
            game.Do("tap gongzuotai01");
            game.Do("click WeaponItem(Clone)#1");
            game.Do("click btnStrengthen");
            // Rolls and keeps twice; kept ends up holding the second roll.
            for (int i = 0; i < 2; i++)
            {
                game.Do("click btnPolish1");
                kept = (string)SavedGoods(40001)["new_polish_pro"];
                game.Do("click btnKeep");
            }
        }
        // The gun's saved polish rows are the last kept roll's.
        List<string> rows = new List<string>();
        // Joins the type 2 attribute rows as field|value, separated by commas and in file order.
        // The result must equal the last kept roll, so nothing from the first roll remains.
        foreach (JsonData row in JsonMapper.ToObject(File.ReadAllText(Path.Combine(Game.DataDir, "goods_attribute.txt"))))
        {
            if (row["type"].ToString() == "2")
            {
                rows.Add(row["fieldname"] + "|" + row["fieldvalue"]);
            }
        }
        Assert.Equal(kept, string.Join(",", rows));
        using (Game game = new Game(new Dictionary<string, string>(), true))
        {
            game.LogIn("Smith");
            game.Do("click MainInfoWindow/Anchor/playerInfo");
            // The value of the first field in the kept roll appears in the player info as "(+value
            // )".
            Assert.Contains("(+" + kept.Split(',')[0].Split('|')[1] + " )", game.Do("show labMsg"));
        }
    }

    [Fact]
    public void PartsGoInAHoleAndComeOutForGold()
    {
        // Level 3 opens the gun's second hole, which the test then finds with no part to fit.
        using (Game game = Restart(() => SetGoods(40001, "level", 3)))
        {
            game.Do("tap wangge01");
            game.Do("click Holes/0");
            game.Do("click table/0");
            Assert.Contains("Label  label=\"Fit\"", game.Do("show WeaponTip"));
            game.Do("click WeaponTip/EquipInfoPanel/offset/buttons/btnStrengthen");
            // Once fitted, the part's location is 0, and the gun's holes text starts with the
            // part's id followed by '|'.
            int pid = (int)SavedGoods(30002)["id"];
            Assert.Equal("0", SavedGoods(30002)["location"].ToString());
            Assert.StartsWith(pid + "|", (string)SavedGoods(40001)["holes"]);
            Assert.Contains("pro4  label=\"Magazine: 30[00cc33] +10[-]\"", game.Do("show WeaponPartPanle/Weapon/property"));

            // The second hole (open at level 3) finds no part left to fit.
            game.Do("click Holes/1");
            Assert.Contains("labMsg  label=\"No parts available.\"", game.Do("show PartsList"));

            // Unloading asks first, with the cost of the part's star; without the gold the part stays in.
            game.Do("click Holes/0");
            game.Do("click WeaponTip/EquipInfoPanel/offset/buttons/btnEquip");
            Assert.Contains("label=\"Remove this part for 100 gold?\"", game.Do("show MessageBoxWindow"));
            // Gold is set to 0 before the confirmation, so the 100 gold removal is refused and the
            // part stays fitted.
            LocalManager.Instance.UpdatePlayer("gold", "0");
            game.Do("click btnOK");
            Assert.Contains("label=\"Not enough gold.\"", game.Do("show FontTip"));
            Assert.Equal("0", SavedGoods(30002)["location"].ToString());

            LocalManager.Instance.UpdatePlayer("gold", "5000");
            game.Do("click Holes/0");
            game.Do("click WeaponTip/EquipInfoPanel/offset/buttons/btnEquip");
            game.Do("click btnOK");
            // After paying, the part is back in the bag at location 4, and the gold is 5000 minus
            // the 100.
            Assert.Equal("4", SavedGoods(30002)["location"].ToString());
            Assert.Equal(5000 - 100, RoleManager.Instance.roleBaseInfo.gold);
            Assert.Contains("add", game.Do("show Holes/0"));
        }
    }

    [Fact]
    public void AReplacedPartLeavesItsHoleToTheNewOne()
    {
        // Played in the first game: fits the bag's only part into hole 0. The edit then adds a
        // second stack of the part with id 99, and the main game swaps that one in.
        System.Action<Game> fit = first =>
        {
            first.Do("tap wangge01");
            first.Do("click Holes/0");
            first.Do("click table/0");
            first.Do("click WeaponTip/EquipInfoPanel/offset/buttons/btnStrengthen");
        };
        using (Game game = Restart(() => AddGoodsCopy(30002, 99), fit))
        {
            game.Do("tap wangge01");
            game.Do("click Holes/0");
            game.Do("click WeaponTip/EquipInfoPanel/offset/buttons/btnParts");
            game.Do("click table/0");
            game.Do("click WeaponTip/EquipInfoPanel/offset/buttons/btnStrengthen");
            Assert.Contains("label=\"Replace the part in this slot?\"", game.Do("show MessageBoxWindow"));
            game.Do("click btnOK");
            // The holes text now starts with 99, and stack 99 is fitted at location 0.
            Assert.StartsWith("99|", (string)SavedGoods(40001)["holes"]);
            Assert.Equal("0", SavedGoodsRows(30002).Find(row => (int)row["id"] == 99)["location"].ToString());
        }
    }

    [Fact]
    public void PartOfAStackSellsForThePriceOfEachPieceSold()
    {
        // Sells 3 of the 12 tickets: 9 stay, and the gold rises by 10 for each ticket sold.
        using (Game game = Restart(() => SetGoods(10006, "num", 12)))
        {
            game.Do("tap jiazi01");
            game.Do("click WeaponItem(Clone)");
            game.Do("click btnParts");
            game.Do("type InPutNumWin/Anchor/txtNum 3");
            game.Do("click OkBtn");
            Assert.Equal(9, (int)SavedGoods(10006)["num"]);
            Assert.Equal(5000 + 3 * 10, (int)Game.Saved("player")["gold"]);
        }
    }

    [Fact]
    public void ComposeTakesTheTicketsAndTheCountStaysInItsRange()
    {
        using (Game game = Restart(() => SetGoods(10006, "num", 12)))
        {
            game.Do("tap jiazi01");
            game.Do("click btnEquip");
            // At a count of 1, a click on the left button keeps it at 1. From the maximum, a click
            // on the right button keeps it at 2.
            game.Do("click btnLeft");
            Assert.Contains("labNum  label=\"1\"", game.Do("show ComposeContent/Num"));
            game.Do("click btnMax");
            game.Do("click btnRight");
            Assert.Contains("labNum  label=\"2\"", game.Do("show ComposeContent/Num"));
            Assert.Contains("labGold  label=\"1000\"", game.Do("show ComposeContent/gold"));

            game.Do("click btnCompose");
            Assert.Contains("label=\"Compose complete.\"", game.Do("show FontTip"));
            // 12 tickets with a count of 2 leave 2, so each compose took 5 tickets. The 1000 gold
            // covers both composes.
            Assert.Equal(2, (int)SavedGoods(10006)["num"]);
            int diamondTickets = 0;
            foreach (JsonData row in SavedGoodsRows(10007))
            {
                diamondTickets += (int)row["num"];
            }
            Assert.Equal(1 + 2, diamondTickets);
            Assert.Equal(5000 - 1000, RoleManager.Instance.roleBaseInfo.gold);
            Assert.Equal(5000 - 1000, (int)Game.Saved("player")["gold"]);

            // The 2 tickets left are fewer than one compose needs, so the second compose is
            // refused.
            game.Do("click btnCompose");
            Assert.Contains("label=\"Not enough materials.\"", game.Do("show FontTip"));
        }
    }

    [Fact]
    public void ADragShorterThanAFifthOfAPageKeepsThePolishGridOnItsPage()
    {
        using (Game game = Restart(() => { }))
        {
            game.Do("tap gongzuotai01");
            // The grid's page offset is read straight from the weaponBox transform.
            UnityEngine.Transform box = UnityEngine.Object.FindObjectOfType<BralaVio.FightCorpse.HUD.Windows.PolishEquipListUI>().transform.Find("weaponBox");
            // A long drag left turns to the second page, which lies 890 along (the pages' layout step).
            game.Do("drag DragItembg -300 0");
            game.Do("wait 200");
            Assert.Equal(-890f, box.localPosition.x);

            // The grid snaps at every other drag's end; the snapping one, a short drag right, stays on the page.
            game.Do("drag DragItembg 10 0");
            // The two drags add up to 50 to the right. That is less than a fifth of the 890 page
            // step (178), so the page stays at -890.
            game.Do("drag DragItembg 40 0");
            game.Do("wait 200");
            Assert.Equal(-890f, box.localPosition.x);
        }
    }

    [Fact]
    public void AHoleLockedOnTheNextWeaponTakesNoClick()
    {
        // A second gun (id 99) at level 3, where the second hole opens; the worn one stays at level 1.
        System.Action edit = () =>
        {
            // Appends a copy of the gun with id 99. The last row is that copy, and it is raised to
            // level 3.
            AddGoodsCopy(40001, 99);
            string path = Path.Combine(Game.DataDir, "goods.txt");
            JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
            rows[rows.Count - 1]["level"] = 3;
            File.WriteAllText(path, rows.ToJson());
        };
        using (Game game = Restart(edit))
        {
            game.Do("tap wangge01");
            game.Do("click btnSelWeapon");
            // The list's rows in order (the worn gun first), each up to its id.
            string[] rows = game.Do("show SelectPanle/offset/goodsList/scroll/table").Split("WeaponListItem(Clone)");
            // Piece 0 of the split is the text before the first row. The row pieces therefore
            // count from 1, matching "#1" for the worn gun. FindIndex returns the position of the
            // row whose id is 99.
            game.Do("click WeaponListItem(Clone)#" + System.Array.FindIndex(rows, row => row.Contains("labID  label=\"99\"")));
            game.Do("click EquipInfoPanel/offset/buttons/btnStrengthen");
            Assert.Contains("labLevel  label=\"Lv3\"", game.Do("show WeaponPartPanle/Weapon/topInfo"));
            Assert.DoesNotContain("lock", game.Do("show Holes/1"));

            // Back on the worn gun the second hole is locked: a click on it opens no part list.
            game.Do("click btnSelWeapon");
            game.Do("click WeaponListItem(Clone)#1");
            game.Do("click EquipInfoPanel/offset/buttons/btnStrengthen");
            Assert.Contains("Label  label=\"Opens at level 3\"", game.Do("show Holes/1"));
            game.Do("click Holes/1");
            // After the click on the locked hole, the weapon's property panel still shows the
            // gun's attack, not a list of parts.
            Assert.Contains("pro1  label=\"Attack: 120\"", game.Do("show WeaponPartPanle/Weapon/property"));
        }
    }

    [Fact]
    public void AnIconDraggedOverSeveralFramesReportsOneRelease()
    {
        using (Game game = new Game())
        {
            // An item icon as its SetData wires it: the press goes to the icon.
            UnityEngine.GameObject go = new UnityEngine.GameObject("DragIcon");
            go.AddComponent<BralaVio.FightCorpse.HUD.Windows.WeaponItem>();
            BralaVio.FightCorpse.HUD.Windows.IconItem icon = go.AddComponent<BralaVio.FightCorpse.HUD.Windows.IconItem>();
            // Wires the press the way SetData does, because the icon here is built by hand.
            go.GetComponent<UIEventListener>().onPress = icon.OnPressItem;
            int released = 0;
            // Counts the release callbacks. The press followed by three drags must report exactly
            // one.
            icon.UnLongPressItemDelegateEvent = vo => released++;

            game.Do("press DragIcon");
            game.Do("drag DragIcon 5 0");
            game.Do("drag DragIcon 5 0");
            game.Do("drag DragIcon 5 0");
            Assert.Equal(1, released);
        }
    }
}
