/*
 * Handles paying for cash packs and opening gift packs for the local player. HandleCMD sends
 * command 30000 to OnPayMent and command 30007 to BuyLiBao, then serializes the shared
 * RETURN_DATA. OnPayMent credits cash from the matching cash shop entry and records a pay_log row.
 * BuyLiBao splits a pack's goods string and credits currencies, experience or items, and creates a
 * system mail when the backpack is full. Both change PLAYER_INFO and push the player info out.
 */
using System;
using System.Collections.Generic;
using LitJson;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BralaVio.FightCorpse.VO.LiBao;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.Skill;


namespace BrateLix.Local
{
	public class PayMentModel : BaseModle
	{
		public PayMentModel ():base()
		{
		}
		
		public override string HandleCMD (int cmd, BaseCommand data)
		{
			switch (cmd) {
				case 30000:
					OnPayMent ((CCMD30000)data);
					break;
				case 30007:
					BuyLiBao ((CCMD30007)data);
					break;	
			}
			return HashtableToString (RETURN_DATA);
		}
		
		private void OnPayMent (CCMD30000 data)
		{
			// Looks up the pack by id. With no match nothing is credited, and only the player info
			// is sent.
			foreach(CashShopVO vo in ShopManager.Instance.cashShopList)
			{
				if(vo.id == data.id)
				{
					// The credit is cash plus present, doubled while pay_log has no rows yet. A
					// pack of 60 cash with 6 present gives 66, or 132 as the first recorded
					// payment.
					int addCash = vo.cash + vo.present;
					MData payMentLog = M ("pay_log");
					if(payMentLog.Count<1)
						addCash = addCash*2;
					JsonData log = new JsonData();
					log["id"] = data.id;
					log["cash"] = addCash;
					// Each payment adds one pay_log row, so later payments are no longer doubled.
					payMentLog.add(log);
					M("pay_log").save();
		
					PLAYER_INFO ["cash"] = intval (PLAYER_INFO ["cash"]) + addCash;
					M ("player").save ();
					RETURN_DATA["info"] = L ("PAY_SUCCESS");		
					break;
				}
			}
			SendPlayerInfo();
		}
	
		private void BuyLiBao(CCMD30007 data)
		{
			LiBaoVO liBaoVO = ShopManager.Instance.GetLiBaoVO(data.id);
			
			List<int> gotGoodsIds = new List<int>();
			JsonData gotGoods = new JsonData();
			JsonData award_log = null;
			// The pack's goods string holds comma-separated records, each split on "|". The first
			// field is compared with the configured ids for gold, cash, energy, love and
			// experience.
			string[] goodsRecord = explode(",", liBaoVO.goods);
			
			List<int> backpackItems = new List<int> ();
			
			foreach(string goodsRecordStr in goodsRecord)
			{
				
				string[] goodsInfo = explode("|", goodsRecordStr);
				
				if(goodsInfo[0] == C("GOODS_GOLD"))
				{
					PLAYER_INFO ["gold"] = intval (PLAYER_INFO ["gold"]) + intval(goodsInfo[1]);	
					award_log = new JsonData();
					award_log["goods_id"] = C ("GOODS_GOLD");
					// The logged num keeps the raw string from the record.
					award_log["num"] = goodsInfo[1];
					gotGoods.Add(award_log);
				}
				else if(goodsInfo[0] == C("GOODS_CASH"))
				{
					PLAYER_INFO ["cash"] = intval (PLAYER_INFO ["cash"]) + intval(goodsInfo[1]);	
					award_log = new JsonData();
					award_log["goods_id"] = C ("GOODS_CASH");
					award_log["num"] = goodsInfo[1];
					gotGoods.Add(award_log);
				}
				else if(goodsInfo[0] == C("GOODS_POWER"))
				{
					PLAYER_INFO ["energy"] = intval (PLAYER_INFO ["energy"]) + intval(goodsInfo[1]);
					award_log = new JsonData();
					award_log["goods_id"] = C ("GOODS_POWER");
					award_log["num"] = goodsInfo[1];
					gotGoods.Add(award_log);
				}
				else if(goodsInfo[0] == C("GOODS_LOVE"))
				{
					PLAYER_INFO ["love"] = intval (PLAYER_INFO ["love"]) + intval(goodsInfo[1]);
					award_log = new JsonData();
					award_log["goods_id"] = C ("GOODS_LOVE");
					award_log["num"] = goodsInfo[1];
					gotGoods.Add(award_log);
				}	
				else if(goodsInfo[0] == C("GOODS_EXP"))
				{
					int exp = intval(goodsInfo[1]);
					// The old and new level and energy bracket CheckPlayerLevelUp, so the reply
					// shows whether the added experience raised the level.
					RETURN_DATA["old_level"] = PLAYER_INFO["level"];
					RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
					PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"])+exp;
					award_log =  new JsonData();
					award_log["goods_id"] = C ("GOODS_EXP");
					award_log["num"] = goodsInfo[1];
					CheckPlayerLevelUp (PLAYER_INFO);
					RETURN_DATA["new_level"] = PLAYER_INFO["level"];
					RETURN_DATA["new_energy"] = PLAYER_INFO["energy"];
				}
				else
				{
					string goodsId, goodsLevel, goodsNum;
					// Item records are "id|num|level", and level defaults to "1" when only two
					// fields are given. Here num comes before level, the reverse of a mail award.
					if(goodsInfo.Length == 3)
					{
						goodsId = goodsInfo[0];
						goodsNum = goodsInfo[1];
						goodsLevel = goodsInfo[2];
					}
					else
					{
						goodsId = goodsInfo[0];
						goodsNum = goodsInfo[1];
						goodsLevel = "1";
					}
					
					
					GoodsBasic basicData = GoodsListManage.Instance.getBasicGood(intval(goodsId));
					int type = basicData.type;
					int subtype = basicData.subtype;
					// Only goods that are not materials are checked against backpack space. On
					// failure, a system mail carrying the goods is created and its id is kept, so
					// the reply includes those mail rows.
					if(!CheckIsMaterial (type, subtype)) 
					{
						if(!CheckPlayerBackPack (intval (goodsNum))) 
						{
							//放入背包失败
							int dataid = PushGoodsInMail(intval(C("MAIL_TYPE_SYS")),L("SYS_MAIL_TITLE_1"),L("SYS_MAIL_CONTENT_1"),goodsId+"|"+goodsLevel,intval(goodsNum), string.Empty, string.Empty);
							array_push<int> (backpackItems, dataid);
							RETURN_DATA["info"] = L ("BACKPACK_IS_FULL_PUT_IN_MAIL");
						}
					}

					award_log = new JsonData();
					award_log["goods_id"] = goodsId;
					award_log["num"] = goodsNum;
					gotGoods.Add(award_log);
					// The backpack row id of each item is collected so the reply can return the
					// full goods list.
					int lastInsertedId = give_goods (goodsId + "|" + goodsLevel,C ("IN_BACKPACK"),intval (goodsNum), 0);
					array_push<int> (gotGoodsIds, lastInsertedId);
				
				}
			}
			
			if (backpackItems.Count > 0) {
				RETURN_DATA ["mail"]  = getListByIds ("mail", "id", backpackItems);
			}
			
			if (gotGoodsIds.Count > 0) {
				RETURN_DATA ["goods"] = getPlayerGoodsList (gotGoodsIds);
			}
			
			RETURN_DATA ["gotGoods"] = gotGoods;
			
			// Pack id 1 sets the player's xslb flag, which the save below persists.
			if(data.id == 1)
			{
				PLAYER_INFO["xslb"] = 1;
			}
			
			M ("player").save ();
			SendPlayerInfo();
		}
	
	}
}
