// The bag (issue 8): equip and unequip through the item tip, sell, decompose, and the count box of a sale.
using System.Collections.Generic;
using System.IO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene.BackPack;
using LitJson;
using Xunit;

/// <summary>
/// Tests the bag through scripted Game commands, checking both the screens and the save file
/// goods.txt in Game.DataDir, which Goods and Location parse afresh on every call. Tests that need
/// other goods log in once to create the save, edit goods.txt, clear the client's goods list and
/// open a new Game over the edited save before logging in again; WithTickets does this for ticket
/// stacks. OkWithNothingPicked checks the tip a sell or decompose mode shows when OK comes with
/// nothing picked.
/// </summary>
public class BagTests
{
    // The armour tab's first cell holds the new player's vest (def 40, hp 200 and a random hp 20).
    private const string FirstCell = "weaponList0/0";

    [Fact]
    public void EquipAndUnequipThroughTheTipChangeTheWornItemAndTheStats()
    {
        using (Game game = new Game())
        {
            game.LogIn("Bagger");
            game.Do("tap shubao01");
            Assert.Contains("labDef  label=\"50\"", game.Do("show playerUI"));
            game.Do("click btn3");
            game.Do("click " + FirstCell);
            Assert.Contains("label=\"Recruit Vest\"", game.Do("show WeaponTip"));
            game.Do("click btnEquip");
            string screen = game.Do("show playerUI");
            // Equipping adds the vest's 40 def (50 to 90) and 220 hp, its 200 plus the random 20.
            Assert.Contains("labDef  label=\"90\"", screen);
            Assert.Contains("labHp  label=\"1220\"", screen);
            // In the save, location 1 goes with a worn item and 4 with one in the bag, as these
            // asserts pair them.
            Assert.Equal(1, Location(3));
            Assert.DoesNotContain("WeaponTip", game.Do("show"));

            // On the body the tip's button takes it off again.
            game.Do("click equipBox/equip1");
            Assert.Contains("label=\"Take off\"", game.Do("show WeaponTip"));
            game.Do("click btnEquip");
            Assert.Contains("labDef  label=\"50\"", game.Do("show playerUI"));
            Assert.Equal(4, Location(3));
        }
    }

    [Fact]
    public void ASecondArmourSendsTheWornOneBackToTheBag()
    {
        using (Game first = new Game())
        {
            first.LogIn("Wearer");
        }
        // The new player's vest (def 40) worn, and a second vest (def 45, id 100) in the bag.
        string path = Path.Combine(Game.DataDir, "goods.txt");
        // A copy of row 3 with id 100 and def 45 is appended, and row 3 is marked worn.
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        JsonData vest = JsonMapper.ToObject(Goods(3).ToJson());
        vest["id"] = 100;
        vest["def"] = 45;
        rows.Add(vest);
        foreach (JsonData row in rows)
        {
            if ((int)row["id"] == 3)
            {
                row["location"] = 1;
            }
        }
        File.WriteAllText(path, rows.ToJson());
        // The saved def 90 matches the 50 base plus the worn vest's 40.
        Game.SetPlayer(("def", 90));
        // The client's goods list outlives a game in this process: goods of an earlier test's save go.
        GoodsListManage.Instance.GoodsList.Clear();
        using (Game game = new Game(new Dictionary<string, string>(), true))
        {
            game.LogIn("Wearer");
            game.Do("tap shubao01");
            game.Do("click btn3");
            game.Do("click " + FirstCell);
            game.Do("click btnEquip");
            // Swapping vests gives 90 - 40 + 45 = 95, with the old vest back in the bag and the
            // new one worn.
            Assert.Contains("labDef  label=\"95\"", game.Do("show playerUI"));
            Assert.Equal(4, Location(3));
            Assert.Equal(1, Location(100));
        }
    }

    [Fact]
    public void SellAsksFirstThenRaisesTheGold()
    {
        using (Game game = new Game())
        {
            game.LogIn("Seller");
            OkWithNothingPicked(game, "btnSell", "PLEASE_SEL_SALE_GOODS");

            // The parts tab: the extended magazine, sold for 30.
            game.Do("click btn2");
            game.Do("click " + FirstCell);
            // The tip is the SALE_GOODS_TIP text with the price 30 appended.
            Assert.Contains("labTips  label=\"" + LanguageManager.Instance.GetValueByKey("SALE_GOODS_TIP") + "30\"", game.Do("show SelGoodsContent"));
            game.Do("click SelGoodsContent/btnOK");
            // The first OK only opens the confirm box; gold changes after that box's OK: 5000 + 30
            // = 5030.
            Assert.Equal(5000, (int)Game.Saved("player")["gold"]);
            game.Do("click MessageBoxWindow/btnOK");
            Assert.Equal(5030, (int)Game.Saved("player")["gold"]);
            // The sold stack stays in the save with num 0.
            Assert.Equal(0, (int)Goods(4)["num"]);
            Assert.Contains("labValue  label=\"5030\"", game.Do("show valueInfo"));
        }
    }

    [Fact]
    public void DecomposeShowsTheMaterialsGot()
    {
        using (Game game = new Game())
        {
            game.LogIn("Breaker");
            OkWithNothingPicked(game, "btnDsty", "PLEASE_SEL_DECOM_GOODS");

            int stones = (int)Goods(5)["num"] + (int)Goods(6)["num"];
            game.Do("click btn3");
            game.Do("click " + FirstCell);
            game.Do("click SelGoodsContent/btnOK");
            game.Do("click MessageBoxWindow/btnOK");
            // The vest's row (6_0_1) gives 2 strengthen stones or 1 refine crystal, doubled at times.
            string screen = game.Do("show DeComposeMaterialWindow");
            // The pattern wants 11001 or 11002 at a line's end and a count of 1, 2 or 4 on the
            // next line.
            Assert.Matches("(11001|11002)\n +labCount  label=\"[124]\"", screen);
            Assert.True((int)Goods(5)["num"] + (int)Goods(6)["num"] > stones);
            // Unlike the sale, decomposing removes the vest's row outright.
            Assert.Null(Goods(3));
        }
    }

    [Fact]
    public void ABagOfMoreThanThreePagesShowsItsGoodsOnTheFourthPage()
    {
        using (Game first = new Game())
        {
            first.LogIn("Hoarder");
        }
        // 28 more rifles in the bag (30 cells, 9 a page): the guns tab holds 29, the last on page 4.
        string path = Path.Combine(Game.DataDir, "goods.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        // Ids 100 to 127 give 28 rifles; with the first rifle that makes 29, and at 9 a page pages
        // 1 to 3 hold 27, so the last two fall on page 4.
        for (int id = 100; id < 128; id++)
        {
            JsonData rifle = JsonMapper.ToObject(Goods(1).ToJson());
            rifle["id"] = id;
            rifle["location"] = 4;
            rows.Add(rifle);
        }
        File.WriteAllText(path, rows.ToJson());
        GoodsListManage.Instance.GoodsList.Clear();
        using (Game game = new Game(new Dictionary<string, string>(), true))
        {
            game.LogIn("Hoarder");
            game.Do("tap shubao01");
            Assert.StartsWith("clicked", game.Do("click weaponList3/0"));
            Assert.Contains("label=\"Recruit Rifle\"", game.Do("show WeaponTip"));
        }
    }

    [Fact]
    public void CancelOfASaleGivesTheSortButtonBack()
    {
        using (Game game = new Game())
        {
            game.LogIn("Sorter");
            game.Do("tap shubao01");
            game.Do("click btnSell");
            game.Do("click SelGoodsContent/btnCancel");
            // After cancelling the sale, sort and sell answer clicks again.
            Assert.StartsWith("clicked", game.Do("click btnSort"));
            Assert.StartsWith("clicked", game.Do("click btnSell"));
        }
    }

    // A new player with the gold draw tickets (goods 10006, 5 make a diamond one) in stacks of
    // the counts given, the first the new player's own (id 7), logged in again past the tutorial.
    private static Game WithTickets(string name, params int[] stacks)
    {
        using (Game first = new Game())
        {
            first.LogIn(name);
        }
        string path = Path.Combine(Game.DataDir, "goods.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        // Row 7 takes the first count and each further count clones row 7 under ids 101 upward, so
        // stacks needs at least one entry.
        foreach (JsonData row in rows)
        {
            if ((int)row["id"] == 7)
            {
                row["num"] = stacks[0];
            }
        }
        for (int i = 1; i < stacks.Length; i++)
        {
            JsonData stack = JsonMapper.ToObject(Goods(7).ToJson());
            stack["id"] = 100 + i;
            stack["num"] = stacks[i];
            rows.Add(stack);
        }
        File.WriteAllText(path, rows.ToJson());
        Game.SetPlayer(("level", 10), ("newstep", 9999));
        GoodsListManage.Instance.GoodsList.Clear();
        Game game = new Game(new Dictionary<string, string>(), true);
        game.LogIn(name);
        // This log-in opens the daily check window, which is closed before the caller goes on.
        game.Do("click DialyCheckWindow/Anchor/btnClose");
        return game;
    }

    [Fact]
    public void ComposingAllOfAMaterialLeavesTheListWithoutIt()
    {
        using (Game game = WithTickets("Composer", 5))
        {
            game.Do("tap jiazi01");
            game.Do("click btnEquip");
            game.Do("click btnCompose");
            // Five tickets make one, so a stack of 5 ends at num 0, and the material list then
            // shows neither a compose panel nor any item.
            Assert.Equal(0, (int)Goods(7)["num"]);
            string screen = game.Do("show MaterialWindow");
            Assert.DoesNotContain("ComposeContent", screen);
            Assert.DoesNotContain("WeaponItem", screen);
        }
    }

    [Fact]
    public void ASecondComposeTakesTheSameStackAsTheFirst()
    {
        using (Game game = WithTickets("Stacker", 12, 10))
        {
            game.Do("tap jiazi01");
            // The second item is the stack of 10 (id 101); each compose takes 5 from it, leaving 5
            // after the first and 0 after the second, while row 7 keeps its 12.
            game.Do("click WeaponItem(Clone)#2");
            game.Do("click btnEquip");
            game.Do("click btnCompose");
            Assert.Contains("labNum  label=\"5\"", game.Do("show ComposeContent/icons/goods"));
            game.Do("click btnCompose");
            Assert.Equal(12, (int)Goods(7)["num"]);
            Assert.Equal(0, (int)Goods(101)["num"]);
        }
    }

    [Fact]
    public void TheSaleCountMustBeANumberFromOneToTheCountOwned()
    {
        using (Game game = new Game())
        {
            game.LogIn("Counter");
            // The count window is opened directly over a made-up stack of 20, and OnOKEvent
            // records the number it accepts.
            InPutNumWin window = HUDManager.Instance.ShowModelWindow("InPutNumWin").GetComponent<InPutNumWin>();
            EquipVO stack = new EquipVO();
            stack.num = 20;
            window.ShowData(stack);
            int chosen = 0;
            window.OnOKEvent = num => chosen = num;
            Assert.Contains("labLimit  label=\"1-20\"", game.Do("show InPutNumWin"));

            // Text, zero and a negative number each bring the ILLGAL_INPUT tip.
            foreach (string wrong in new[] { "abc", "0", "-3" })
            {
                game.Do("type txtNum " + wrong);
                game.Do("click OkBtn");
                Assert.Contains(LanguageManager.Instance.GetValueByKey("ILLGAL_INPUT"), game.Do("show FontTip"));
            }
            game.Do("type txtNum 21");
            game.Do("click OkBtn");
            // 21 is over the stack: the SALE_MAX_NUM text with # set to 20, and chosen stays 0 as
            // the callback was not called.
            Assert.Contains(LanguageManager.Instance.GetValueByKey("SALE_MAX_NUM").Replace("#", "20"), game.Do("show FontTip"));
            Assert.Equal(0, chosen);

            game.Do("type txtNum 20");
            game.Do("click OkBtn");
            // 20 is accepted and passed on, and the window closes.
            Assert.Equal(20, chosen);
            Assert.DoesNotContain("InPutNumWin", game.Do("show"));
        }
    }

    // The bag in the mode of button: OK with nothing picked only shows the tip of tipKey.
    private static void OkWithNothingPicked(Game game, string button, string tipKey)
    {
        game.Do("tap shubao01");
        game.Do("click " + button);
        game.Do("click SelGoodsContent/btnOK");
        Assert.Contains(LanguageManager.Instance.GetValueByKey(tipKey), game.Do("show FontTip"));
        // No confirm box appears, so nothing is sold or decomposed.
        Assert.DoesNotContain("MessageBoxWindow", game.Do("show"));
    }

    // The saved goods row of the player's goods id.
    private static JsonData Goods(int id)
    {
        // The file is read anew on each call, so a row reflects the latest save; edits to the
        // returned row are not written back, and a missing id gives null.
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Game.DataDir, "goods.txt")));
        foreach (JsonData row in rows)
        {
            if ((int)row["id"] == id)
            {
                return row;
            }
        }
        return null;
    }

    private static int Location(int id)
    {
        JsonData location = Goods(id)["location"];
        // The saved location may be a JSON string or number; both give an int.
        return location.IsString ? int.Parse((string)location) : (int)location;
    }
}
