/*
 * Claims the attachments of a player's mails, either one mail by id or every unclaimed mail, and
 * credits them to the player. HandleCMD routes command 61001 to GetMailGoodsAward, which fills the
 * shared RETURN_DATA table; HandleCMD then serializes that table. The claim reads mail rows
 * through M("mail"), adds currencies to PLAYER_INFO or creates backpack goods and skills, and
 * marks each claimed mail. It saves the mail and player tables, plus the skill table when skills
 * were created, before it reports goods, skills and task progress.
 */
using System.Collections.Generic;
using LitJson;
using BrateLix.Net.Command;
using BrateLix.Local.DB;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;


namespace BrateLix.Local
{
    public class MailModel : BaseModle{
	
		public MailModel ():base(){
		}
		
		/// <summary>
		/// Any other command changes nothing, so the returned string carries only what RETURN_DATA
		/// already holds.
		/// </summary>
		public override string HandleCMD (int cmd, BaseCommand data)
		{
			switch(cmd)
			{
			case 61001:
				GetMailGoodsAward((CCMD61001)data);
				break;
			}
			
			return HashtableToString(RETURN_DATA);
		}
		
		public JsonData GetAllMail ()
		{
			return M ("mail");
		}
		
		public JsonData GetNewMail ()
		{
			// Keeps only mail rows whose state equals the MAIL_NEW constant.
			JsonData where = new JsonData ();
			where ["state"] = C ("MAIL_NEW");
			
			return M ("mail").where (where).select ();
		}
		
		/**
		 * 领取奖励
		 */
		public void GetMailGoodsAward (CCMD61001 data)
		{
			int id = data.id;
			MData idsMail = new MData ();
			MData mails = M ("mail");
			// An id of -1 selects every mail whose state is not MAIL_AWAR. Any other id selects
			// that mail only while it is unclaimed, so an already claimed id yields an empty list.
			if (id == -1) {
				for (int i = 0; i < mails.Count; i ++) {
					JsonData v = mails [i];
					if (intval (v ["state"]) != intval (C ("MAIL_AWAR"))) {
						idsMail.Add (v);
					}
				}
			} else {
				for (int i = 0; i < mails.Count; i ++) {
					JsonData v = mails [i];
					if (intval (v ["id"]) == id && intval (v ["state"]) != intval (C ("MAIL_AWAR"))) {
						idsMail.Add (v);
					} 
				}
			}
			
			List<int> backpackItems = new List<int> ();
			List<int> userSkills = new List<int> ();
			JsonData gotGoods = new JsonData ();
			JsonData award_log = null;
			for (int i = 0; i < idsMail.Count; i ++) {
				JsonData mail = idsMail [i];
				
				// The award field is "type|num" for types 1 to 4 (gold, cash, energy, love) and
				// "goodsId|level|num" for any other type. A zero count becomes 1, so "1|0" credits
				// 1 gold.
				if (!empty (mail ["award"])) {
					string[] awards = explode ("|", mail ["award"]);
					int type = intval (awards [0]);
					int num = intval (awards [1]);
					if (num == 0) {
						num = 1;
					}
					if (type == 1) {
						PLAYER_INFO ["gold"] = intval (PLAYER_INFO ["gold"]) + num;
						award_log = new JsonData ();
						award_log ["goods_id"] = C ("GOODS_GOLD");
						award_log ["num"] = num;
						gotGoods.Add (award_log);
						
					} else if (type == 2) {
						PLAYER_INFO ["cash"] = intval (PLAYER_INFO ["cash"]) + num;
						award_log = new JsonData ();
						award_log ["goods_id"] = C ("GOODS_CASH");
						award_log ["num"] = num;
						gotGoods.Add (award_log);
					} else if (type == 3) {
						// Energy and love are added without an entry in gotGoods.
						PLAYER_INFO ["energy"] = intval (PLAYER_INFO ["energy"]) + num;
					} else if (type == 4) {
						PLAYER_INFO ["love"] = intval (PLAYER_INFO ["love"]) + num;
					} else {
						num = intval (awards [2]);
						int goodslevel = intval (awards [1]);
						
						if (num == 0) {
							num = 1;
						}
							
						// For goods, the first field is the goods id. Goods that are not materials
						// must pass CheckPlayerBackPack for num items.
						GoodsBasic basicData = GoodsListManage.Instance.getBasicGood (intval (type));
						if (!CheckIsMaterial (basicData.type, basicData.subtype)) {
							if (!CheckPlayerBackPack (num)) {
								// gotGoods becomes an array only after its first Add. If an
								// earlier award was logged, the loop stops and what was claimed so
								// far is still saved. Otherwise the claim returns the backpack
								// error before any save below runs.
								if (gotGoods.IsArray) {
									break;
								}
								RETURN_DATA ["error"] = L ("BACKPACK_IS_FULL");
								return;	
							}
						}
						
						award_log = new JsonData ();
						award_log ["goods_id"] = type;
						award_log ["num"] = num;
						gotGoods.Add (award_log);
						// A non-zero skill on the mail creates one player skill per copy, and that
						// skill's id goes to give_goods with the copy. Each copy is given singly
						// so that every inserted backpack id is collected.
						int skill = intval (mail ["skill"]);
						for (int loop = 0; loop < num; loop ++) {
							int skillPlayerListId = 0;
							if (skill != 0) {
								skillPlayerListId = addPlayerSkill (PLAYER_ID, skill, 1, 0);
								array_push<int> (userSkills, skillPlayerListId);
							}
							
							int lastInsertedId = give_goods (type + "|" + goodslevel, C ("IN_BACKPACK"), 1, skillPlayerListId);
							if (lastInsertedId > 0) {
								array_push<int> (backpackItems, lastInsertedId);	
							}
						}
					}
					// Marking the mail MAIL_AWAR with the claim time keeps it out of later claims.
					// The row is then removed from the loaded mail data before the save.
					mail ["state"] = C ("MAIL_AWAR");
					mail ["gottime"] = time ();
					mails.Remove(mail);
				}
			}
			
			M ("mail").save ();
			M ("player").save ();
			// The skill table is saved only when this claim created skills.
			if (userSkills.Count > 0) {
				M ("skill").save ();
			}
			string[] tasktype = new string[]{"goods"};
			RETURN_DATA ["task"] = CheckTask(tasktype);
			if (backpackItems.Count > 0) {
				RETURN_DATA ["goods"] = getPlayerGoodsList (backpackItems);
				RETURN_DATA ["info"] = L ("MAIL_GET_GOODS_SUCCESS");
			}
			if (userSkills.Count > 0) {
				RETURN_DATA ["skills"] = getPlayerSkillList (userSkills);
			}
			// The reply lists every selected mail, including mails whose award field was empty and
			// which stay unmarked.
			RETURN_DATA ["mail"] = idsMail;
			RETURN_DATA ["gotGoods"] = gotGoods;
			SendPlayerInfo();
		}
		
	}
}
