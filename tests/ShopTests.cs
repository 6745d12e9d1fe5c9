// The shop, recharge and gift packs (issue 11): purchases through the windows, and the store (the billing
// stand-in) that answers unpaid unless the test itself calls StoreBilling.PayNext.
using System.Collections.Generic;
using System.IO;
using BrateLix.Scene.Characters;
using LitJson;
using Xunit;

/// <summary>
/// Purchases are checked against the saved files through Game.Saved and InBag, so each assertion
/// tests what was written, not only what a window shows.
/// </summary>
public class ShopTests
{
    // How many of the goods the saved bag holds.
    private static int InBag(int goodsId)
    {
        // Sums num over every bag row holding goodsId, so a stack split across several rows counts
        // as one total; the result is 0 when no row holds it.
        int num = 0;
        foreach (JsonData row in JsonMapper.ToObject(File.ReadAllText(Path.Combine(Game.DataDir, "goods.txt"))))
        {
            num += (int)row["goods_id"] == goodsId ? (int)row["num"] : 0;
        }
        return num;
    }

    [Fact]
    public void ShopSellsForCashIntoTheBag()
    {
        using (Game game = new Game())
        {
            game.LogIn("Shopper");
            int stones = InBag(11001);
            game.Do("click btnShop");
            game.Do("click btn3");
            Assert.Contains("Strengthen Stone", game.Do("show ShopItem(Clone)#2"));
            game.Do("click btnBuy#2");
            Assert.Contains("Purchase complete.", game.Do("show FontTip"));
            // A new player starts with 500 cash, so buying one stone leaves 490.
            Assert.Equal(490, (int)Game.Saved("player")["cash"]);
            Assert.Equal(stones + 1, InBag(11001));
            Assert.Contains("label=\"490\"", game.Do("show MainInfoWindow"));
        }
    }

    [Fact]
    public void ShortOfHonourOrCashBuysNothing()
    {
        using (Game game = new Game())
        {
            game.LogIn("Poor");
        }
        // Cash is set to 5 between the two Games so that the second login starts poor.
        Game.SetPlayer(("cash", 5));
        using (Game game = new Game(new Dictionary<string, string>(), true))
        {
            game.LogIn("Poor");
            game.Do("click btnShop");
            game.Do("click btn2");
            game.Do("click btnBuy#1");
            Assert.Contains("Not enough honour.", game.Do("show FontTip"));
            game.Do("click btn3");
            game.Do("click btnBuy#2");
            // Short of cash: the diamond pack is offered.
            Assert.Contains("ZuanShiLiBao", game.Do("show"));
            // Cash is still 5 and no gun 40000 has been added to the bag.
            Assert.Equal(5, (int)Game.Saved("player")["cash"]);
            Assert.Equal(0, InBag(40000));
        }
    }

    [Fact]
    public void TryingOnChangesTheClothUntilTheShopCloses()
    {
        using (Game game = new Game())
        {
            game.LogIn("Model");
            int cloth = RoleManager.Instance.roleBaseInfo.Cloth;
            game.Do("click btnShop");
            game.Do("click btn2");
            game.Do("click btnTry");
            // Trying on sets Cloth to 59001 without putting the item in the bag; btnBack restores
            // the earlier cloth.
            Assert.Equal(59001, RoleManager.Instance.roleBaseInfo.Cloth);
            Assert.Equal(0, InBag(59001));
            game.Do("click btnBack");
            Assert.Equal(cloth, RoleManager.Instance.roleBaseInfo.Cloth);
        }
    }

    [Fact]
    public void RechargeCreditsOnlyAPaidAnswerDoubledTheFirstTime()
    {
        using (Game game = new Game())
        {
            game.LogIn("Payer");
            game.Do("click btnAdd#2");
            game.Do("click CashShopItem(Clone)#1");
            // An unpaid answer leaves cash at 500 and leaves no Loading window behind.
            Assert.Equal(500, (int)Game.Saved("player")["cash"]);
            Assert.DoesNotContain("Loading", game.Do("show"));

            StoreBilling.PayNext();
            game.Do("click CashShopItem(Clone)#1");
            // The first paid answer adds 120 (500 to 620), and the second adds 60 (620 to 680).
            Assert.Equal(620, (int)Game.Saved("player")["cash"]);
            StoreBilling.PayNext();
            game.Do("click CashShopItem(Clone)#1");
            Assert.Equal(680, (int)Game.Saved("player")["cash"]);
            Assert.Contains("label=\"680\"", game.Do("show MainInfoWindow"));
        }
    }

    [Fact]
    public void StarterPackIsGivenOnlyForAPaidAnswer()
    {
        using (Game game = new Game())
        {
            game.LogIn("Starter");
            game.Do("click btnXinShouLiBao");
            game.Do("click btnBuy");
            // The unpaid answer leaves gold at 5000, the bag without goods 40000, and the pack's
            // button in place.
            Assert.Equal(5000, (int)Game.Saved("player")["gold"]);
            Assert.Equal(0, InBag(40000));
            Assert.Contains("btnXinShouLiBao", game.Do("show HomeInfoWindow"));

            StoreBilling.PayNext();
            game.Do("click btnBuy");
            // The paid answer raises gold from 5000 to 7000 and cash from 500 to 600, adds one gun
            // 40000, and replaces the pack's button with btnHaoHuaLiBao.
            Assert.Equal(7000, (int)Game.Saved("player")["gold"]);
            Assert.Equal(600, (int)Game.Saved("player")["cash"]);
            Assert.Equal(1, InBag(40000));
            Assert.Contains("GetGoodsWin", game.Do("show"));
            string home = game.Do("show HomeInfoWindow");
            Assert.Contains("btnHaoHuaLiBao", home);
            Assert.DoesNotContain("btnXinShouLiBao", home);
        }
    }
}
