/*
 * Turns a server JSON response into typed client data. CommonInfo calls a fixed series of section
 * parsers, and each one checks for its own top-level key. Most sections append value objects to
 * the public lists or fill playerInfo, but a few write straight into the shared DialyCheckManager
 * and ArenaManager instances. Leaf values go through ReadInt, ReadFloat and ReadString, which
 * parse each value's text form and give 0 or an empty string for null. Item and skill details come
 * from GoodsListManage and SkillManager, so what those tables hold at parse time shapes the
 * results. Derived commands may override paramData and PaseData, and the keyed SetValue/GetValue
 * cache is separate from all parsed results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Scene.Task;
using BrateLix.Scene.DialyCheck;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.TuJian;
using BrateLix.Scene.Arena;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// One instance holds the results of its parses. Nothing in this class clears the lists, so
	/// reusing an instance adds new entries to old ones.
	/// </summary>
	public class BaseCommand
	{
		/// <summary>
		/// Set by CommonInfo only when the response has an "ssid" key; otherwise it keeps its
		/// previous value, which is null at first.
		/// </summary>
		public string ssid;
		/// <summary>
		/// Filled from the response's "session_id" key by PasePlayerInfo.
		/// </summary>
		public string player_id;
		/// <summary>
		/// Replaced on each PasePlayerInfo call: a new object when "playerinfo" is present, null
		/// when it is absent.
		/// </summary>
		public PlayerBaseVo playerInfo;
		/// <summary>
		/// Name-keyed cache behind the SetValue/GetValue overloads. Values are stored boxed, so
		/// each must be read back with the overload of the same type.
		/// </summary>
		private Dictionary<string,object> data;
		
		#region 公共数据
		/// <summary>
		/// Each list below is appended to by its Pase method, so parsing two responses into one
		/// instance keeps both sets of entries.
		/// </summary>
		public List<GoodsInfo> goodsList = new List<GoodsInfo>();
		public List<TrainGoodsVO> trainGoodsList = new List<TrainGoodsVO>();
		public List<SkillVo> skillList = new List<SkillVo>();
		public List<FriendVO> friendList= new List<FriendVO>();
		public List<FriendVO> friendRecommondList= new List<FriendVO>();
		public List<FriendVO> friendApplyList= new List<FriendVO>();
		public List<ShopGoodsVo> shopGoodsList= new List<ShopGoodsVo>();
		public List<CashShopVO> cashShopList= new List<CashShopVO>();
		public List<TaskVO> taskList = new List<TaskVO>();
		public List<DialyCheckVO> dialyCheckList = new List<DialyCheckVO>();
		public List<OpenMapVO> openMapList = new List<OpenMapVO>();
		/// <summary>
		/// Maps goods_id to a running total of num, summed over every gotGoods entry parsed into
		/// this instance.
		/// </summary>
		public Dictionary<int,int> gotGoodsDic = new Dictionary<int, int>();
		public List<FuBenAwardVO> fuBenAwardList = new List<FuBenAwardVO>();
		public List<TuJianVO> tuJianVOList = new List<TuJianVO>();
		#endregion
		
		/// <summary>
		/// Set or reset by ReadError. infoMsg below is changed only by ReadInfo.
		/// </summary>
		public string errorMsg = string.Empty;
		public string infoMsg = string.Empty;
		
		public BaseCommand ()
		{ 
			data = new Dictionary<string, object> ();
			
		}
		
		/// <summary>
		/// Adds the key or overwrites its value. A later SetValue of another type under the same
		/// name replaces the boxed value, and its type with it.
		/// </summary>
		public void SetValue (string name, int value)
		{
			if (!data.ContainsKey (name)) {
				data.Add (name, value);
			} else {
				data[name] = value;
			}
		}
		
		/// <summary>
		/// Returns 0 for an unknown key. A key last stored through the ushort or string SetValue
		/// makes this cast throw InvalidCastException, since unboxing needs the exact type.
		/// </summary>
		public int GetValue (string name, int value)
		{
			if (!data.ContainsKey (name)) {
				return 0;
			} else {
				return (int)data [name];
			}
		}
		
		
		/// <summary>
		/// Same add-or-overwrite rule as the int overload, with the value boxed as ushort.
		/// </summary>
		public void SetValue (string name, ushort value)
		{
			if (!data.ContainsKey (name)) {
				data.Add (name, value);
			} else {
				data[name] = value;
			}
		}
		
		/// <summary>
		/// Returns 0 for an unknown key. The stored value must have gone in through the ushort
		/// SetValue, or the unboxing cast throws.
		/// </summary>
		public ushort GetValue (string name, ushort value)
		{
			if (!data.ContainsKey (name)) {
				return 0;
			} else {
				return (ushort)data [name];
			}
		}
		
		public void SetValue (string name, string value)
		{
			if (!data.ContainsKey (name)) {
				data.Add (name, value);
			} else {
				data[name] = value;
			}
		}
		
		/// <summary>
		/// Unknown keys give string.Empty, not null. A stored int or ushort makes the cast throw.
		/// </summary>
		public string GetValue (string name, string value)
		{
			if (!data.ContainsKey (name)) {
				return string.Empty;
			} else {
				return (string)data [name];
			}
		}
		
		
		//发送协议所需要的参数缓存
		public virtual Dictionary<string, string> paramData ()
		{
			// The base version supplies no request parameters; a command that sends any overrides
			// this.
			return null;
		}
		//解析数据
		public virtual void PaseData (JsonData data)
		{
		}
		
		/// <summary>
		/// Runs the shared section parsers on one response, and a response may carry any subset of
		/// their keys. Absent sections leave their lists as they were. The exception is player
		/// info: PasePlayerInfo sets it to null when "playerinfo" is missing.
		/// </summary>
		public void CommonInfo(JsonData data){
			if(((IDictionary)data).Contains("ssid")){
				ssid = ReadString(data["ssid"]);
			}
			
			PasePlayerInfo(data);
			
			PaseGoodsList(data);
			
			PaseSkillList(data);
			
			PaseTrainGoodsList(data);
			
			PaseFriendList(data);
			
			PaseShopGoods(data);
			
			PaseCashShop(data);
			
			PaseTaskList(data);
			
			PaseDialyCheckList(data);
			
			PaseopenMapList(data);
			
			PaseGotGoods(data);
			
			PasefuBenAwardList(data);
			
			PaseTuJianList(data);
			
			PaseArenaNum(data);
		}
		
		/// <summary>
		/// Builds one GoodsInfo from an item object. Unlike the player stats, the integers are kept
		/// as sent, with no /10000 scaling. Some wire keys differ from the field names, e.g.
		/// "polish_pro" fills polishPro and "randpro" fills randPro.
		/// </summary>
		public GoodsInfo PaseGoodsInfo(JsonData data){
			
			GoodsInfo gInfo = new GoodsInfo();
			
			gInfo.id = ReadInt(data["id"]);
			gInfo.location = ReadInt(data["location"]);
			gInfo.type = ReadInt(data["type"]);
			gInfo.subtype = ReadInt(data["subtype"]);
			gInfo.goods_id = ReadInt(data["goods_id"]);
			gInfo.num = ReadInt(data["num"]);
			gInfo.parts = ReadString(data["parts"]);
			gInfo.hp = ReadInt(data["hp"]);
			gInfo.mp = ReadInt(data["mp"]);
			gInfo.level = ReadInt(data["level"]);
			gInfo.attack = ReadInt(data["attack"]);
			gInfo.def = ReadInt(data["def"]);
			gInfo.hit = ReadInt(data["hit"]);
			gInfo.dodge = ReadInt(data["dodge"]);
			gInfo.crit = ReadInt(data["crit"]);
			gInfo.ten = ReadInt(data["ten"]);
			gInfo.speed = ReadInt(data["speed"]);
			gInfo.weapon_speed = ReadInt(data["weapon_speed"]);
			gInfo.att_distan = ReadInt(data["att_distan"]);
			gInfo.penetration = ReadInt(data["penetration"]);
			gInfo.ant_penetration = ReadInt(data["ant_penetration"]);
			gInfo.bullet_num = ReadInt(data["bullet_num"]);
			gInfo.reload_speed = ReadInt(data["reload_speed"]);
			gInfo.crit_hurt = ReadInt(data["crit_hurt"]);
			gInfo.exp_get = ReadInt(data["exp_get"]);
			gInfo.euip_drop = ReadInt(data["euip_drop"]);
			gInfo.glod_get = ReadInt(data["glod_get"]);
			gInfo.skill_cd = ReadInt(data["skill_cd"]);
			gInfo.skill_effct_delay = ReadInt(data["skill_effct_delay"]);
			gInfo.skill_tigger = ReadInt(data["skill_tigger"]);
			gInfo.skill_effect_anti = ReadInt(data["skill_effect_anti"]);
			gInfo.tjbq_anti = ReadInt(data["tjbq_anti"]);
			gInfo.wxcfq_anti = ReadInt(data["wxcfq_anti"]);
			gInfo.sdq_anti = ReadInt(data["sdq_anti"]);
			gInfo.jjbq_anti = ReadInt(data["jjbq_anti"]);
			gInfo.cfq_anti = ReadInt(data["cfq_anti"]);
			gInfo.qjq_anti = ReadInt(data["qjq_anti"]);
			gInfo.star = ReadInt(data["star"]);
			gInfo.isUpStar = ReadInt(data["isUpStar"]);
			gInfo.quality = ReadInt(data["quality"]);
			gInfo.energy = ReadInt(data["energy"]);
			gInfo.stren_num = ReadInt(data["stren_num"]);
			gInfo.polish_num = ReadInt(data["polish_num"]);
			gInfo.exp = ReadInt(data["exp"]);
			gInfo.max_exp = ReadInt(data["max_exp"]);
			gInfo.motility = ReadInt(data["motility"]);
			gInfo.holes = ReadString(data["holes"]);
			
			gInfo.polishPro = ReadString(data["polish_pro"]);
			gInfo.newPolishPro = ReadString(data["new_polish_pro"]);
			gInfo.randPro = ReadString(data["randpro"]);
			gInfo.tired = ReadInt(data["tired"]);
			gInfo.skillId = ReadInt(data["skillId"]);
			return gInfo;
		}
		
		/// <summary>
		/// Fills playerInfo from "playerinfo" and converts raw server integers into client units as
		/// it goes.
		/// </summary>
		public void PasePlayerInfo(JsonData data){
			// The "session_id" value is stored in player_id even when "playerinfo" is absent.
			if(((IDictionary)data).Contains("session_id")){
				player_id = ReadString(data["session_id"]);
			}
			if(((IDictionary)data).Contains("playerinfo")){
				JsonData playerData = data["playerinfo"];
				playerInfo = new PlayerBaseVo();
				playerInfo.id = ReadInt(playerData["id"]);
				playerInfo.gold = ReadInt(playerData["gold"]);
				playerInfo.cash = ReadInt(playerData["cash"]);
				playerInfo.sex = ReadInt(playerData["sex"]);
				playerInfo.name = ReadString(playerData["nickname"]);
				playerInfo.career = ReadInt(playerData["career"]);
				playerInfo.cell_num = ReadInt(playerData["cell_num"]);
				playerInfo.hp = ReadInt(playerData["hp"]);
				// maxHp starts equal to base hp. If bonus attributes follow, both are raised
				// together further down.
				playerInfo.maxHp = playerInfo.hp;
				playerInfo.level = ReadInt(playerData["level"]);
				playerInfo.exp = ReadInt(playerData["exp"]);
				playerInfo.maxExp = ReadInt(playerData["exp_lim"]);
				playerInfo.def = ReadInt(playerData["def"]);
				playerInfo.hit = ReadInt(playerData["hit"]);
				playerInfo.dodge = ReadInt(playerData["dodge"]);
				playerInfo.crit = ReadInt(playerData["crit"]);
				playerInfo.ten = ReadInt(playerData["ten"]);
				playerInfo.attack = ReadInt(playerData["attack"]);
				playerInfo.speed = ReadInt(playerData["speed"]);
				// Stores 60 divided by the server value, e.g. 30 becomes 2.0. This is float
				// division, so 0 gives infinity rather than an exception.
				playerInfo.weapon_speed = (60.0f)/ReadInt(playerData["weapon_speed"]);
				playerInfo.att_distan = ReadInt(playerData["att_distan"]);
				// Ratio stats arrive as integers over 10000 and become fractions, e.g. 2500
				// becomes 0.25. The same scaling runs through qjq_anti.
				playerInfo.penetration = ReadInt(playerData["penetration"])/10000.0f;
				playerInfo.ant_penetration = ReadInt(playerData["ant_penetration"])/10000f;
				playerInfo.bullet_num = ReadInt(playerData["bullet_num"]);
				playerInfo.reload_speed = ReadInt(playerData["reload_speed"]);
				playerInfo.crit_hurt = ReadInt(playerData["crit_hurt"])/10000.0f;
				playerInfo.exp_get = ReadInt(playerData["exp_get"])/10000.0f;
				playerInfo.euip_drop = ReadInt(playerData["euip_drop"])/10000.0f;
				playerInfo.glod_get = ReadInt(playerData["glod_get"])/10000.0f;
				playerInfo.skill_cd = ReadInt(playerData["skill_cd"])/10000.0f;
				playerInfo.skill_effct_delay = ReadInt(playerData["skill_effct_delay"])/10000.0f;
				playerInfo.skill_tigger = ReadInt(playerData["skill_tigger"])/10000.0f;
				playerInfo.skill_effect_anti = ReadInt(playerData["skill_effect_anti"])/10000.0f;
				playerInfo.tjbq_anti = ReadInt(playerData["tjbq_anti"])/10000.0f;
				playerInfo.wxcfq_anti = ReadInt(playerData["wxcfq_anti"])/10000.0f;
				playerInfo.sdq_anti = ReadInt(playerData["sdq_anti"])/10000.0f;
				playerInfo.jjbq_anti = ReadInt(playerData["jjbq_anti"])/10000.0f;
				playerInfo.cfq_anti = ReadInt(playerData["cfq_anti"])/10000.0f;
				playerInfo.qjq_anti = ReadInt(playerData["qjq_anti"])/10000.0f;
				
				playerInfo.tried = ReadInt(playerData["tried"]);
				playerInfo.energy = ReadInt(playerData["energy"]);
				playerInfo.max_energy = ReadInt(playerData["max_energy"]);
				playerInfo.energy_time = ReadInt(playerData["energy_time"]);
				
				playerInfo.love = ReadInt(playerData["love"]);
				
				playerInfo.arena_score = ReadInt(playerData["arena_score"]);
				playerInfo.arena_rank = ReadInt(playerData["arena_rank"]);
				playerInfo.arena_max_num = ReadInt(playerData["arena_max_num"]);
				
				playerInfo.honour = ReadInt(playerData["honour"]);
				
				playerInfo.newstep = ReadInt(playerData["newstep"]);
				
				// xslb is optional and falls back to 0 when the key is missing.
				if(((IDictionary)playerData).Contains("xslb")){
					playerInfo.xslb = ReadInt(playerData["xslb"]);
				}else{
					playerInfo.xslb = 0;
				}
				
				playerInfo.Cloth = ReadInt(playerData["cloth"]);
				
				// The "weapon" object gives the gun body id directly and the attached parts as one
				// '|'-separated id string.
				JsonData weaponData = playerData["weapon"];
				playerInfo.gunBodyId = ReadInt(weaponData["gunbody"]);
				string goodStr = ReadString(weaponData["parts"]);
				// Splitting "1001|1002|" yields "1001", "1002" and an empty string. Empty pieces
				// are skipped, and int.Parse throws on any other non-numeric piece.
				string[] goodStrs = goodStr.Split('|');
				foreach(string s in goodStrs){
					if(s != string.Empty){
						int goodId = int.Parse(s);
						GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goodId);
						if(basic != null){
							// The part's subtype in GoodsListManage picks its slot, 0 through 5. A
							// null lookup or any other subtype sets nothing, and a later id with
							// the same subtype overwrites an earlier one. Slots with no matching
							// part keep whatever the new PlayerBaseVo started with.
							switch(basic.subtype){
							case 0:
								playerInfo.buttstockId = goodId;
								break;
							case 1:
								playerInfo.finderAdapterId = goodId;
								break;
							case 2:
								playerInfo.saggingId = goodId;
								break;
							case 3:
								playerInfo.cartridgeId = goodId;
								break;
							case 4:
								playerInfo.mufflerId = goodId;
								break;
							case 5:
								playerInfo.guardTimberId = goodId;
								break;
							}
						}
					}
				}
				
				// Bonus stats from "addtion_attribute" are written into the object already held in
				// playerInfo.attributeVo, which is then assigned back.
				if(((IDictionary)playerData).Contains("addtion_attribute")){
					PlayerAttributeVo attribute = playerInfo.attributeVo;
					JsonData attributeData = playerData["addtion_attribute"];
					attribute.hp = ReadInt(attributeData["hp"]);
					attribute.def = ReadInt(attributeData["def"]);
					attribute.hit = ReadInt(attributeData["hit"]);
					attribute.attack = ReadInt(attributeData["attack"]);
					attribute.dodge = ReadInt(attributeData["dodge"]);
					attribute.crit = ReadInt(attributeData["crit"]);
					attribute.ten = ReadInt(attributeData["ten"]);
					attribute.speed = ReadInt(attributeData["speed"]);
					// Unlike the base stats above, weapon_speed and skill_cd here are stored as
					// read, without the 60/x or /10000 conversion.
					attribute.weapon_speed = ReadInt(attributeData["weapon_speed"]);
					attribute.att_distan = ReadInt(attributeData["att_distan"]);
					attribute.penetration = ReadInt(attributeData["penetration"])/10000.0f;
					attribute.bullet_num = ReadInt(attributeData["bullet_num"]);
					attribute.reload_speed = ReadInt(attributeData["reload_speed"]);
					attribute.crit_hurt = ReadInt(attributeData["crit_hurt"])/10000.0f;
					attribute.exp_get = ReadInt(attributeData["exp_get"])/10000.0f;
					attribute.euip_drop = ReadInt(attributeData["euip_drop"])/10000.0f;
					attribute.glod_get = ReadInt(attributeData["glod_get"])/10000.0f;
					attribute.skill_cd = ReadInt(attributeData["skill_cd"]);
					attribute.skill_effct_delay = ReadInt(attributeData["skill_effct_delay"])/10000.0f;
					attribute.skill_tigger = ReadInt(attributeData["skill_tigger"])/10000.0f;
					attribute.skill_effect_anti = ReadInt(attributeData["skill_effect_anti"])/10000.0f;
					attribute.tjbq_anti = ReadInt(attributeData["tjbq_anti"])/10000.0f;
					attribute.wxcfq_anti = ReadInt(attributeData["wxcfq_anti"])/10000.0f;
					attribute.sdq_anti = ReadInt(attributeData["sdq_anti"])/10000.0f;
					attribute.jjbq_anti = ReadInt(attributeData["jjbq_anti"])/10000.0f;
					attribute.cfq_anti = ReadInt(attributeData["cfq_anti"])/10000.0f;
					attribute.qjq_anti = ReadInt(attributeData["qjq_anti"])/10000.0f;
					playerInfo.attributeVo = attribute;
					// Bonus hp is folded into hp and maxHp, e.g. base 1000 plus bonus 200 gives
					// 1200 for both. The other bonus stats stay only in attributeVo.
					playerInfo.hp = playerInfo.hp + attribute.hp;
					playerInfo.maxHp = playerInfo.hp;
				}
			}else{
				// With no "playerinfo" key, any earlier player object is dropped, so callers must
				// check playerInfo for null.
				playerInfo = null;
			}
		}
		
		/// <summary>
		/// Appends one GoodsInfo per element of the "goods" array. A missing key, a null value or a
		/// non-array leaves goodsList as it was.
		/// </summary>
		public void PaseGoodsList(JsonData data){
			if(((IDictionary)data).Contains("goods")){
				JsonData goodsList = data["goods"];
				if(goodsList != null && goodsList.IsArray){
					for (int i = 0; i < goodsList.Count; i++) {
						GoodsInfo ginfo = PaseGoodsInfo(goodsList[i]);
						this.goodsList.Add(ginfo);
					}
				}
			}
		}
		
		public void PaseSkillList(JsonData data){
			if(((IDictionary)data).Contains("skills")){
				JsonData skillList = data["skills"];
				if(skillList != null && skillList.IsArray){
					for (int i = 0; i < skillList.Count; i++) {
						SkillVo skillVo = PaseSkill(skillList[i]);
						this.skillList.Add(skillVo);
					}
				}
			}
		}
		
		/// <summary>
		/// Reads only the four per-player skill fields and starts levs empty. PaseUserInfo instead
		/// uses the matching SkillManager entry and copies these fields onto it.
		/// </summary>
		public SkillVo PaseSkill(JsonData data){
			SkillVo skillVo = new SkillVo();
			skillVo.id = ReadInt(data["id"]);
			skillVo.skill_id = ReadInt(data["skill_id"]);
			skillVo.level = ReadInt(data["level"]);
			skillVo.status = ReadInt(data["status"]);
			skillVo.levs = new Dictionary<int, LevelVo>();
			return skillVo;
		}
		
		// 9、训练相关
		public void PaseTrainGoodsList(JsonData data){
			// Training entries take their id from "gid", not "id".
			if(((IDictionary)data).Contains("traingoods")){
				JsonData traingoodsList = data["traingoods"];
				if(traingoodsList != null && traingoodsList.IsArray){
					for (int i = 0; i < traingoodsList.Count; i++) {
						TrainGoodsVO trainGoodsVo = new TrainGoodsVO();
						trainGoodsVo.id = ReadInt(traingoodsList[i]["gid"]);
						trainGoodsVo.hour = ReadInt(traingoodsList[i]["hour"]);
						trainGoodsVo.exp = ReadInt(traingoodsList[i]["exp"]);
						trainGoodsVo.begin_time = ReadInt(traingoodsList[i]["begin_time"]);
						trainGoodsVo.expire_time = ReadInt(traingoodsList[i]["expire_time"]);
						trainGoodsVo.status = ReadInt(traingoodsList[i]["status"]);
						this.trainGoodsList.Add(trainGoodsVo);
					}
				}
			}
		}
		
		// 11、好友相关
		public void PaseFriendList(JsonData data){
			// Three independent optional sections, each feeding its own list. Their id keys
			// differ: "friend_id" here, "id" for recommendations and "player_id" for applications.
			if(((IDictionary)data).Contains("friend")){
				JsonData friendList = data["friend"];
				if(friendList != null && friendList.IsArray){
					for (int i = 0; i < friendList.Count; i++) {
						FriendVO friendVO = new FriendVO();
						friendVO.player_id = ReadInt(friendList[i]["friend_id"]);
						friendVO.sex = ReadInt(friendList[i]["sex"]);
						friendVO.nickname = ReadString(friendList[i]["nickname"]);
						friendVO.level = ReadInt(friendList[i]["level"]);
						friendVO.arena_score = ReadInt(friendList[i]["arena_score"]);
						// Turns a remaining-seconds count into a local clock time, e.g. 3600 gives
						// one hour from now. A count of 0 or below gives a time 25 hours in the
						// past.
						int sec = ReadInt(friendList[i]["flight_time"]);
						if(sec > 0){
							friendVO.flight_time = DateTime.Now.AddSeconds(sec);
						}else{
							friendVO.flight_time = DateTime.Now.AddHours(-25);
						}
						friendVO.state = ReadInt(friendList[i]["state"]);
						this.friendList.Add(friendVO);
					}
				}
			}
			if(((IDictionary)data).Contains("friend_recommond")){
				JsonData recommondList = data["friend_recommond"];
				if(recommondList != null && recommondList.IsArray){
					for (int i = 0; i < recommondList.Count; i++) {
						FriendVO friendVO = new FriendVO();
						// Recommendations set no sex, state or flight_time here.
						friendVO.player_id = ReadInt(recommondList[i]["id"]);
						friendVO.nickname = ReadString(recommondList[i]["nickname"]);
						friendVO.level = ReadInt(recommondList[i]["level"]);
						friendVO.arena_score = ReadInt(recommondList[i]["arena_score"]);
						friendRecommondList.Add(friendVO);
					}
				}
			}
			if(((IDictionary)data).Contains("friend_apply")){
				JsonData applyList = data["friend_apply"];
				if(applyList != null && applyList.IsArray){
					for (int i = 0; i < applyList.Count; i++) {
						FriendVO friendVO = new FriendVO();
						friendVO.player_id = ReadInt(applyList[i]["player_id"]);
						friendVO.nickname = ReadString(applyList[i]["nickname"]);
						friendVO.level = ReadInt(applyList[i]["level"]);
						friendVO.arena_score = ReadInt(applyList[i]["arena_score"]);
						friendVO.state = ReadInt(applyList[i]["state"]);
						friendApplyList.Add(friendVO);
					}
				}
			}
		}
		
		// 14、商店相关
		public void PaseShopGoods(JsonData data){
			if(((IDictionary)data).Contains("shop")){
				JsonData shop = data["shop"];
				if(shop != null && shop.IsArray){
					for (int i = 0; i < shop.Count; i++) {
						ShopGoodsVo shopgoods = new ShopGoodsVo();
						shopgoods.id = ReadInt(shop[i]["id"]);
						shopgoods.goods_id = ReadInt(shop[i]["goods_id"]);
						shopgoods.star  = ReadInt(shop[i]["star"]);
						shopgoods.price = ReadInt(shop[i]["price"]);
						shopgoods.honour = ReadInt(shop[i]["honour"]);
						shopgoods.xs_price = ReadInt(shop[i]["xs_price"]);
						shopgoods.xs_start_time = ReadInt(shop[i]["xs_start_time"]);
						shopgoods.xs_end_time = ReadInt(shop[i]["xs_end_time"]);
						shopgoods.limit_num = ReadInt(shop[i]["limit_num"]);
						shopgoods.limit_day = ReadInt(shop[i]["limit_day"]);
						// Attaches the item's basic record from GoodsListManage, looked up by
						// goods_id at parse time.
						shopgoods.basic = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(shopgoods.goods_id);
						this.shopGoodsList.Add(shopgoods);
					}
				}
			}
		}
		
		// 15、商城相关
		public void PaseCashShop(JsonData data){
			if(((IDictionary)data).Contains("cashshop")){
				JsonData shop = data["cashshop"];
				if(shop != null && shop.IsArray){
					for (int i = 0; i < shop.Count; i++) {
						CashShopVO cashshop = new CashShopVO();
						cashshop.id = ReadInt(shop[i]["id"]);
						cashshop.cash  = ReadInt(shop[i]["cash"]);
						cashshop.first_present = ReadInt(shop[i]["first_present"]);
						cashshop.present = ReadInt(shop[i]["present"]);
						cashshop.limitbuy = ReadInt(shop[i]["limitbuy"]);
						// Price is the only field read as a float, and float.Parse follows the
						// current culture's number format.
						cashshop.price = ReadFloat(shop[i]["price"]);
						cashshop.recommond = ReadInt(shop[i]["recommond"]);
						cashshop.icon = ReadString(shop[i]["icon"]);
						cashshop.dec = ReadString(shop[i]["dec"]);
						cashshop.identifier = ReadString(shop[i]["identifier"]);
						this.cashShopList.Add(cashshop);
					}
				}
			}
		} 
		
		// 16、任务相关
		public void PaseTaskList(JsonData data){
			// Task entries keep award as raw text and the num and total_num counts as sent.
			if(((IDictionary)data).Contains("task")){
				JsonData task = data["task"];
				if(task != null && task.IsArray){
					for (int i = 0; i < task.Count; i++) {
						TaskVO taskvo = new TaskVO();
						taskvo.id = ReadInt(task[i]["id"]);
						taskvo.task_id = ReadInt(task[i]["task_id"]);
						taskvo.award = ReadString(task[i]["award"]);
						taskvo.num  = ReadInt(task[i]["num"]);
						taskvo.total_num = ReadInt(task[i]["total_num"]);
						taskvo.state = ReadInt(task[i]["state"]);
						taskList.Add(taskvo);
					}
				}
			}
		}
		
		//17、每日签到
		public void PaseDialyCheckList(JsonData data){
			// Besides filling dialyCheckList, this section writes month and totalday into the
			// shared DialyCheckManager instance. It changes that global state whichever command
			// instance parses the response.
			if(((IDictionary)data).Contains("dialycheck")){
				JsonData dialycheck = data["dialycheck"];
				// The "dialycheck" value is treated as an object whose "list", "month" and
				// "totalday" keys are each optional.
				if(((IDictionary)dialycheck).Contains("list")){
					JsonData list = dialycheck["list"];
					if(list != null && list.IsArray){
						for(int i = 0 ; i < list.Count ; i++){
							DialyCheckVO vo = new DialyCheckVO();
							vo.id = ReadInt(list[i]["id"]);
							vo.goods = ReadInt(list[i]["goods"]);
							vo.num = ReadInt(list[i]["num"]);
							vo.status = ReadInt(list[i]["status"]);
							this.dialyCheckList.Add(vo);
						}
					}
				}
				if(((IDictionary)dialycheck).Contains("month")){
					BralaVio.FightCorpse.Common.DialyCheckManager.Instance.month = ReadInt(dialycheck["month"]);
				}
				if(((IDictionary)dialycheck).Contains("totalday")){
					BralaVio.FightCorpse.Common.DialyCheckManager.Instance.totalDay = ReadInt(dialycheck["totalday"]);
				}
			}
		}
		
		/// <summary>
		/// Merges "gotGoods" entries by goods_id and adds up num. For example, entries for goods 5
		/// with num 2 and num 3 leave gotGoodsDic[5] at 5, and totals carry over from earlier calls
		/// on the same instance.
		/// </summary>
		public void PaseGotGoods(JsonData data){
			if(((IDictionary)data).Contains("gotGoods")){
				JsonData goods = data["gotGoods"];
				int goodId = 0;
				int num = 0;
				if(goods != null && goods.IsArray){
					for (int i = 0; i < goods.Count; i++) {
						goodId = ReadInt(goods[i]["goods_id"]);
						num = ReadInt(goods[i]["num"]);
						if(!gotGoodsDic.ContainsKey(goodId)){
							gotGoodsDic.Add(goodId,num);
						}else{
							gotGoodsDic[goodId] += num;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a separate player object from "userinfo" without touching playerInfo, and returns
		/// null when the key is absent; CommonInfo does not call it. It skips some fields
		/// PasePlayerInfo reads, such as ant_penetration, cell_num, energy, newstep and xslb. It
		/// also fills the object's own goods and skill lists.
		/// </summary>
		public PlayerBaseVo PaseUserInfo(JsonData data){
			PlayerBaseVo playerVO = null;
			if(((IDictionary)data).Contains("userinfo")){
				playerVO = new PlayerBaseVo();
				JsonData playerData = data["userinfo"];
				playerVO.id = ReadInt(playerData["id"]);
				playerVO.gold = ReadInt(playerData["gold"]);
				playerVO.cash = ReadInt(playerData["cash"]);
				playerVO.sex = ReadInt(playerData["sex"]);
				playerVO.name = ReadString(playerData["nickname"]);
				playerVO.career = ReadInt(playerData["career"]);
				playerVO.hp = ReadInt(playerData["hp"]);
				playerVO.maxHp = playerVO.hp;
				playerVO.level = ReadInt(playerData["level"]);
				playerVO.exp = ReadInt(playerData["exp"]);
				playerVO.maxExp = ReadInt(playerData["exp_lim"]);
				playerVO.def = ReadInt(playerData["def"]);
				playerVO.hit = ReadInt(playerData["hit"]);
				playerVO.dodge = ReadInt(playerData["dodge"]);
				playerVO.crit = ReadInt(playerData["crit"]);
				playerVO.ten = ReadInt(playerData["ten"]);
				playerVO.attack = ReadInt(playerData["attack"]);
				playerVO.speed = ReadInt(playerData["speed"]);
				playerVO.weapon_speed = (60.0f)/ReadInt(playerData["weapon_speed"]);
				playerVO.att_distan = ReadInt(playerData["att_distan"]);
				playerVO.penetration = ReadInt(playerData["penetration"])/10000.0f;
				playerVO.bullet_num = ReadInt(playerData["bullet_num"]);
				playerVO.reload_speed = ReadInt(playerData["reload_speed"]);
				playerVO.crit_hurt = ReadInt(playerData["crit_hurt"])/10000.0f;
				playerVO.exp_get = ReadInt(playerData["exp_get"])/10000.0f;
				playerVO.euip_drop = ReadInt(playerData["euip_drop"])/10000.0f;
				playerVO.glod_get = ReadInt(playerData["glod_get"])/10000.0f;
				playerVO.skill_cd = ReadInt(playerData["skill_cd"])/10000.0f;
				playerVO.skill_effct_delay = ReadInt(playerData["skill_effct_delay"])/10000.0f;
				playerVO.skill_tigger = ReadInt(playerData["skill_tigger"])/10000.0f;
				playerVO.skill_effect_anti = ReadInt(playerData["skill_effect_anti"])/10000.0f;
				playerVO.tjbq_anti = ReadInt(playerData["tjbq_anti"])/10000.0f;
				playerVO.wxcfq_anti = ReadInt(playerData["wxcfq_anti"])/10000.0f;
				playerVO.sdq_anti = ReadInt(playerData["sdq_anti"])/10000.0f;
				playerVO.jjbq_anti = ReadInt(playerData["jjbq_anti"])/10000.0f;
				playerVO.cfq_anti = ReadInt(playerData["cfq_anti"])/10000.0f;
				playerVO.qjq_anti = ReadInt(playerData["qjq_anti"])/10000.0f;
				
				playerVO.tried = ReadInt(playerData["tried"]);
				playerVO.love = ReadInt(playerData["love"]);
				playerVO.honour = ReadInt(playerData["honour"]);
				
				playerVO.arena_score = ReadInt(playerData["arena_score"]);
				playerVO.arena_rank = ReadInt(playerData["arena_rank"]);
				
				playerVO.Cloth = ReadInt(playerData["cloth"]);
				
				// Part ids are assigned to slots the same way as in PasePlayerInfo.
				JsonData weaponData = playerData["weapon"];
				playerVO.gunBodyId = ReadInt(weaponData["gunbody"]);
				string goodStr = ReadString(weaponData["parts"]);
				string[] goodStrs = goodStr.Split('|');
				foreach(string s in goodStrs){
					if(s != string.Empty){
						int goodId = int.Parse(s);
						GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goodId);
						if(basic != null){
							switch(basic.subtype){
							case 0:
								playerVO.buttstockId = goodId;
								break;
							case 1:
								playerVO.finderAdapterId = goodId;
								break;
							case 2:
								playerVO.saggingId = goodId;
								break;
							case 3:
								playerVO.cartridgeId = goodId;
								break;
							case 4:
								playerVO.mufflerId = goodId;
								break;
							case 5:
								playerVO.guardTimberId = goodId;
								break;
							}
						}
					}
				}
				// Bonus hp is added to base hp and copied to maxHp, as for playerInfo.
				if(((IDictionary)playerData).Contains("addtion_attribute")){
					PlayerAttributeVo attribute = playerVO.attributeVo;
					JsonData attributeData = playerData["addtion_attribute"];
					attribute.hp = ReadInt(attributeData["hp"]);
					attribute.def = ReadInt(attributeData["def"]);
					attribute.hit = ReadInt(attributeData["hit"]);
					attribute.attack = ReadInt(attributeData["attack"]);
					attribute.dodge = ReadInt(attributeData["dodge"]);
					attribute.crit = ReadInt(attributeData["crit"]);
					attribute.ten = ReadInt(attributeData["ten"]);
					attribute.speed = ReadInt(attributeData["speed"]);
					attribute.weapon_speed = ReadInt(attributeData["weapon_speed"]);
					attribute.att_distan = ReadInt(attributeData["att_distan"]);
					attribute.penetration = ReadInt(attributeData["penetration"])/10000.0f;
					attribute.bullet_num = ReadInt(attributeData["bullet_num"]);
					attribute.reload_speed = ReadInt(attributeData["reload_speed"]);
					attribute.crit_hurt = ReadInt(attributeData["crit_hurt"])/10000.0f;
					attribute.exp_get = ReadInt(attributeData["exp_get"])/10000.0f;
					attribute.euip_drop = ReadInt(attributeData["euip_drop"])/10000.0f;
					attribute.glod_get = ReadInt(attributeData["glod_get"])/10000.0f;
					attribute.skill_cd = ReadInt(attributeData["skill_cd"]);
					attribute.skill_effct_delay = ReadInt(attributeData["skill_effct_delay"])/10000.0f;
					attribute.skill_tigger = ReadInt(attributeData["skill_tigger"])/10000.0f;
					attribute.skill_effect_anti = ReadInt(attributeData["skill_effect_anti"])/10000.0f;
					attribute.tjbq_anti = ReadInt(attributeData["tjbq_anti"])/10000.0f;
					attribute.wxcfq_anti = ReadInt(attributeData["wxcfq_anti"])/10000.0f;
					attribute.sdq_anti = ReadInt(attributeData["sdq_anti"])/10000.0f;
					attribute.jjbq_anti = ReadInt(attributeData["jjbq_anti"])/10000.0f;
					attribute.cfq_anti = ReadInt(attributeData["cfq_anti"])/10000.0f;
					attribute.qjq_anti = ReadInt(attributeData["qjq_anti"])/10000.0f;
					playerVO.hp = playerVO.hp + attribute.hp;
					playerVO.maxHp = playerVO.hp;
					playerVO.attributeVo = attribute;
				}
				
				// These goods go into playerVO.goodsList, not this command's goodsList.
				if(((IDictionary)playerData).Contains("goods") && ((IDictionary)playerData).Contains("goods")){
					JsonData goodsList = playerData["goods"];
					if(goodsList != null && goodsList.IsArray){
						for (int i = 0; i < goodsList.Count; i++) {
							GoodsInfo ginfo = PaseGoodsInfo(goodsList[i]);
							// type, subtype and name are overwritten from the item's basic record
							// in GoodsListManage, replacing what PaseGoodsInfo read.
							GoodsBasic basic = GoodsListManage.Instance.getBasicGood(ginfo.goods_id);
							ginfo.type = basic.type;
							ginfo.subtype = basic.subtype;
							ginfo.name = basic.goods_name;
							playerVO.goodsList.Add(ginfo);
						}
					}
				}
				
				if(((IDictionary)playerData).Contains("skills")){
					JsonData skillList = playerData["skills"];
					if(skillList != null && skillList.IsArray){
						for (int i = 0; i < skillList.Count; i++) {
							SkillVo skillVo = PaseSkill(skillList[i]);
							// Skills missing from SkillManager's table are dropped. Found ones are
							// copies of the table entries, so this player's id, level and status
							// leave the values seen through SkillManager unchanged.
							if(SkillManager.Instance.SkillDic.ContainsKey(skillVo.skill_id)){
								SkillVo svo = SkillManager.Instance.SkillDic[skillVo.skill_id].Clone();
								svo.id = skillVo.id;
								svo.level = skillVo.level;
								svo.status = skillVo.status;
								playerVO.skillList.Add(svo);
							}
						}
					}
				}
			}
			// Null when the response had no "userinfo" key.
			return playerVO;
		}
		// 20、所开启的地图
		public void PaseopenMapList(JsonData data){
			// Each element of the "player_map" array becomes one OpenMapVO in openMapList.
			if(((IDictionary)data).Contains("player_map")){
				JsonData player_map = data["player_map"];
				if(player_map != null && player_map.IsArray){
					for (int i = 0; i < player_map.Count; i++) {
						OpenMapVO mapVO = new OpenMapVO();
						mapVO.city_id = ReadInt(player_map[i]["city_id"]);
						mapVO.map_id = ReadInt(player_map[i]["map_id"]);
						mapVO.score = ReadInt(player_map[i]["score"]);
						mapVO.star_1 = ReadInt(player_map[i]["star_1"]);
						mapVO.star_2 = ReadInt(player_map[i]["star_2"]);
						mapVO.star_3 = ReadInt(player_map[i]["star_3"]);
						// isShow is true only for the value 1; 0, 2 or any other number gives
						// false.
						mapVO.isShow = ReadInt(player_map[i]["isshow"])==1;
						mapVO.status_1 = ReadInt(player_map[i]["status_1"]);
						mapVO.status_2 = ReadInt(player_map[i]["status_2"]);
						mapVO.status_3 = ReadInt(player_map[i]["status_3"]);
						mapVO.level = ReadInt(player_map[i]["level"]);
						this.openMapList.Add(mapVO);
					}
				}
			}
		}
		
		/// <summary>
		/// Reads "fubenaward" entries (cityid, star, status) into fuBenAwardList, one per element.
		/// </summary>
		public void PasefuBenAwardList(JsonData data){
			if(((IDictionary)data).Contains("fubenaward")){
				JsonData fubenaward = data["fubenaward"];
				if(fubenaward != null && fubenaward.IsArray){
					for (int i = 0; i < fubenaward.Count; i++) {
						FuBenAwardVO faward = new FuBenAwardVO();
						faward.cityid = ReadInt(fubenaward[i]["cityid"]);
						faward.star = ReadInt(fubenaward[i]["star"]);
						faward.status = ReadInt(fubenaward[i]["status"]);
						fuBenAwardList.Add(faward);
					}
				}
			}
		}
		
		/// <summary>
		/// Reads "tujian" entries, keyed by goods_id, into tuJianVOList, one per element.
		/// </summary>
		public void PaseTuJianList(JsonData data){
			if(((IDictionary)data).Contains("tujian")){
				JsonData tujian = data["tujian"];
				if(tujian != null && tujian.IsArray){
					for (int i = 0; i < tujian.Count; i++) {
						TuJianVO tuJianVO = new TuJianVO();
						tuJianVO.goods_id = ReadInt(tujian[i]["goods_id"]);
						tuJianVO.star = ReadInt(tujian[i]["star"]);
						tuJianVO.status = ReadInt(tujian[i]["status"]);
						tuJianVOList.Add(tuJianVO);
					}
				}
			}
		}
		
		/// <summary>
		/// Writes challenge_num and challenge_time straight into the shared ArenaManager instance
		/// rather than into this command. Each is updated only when its key is present.
		/// </summary>
		public void PaseArenaNum(JsonData data){
			if(((IDictionary)data).Contains("challenge_num")){
				ArenaManager.Instance.challenge_num = ReadInt(data["challenge_num"]);
			}
			
			if(((IDictionary)data).Contains("challenge_time")){
				ArenaManager.Instance.challenge_time = ReadInt(data["challenge_time"]);
			}
		}
		
		// 通用解析方法
		public int ReadInt(JsonData data){
			// A null JsonData gives 0. Otherwise the value's text is parsed, so text that is not a
			// whole number makes int.Parse throw FormatException.
			if (data != null) {
				return int.Parse(data.ToString ());
			}
			return 0;
		}
		
		/// <summary>
		/// Same pattern as ReadInt, but the text goes through float.Parse.
		/// </summary>
		public float ReadFloat(JsonData data){
			if (data != null) {
				return float.Parse(data.ToString());
			}
			return 0;
		}
		
		/// <summary>
		/// Returns the value's text with surrounding whitespace trimmed; null gives string.Empty.
		/// </summary>
		public string ReadString(JsonData data){
			if (data != null) {
				return data.ToString().Trim();
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Sets errorMsg from the "error" key, or clears it when the key is absent. A null response
		/// leaves errorMsg as it was.
		/// </summary>
		public void ReadError (JsonData data)
		{
			if(data != null){
				if(((IDictionary)data).Contains("error")){
					errorMsg = ReadString(data["error"]);
				}else{
					errorMsg = string.Empty;
				}
			}
		}
		
		/// <summary>
		/// Unlike ReadError, a missing "info" key leaves infoMsg unchanged, so the returned text
		/// may come from an earlier call. It stays string.Empty until first set.
		/// </summary>
		public string ReadInfo (JsonData data)
		{
			if (data != null) {
				if(((IDictionary)data).Contains("info")){
					infoMsg = ReadString(data["info"]);
				}
			}
			return infoMsg;
		}
		
	}
}
