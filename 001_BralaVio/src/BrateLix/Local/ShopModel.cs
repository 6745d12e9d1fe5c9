/*
 * Lists the regular and cash shops for the client and handles buying a regular shop entry.
 * ShopGoods and CashShopGoods copy entries from ShopManager into MData rows. BuyShopGoods, reached
 * through command 15019, charges honour or cash, gives the goods and records task progress in
 * RETURN_DATA, which HandleCMD serializes.
 */
using LitJson;
using BrateLix.Net.Command;
using BrateLix.Local.DB;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using System.Collections.Generic;


namespace BrateLix.Local
{
	public class ShopModel : BaseModle
	{
		public ShopModel () : base()
		{
		}
		
		public override string HandleCMD (int cmd, BaseCommand data)
		{
			switch(cmd)
			{
				case 15019:
					BuyShopGoods((CCMD15019) data);
					break;
			}
			
			return HashtableToString (RETURN_DATA);
		}

		public MData ShopGoods ()
		{
			MData shopGoods = new MData ();  
			
			foreach (ShopGoodsVo vo in ShopManager.Instance.ShopGoodsVoDic.Values) {
				JsonData shopGoodsInfo = new JsonData ();
								
				shopGoodsInfo ["id"] = vo.id;
				shopGoodsInfo ["goods_id"] = vo.goods_id;
				shopGoodsInfo ["star"] = vo.star;
				shopGoodsInfo ["price"] = vo.price;
				shopGoodsInfo ["honour"] = vo.honour;
				shopGoodsInfo ["xs_price"] = vo.xs_price;
				// Sale start and end times are always sent as 0 here.
				shopGoodsInfo ["xs_start_time"] = 0;
				shopGoodsInfo ["xs_end_time"] = 0;
				shopGoodsInfo ["limit_num"] = vo.limit_num;
				shopGoodsInfo ["limit_day"] = vo.limit_day;
				shopGoods.Add (shopGoodsInfo);
			}
			return shopGoods;
		}
		
		public MData CashShopGoods ()
		{
			MData shopcashGoods = new MData ();  
			
			foreach (CashShopVO vo in ShopManager.Instance.CashShopVODic.Values) {
				JsonData shopcashGoodsInfo = new JsonData ();
				
				
				
				shopcashGoodsInfo ["id"] = vo.id;
				shopcashGoodsInfo ["cash"] = vo.cash;
				shopcashGoodsInfo ["first_present"] = vo.first_present;
				shopcashGoodsInfo ["present"] = vo.present;
				shopcashGoodsInfo ["limitbuy"] = vo.limitbuy;
				shopcashGoodsInfo ["recommond"] = vo.recommond;
				shopcashGoodsInfo ["icon"] = vo.icon;
				shopcashGoodsInfo ["dec"] = vo.dec;
				// The price is stored in the JSON row as a double.
				shopcashGoodsInfo ["price"] = (double)vo.price;	
				shopcashGoodsInfo ["identifier"] = vo.identifier;
				shopcashGoods.Add (shopcashGoodsInfo);
			}
			return shopcashGoods;
		}
		
		/**
		 * 购买商品
		 */
		public void BuyShopGoods(CCMD15019 data)
		{
			int type = data.type;
			int id = data.id;
			// The entry is read straight from the dictionary by id. Its star value is used as the
			// goods level given to the player.
			ShopGoodsVo vo = ShopManager.Instance.ShopGoodsVoDic[id];
			int goodsId = vo.goods_id;
			int num = vo.star;
			
			// Goods ids above 10 need one free backpack slot before any cost is charged.
			if (goodsId > 10 && !CheckPlayerBackPack (1)) {
				RETURN_DATA ["error"] = L ("BACKPACK_IS_FULL");
				return;
			}
			
			if(!empty(vo))
			{
				int costNum = 0;
				// Type 1 pays the honour price and type 2 the cash price; any other type charges
				// nothing. Each branch checks the balance first and returns an error without
				// deducting anything.
				if(type == 1)
				{
					costNum = vo.honour;
					if(!CheckPlayerHonour(costNum)) {
						RETURN_DATA ["error"] = L ("HONOUR_NOT_ENOUGH");
						return;
					}
					CostPlayerHonour(costNum);
				}
				else if(type == 2)
				{
					costNum = vo.price;
					if (!CheckPlayerCash (costNum)) {
						RETURN_DATA ["error"] = L ("CASH_NOT_ENOUGH");
						return;
					}	
					CostPlayerCash (costNum);
				}
				// A star below 1 becomes level 1.
				if(num <1)
				{
					num = 1;
				}
				
				if(goodsId == intval(C ("ENERGY_GOODS_ID")))
				{
					// The energy goods raise current energy by the player's max_energy.
					int beforeAddEnergy = intval(PLAYER_INFO["energy"]);
					beforeAddEnergy += intval(PLAYER_INFO["max_energy"]);
					PLAYER_INFO["energy"] = beforeAddEnergy;
					beforeAddEnergy -= intval(PLAYER_INFO["energy"]);
					RETURN_DATA["info"] = L("BUY_ENERGY_SUCCESS") + beforeAddEnergy;
				}
				
				if(goodsId == intval(C ("AP_GOODS_ID")))
				{
				}
				else
				{
					List<int> backpackItems = new List<int> ();
					GoodsBasic basicData = GoodsListManage.Instance.getBasicGood(intval (goodsId));
					if(!CheckIsMaterial (basicData.type, basicData.subtype)) 
					{
						if(!CheckPlayerBackPack (1)) {
							RETURN_DATA ["error"] = L ("BACKPACK_IS_FULL");
							return;
						}
					}
					// Exactly one item is given, as "goodsId|star", and its new backpack row is
					// returned as the goods list.
					int lastInsertedId = give_goods (goodsId.ToString() + "|" + num,C ("IN_BACKPACK"), 1);
					array_push<int> (backpackItems, lastInsertedId);
					RETURN_DATA ["goods"] = getPlayerGoodsList (backpackItems);
					RETURN_DATA["info"] = L ("BUY_GOODS_SUCCESS");
				}
				
				// Honour purchases count toward the honour exchange task, and all other purchases
				// count toward the shop purchase task. Both also count toward "goods".
				if(type == 1)
				{
					string[] tasktype = new string[]{"goods","rongyuduihuan"};
					RETURN_DATA ["task"] = CheckTask(tasktype);
				}
				else
				{
					string[] tasktype = new string[]{"goods","shangchenggoumai"};
					RETURN_DATA ["task"] = CheckTask(tasktype);
				}
				SendPlayerInfo();
				M("player").save();
		
			}
			
		}
		
	}
}
