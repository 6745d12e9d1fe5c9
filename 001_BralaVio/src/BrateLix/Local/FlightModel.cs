/*
 * Runs the dungeon flow for the local player. HandleCMD sends each numbered command to a handler:
 * entering a map, reviving, submitting a run result, or claiming chapter, collection or chest
 * rewards. Each handler writes its reply into the shared RETURN_DATA table, and HandleCMD
 * serialises that table. Entering a map charges energy and rolls the per-monster drops into
 * "player_fuben" and the chest and extra drops into "player_fuben2". OnSubmitFligthResult and
 * GetTDrop later read those stored records, so a map has to be entered before its result or chests
 * are claimed. PLAYER_INFO and the M(...) tables are changed in place and written with save().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using BrateLix;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using BrateLix.Scene.Map;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.TuJian;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Player;
using BralaVio.FightCorpse.Common;

namespace BrateLix.Local
{
    /// <summary>
    /// Command model for map runs. It relies on the BaseModle helpers (M, C, L, intval, explode,
    /// get_rand, give_goods and the RETURN_DATA and PLAYER_INFO tables) for storage, configuration
    /// and replies.
    /// </summary>
    public class FlightModel: BaseModle
    {

        public FlightModel():base()
        {

        }

        /// <summary>
        /// Routes a command number to its handler and casts data to the matching command class, so
        /// a mismatched data type throws InvalidCastException. An unknown number matches no case
        /// and only returns whatever RETURN_DATA already holds.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 12005:
                    // Command 12005 starts a run: it spends energy, rolls drops and resets revive
                    // count.
                    EnterScene((CCMD12005)data);
                    break;
                case 20004:
                    // Command 20004 buys a revive with cash and grants a random reward.
                    OnPlayerReLife();
                    break;
                case 15305:
                    // Command 15305 settles a finished run against the pool stored at entry.
                    OnSubmitFligthResult((CCMD15305)data);
                    break;
                case 30003:
                    // Commands 30003, 30004 and 30005 claim the chapter star reward, the
                    // collection reward and one stored chest.
                    GetFuBenAward((CCMD30003)data);
                    break;
                case 30004:
                    GetTuJianAward((CCMD30004)data);
                    break;
                case 30005:
                    GetTDrop((CCMD30005)data);
                    break;
            }

            // Handlers return nothing themselves; the client reply is always the serialised
            // RETURN_DATA.
            return HashtableToString(RETURN_DATA);
        }


        /// <summary>
        /// 进入场景
        /// </summary>
        /// <param name="data"></param>
        private void EnterScene(CCMD12005 data)
        {
            // model is the chosen difficulty and is compared against the FUBEN_LEVEL constants
            // both for energy cost and for drop table.
            int mapId = data.mapId;
            int cityId = data.cityId;
            int model = data.model;
            // If the map is not found, no energy is spent and no drops are rolled, yet the tail of
            // this method still reports result 1.
            MapVO map_vo = MapManager.Instance.GeMapVOById(cityId, mapId);
            if (!empty(map_vo))
            {
                // Only maps of type 1 or 4 spend energy, roll drops and reset revives; any other
                // type falls straight through to the result fields.
                if (map_vo.type == 1 || map_vo.type == 4)
                {
                    // While the player's newstep is below NEW_STEP_END, entry is free. Drops are
                    // still rolled either way, because that block sits outside this check.
                    if (intval(PLAYER_INFO["newstep"]) >= intval(C("NEW_STEP_END")))
                    {
                        
                        RestorePlayerEnergy(); //进入场景之前先修复玩家本身能量

                        // energy1 is the default, so a model matching none of the three constants
                        // is charged like NORMAL.
                        int energy_to_lose = map_vo.energy1;
                        if (model == FUBEN_LEVEL.NORMAL)
                        {
                            energy_to_lose = map_vo.energy1;
                        }
                        else if (model == FUBEN_LEVEL.MIDDLE)
                        {
                            energy_to_lose = map_vo.energy2;
                        }
                        else if (model == FUBEN_LEVEL.DIFFICULT)
                        {
                            energy_to_lose = map_vo.energy3;
                        }
						//扣除体力
                        if (!CheckPlayerEnergy(energy_to_lose))
                        {
                            // Returning here leaves result and sceneid unset and no drop pool is
                            // rolled. The error text is the only reply.
                            RETURN_DATA["error"] = L("ENERGY_NOT_ENOUGH");
                            return;
                        }
                        // Energy is only taken after the check passes, so a failed entry costs
                        // nothing.
                        CostPlayerEnergy(energy_to_lose);
                    }
                    //生成掉落
                    int drop_id = map_vo.dropid;
                    // The drop table follows the same difficulty rule: NORMAL or any unknown model
                    // uses dropid, MIDDLE uses dropid1 and DIFFICULT uses dropid2.
                    if (model == FUBEN_LEVEL.MIDDLE)
                    {
                        drop_id = map_vo.dropid1;
                    }
                    else if (model == FUBEN_LEVEL.DIFFICULT)
                    {
                        drop_id = map_vo.dropid2;
                    }
                    
                    // GetDropPool replaces the stored run and chest records, so entering any map
                    // discards unclaimed drops from the previous entry.
                    JsonData drop_data = GetDropPool(cityId, mapId, map_vo.GetMonsterNum(), drop_id);
                    // drop is the per-monster array, tdrop the map chests and odrop the two extra
                    // groups. The client keeps the chest codes for later GetTDrop calls.
                    RETURN_DATA["drop"] = drop_data["drop"];
                    RETURN_DATA["tdrop"] = drop_data["tdrop"];
                    RETURN_DATA["odrop"] = drop_data["odrop"];

                    //重置重生次数
                    ResetReLiveTimes();
                    // Pushes the changed energy and revive count to the client before the reply is
                    // built.
                    SendPlayerInfo();
                }
            }
            // times is always reported as 0 here, matching the reset revive counter; revivecost is
            // the flat base cost that OnPlayerReLife charges.
            RETURN_DATA["result"] = 1;
            RETURN_DATA["sceneid"] = mapId;
            RETURN_DATA["times"] = 0;
            RETURN_DATA["revivecost"] = C("RELIVE_TIMES_BASE_COST");
        }

        /// <summary>
        /// 重置重生次数
        /// </summary>
        public void ResetReLiveTimes()
        {
            // Revive count is per run, so it is zeroed on entry and saved at once.
            PLAYER_INFO["relive_times"] = 0;
            M("player").save();
        }

        /// <summary>
        /// 获取掉落
        /// </summary>
        /// <param name="map_id"></param>
        /// <returns></returns>
        public JsonData GetDropPool(int city_id, int map_id,int monster_num, int dropid)
        {
             //清除以前的关卡记录
            MData playerFuben = M("player_fuben");
            // Only one run record exists at a time. It is cleared and saved before the new one is
            // written into the same object.
            playerFuben.Clear();
            playerFuben.save();

            JsonData vo = null;
            string pool = string.Empty;
            // The drop table chosen by EnterScene from the map's difficulty; its droppro is the
            // chance that a monster drops anything.
            DropVO dropVo = DropManager.Instance.GetDropVOById(dropid);

            //掉落率
            int drop_pro = 0;
            List<int> rates = new List<int>();
            List<int> ids = new List<int>();
            // drop_pro is read inside the loop, so a table with no items leaves it at 0 and no
            // monster drops anything.
            foreach (ItemVO item in dropVo.items)
            {
                drop_pro = dropVo.droppro;
                array_push(rates, item.probability);
                array_push(ids, item.id);
            }

            // One slot per monster, starting at 0 for "no drop". Slot i is later filled with the
            // drop item id of monster i.
            JsonData rand = new JsonData();
            for (int i = 0; i < monster_num; i++)
            {
                rand.Add(0);
            }

            for (int i = 0; i < monster_num; i++)
            {
                // UnityEngine.Random.Range(int, int) excludes its upper bound, so the roll is 1 to
                // 99. With droppro 30, a monster drops when the roll is 30 or less, 30 times in
                // 99; droppro 99 or higher always drops.
                if (drop_pro >= UnityEngine.Random.Range(1, 100)) //掉落物概率
                {
                    // get_rand picks an index into the probability list, and that index maps back
                    // to the parallel ids list.
                    int index = get_rand(rates);
                    rand[i] = ids[index];
                    // pool keeps the dropped ids as "id|" pieces, for example "101|205|" for two
                    // drops. OnSubmitFligthResult matches claimed pickups against this string.
                    pool += (ids[index] + "|");
                }
            }

            // Fields are set straight on the cleared playerFuben, which makes it one record rather
            // than a row list. OnSubmitFligthResult reads it the same way.
            int v_id = GetAutoId(playerFuben.name);
            playerFuben["id"] = v_id;
            playerFuben["player_id"] = PLAYER_ID;
            playerFuben["city_id"] = city_id;
            playerFuben["map_id"] = map_id;
            playerFuben["drop_id"] = dropid;
            playerFuben["drop"] = pool;
            // status 0 marks the run as not yet settled.
            playerFuben["rand"] = string.Empty;
            playerFuben["f_time"] = time();
            playerFuben["status"] = 0;

            playerFuben.save();

            //地图宝箱
            MapVO mapVo = MapManager.Instance.GeMapVOById(city_id, map_id);
            String boxDrop = string.Empty;
            foreach (AreaVO area in mapVo.areas)
            {
                foreach (AreaMonsterVO monster in area.monsters)
                {
                    if (monster.dropId != 0)
                    {
                        if (empty(boxDrop))
                        {
                            boxDrop = monster.dropId + "";
                        }
                        else
                        {
                            boxDrop = boxDrop + "|" + monster.dropId;
                        }
                        
                    }
                }
            }
            //储存
            MData boxDropModle = M("player_fuben2");
            // bxs is the client-facing copy of the chest records: code, drop_id and items, without
            // the player and map columns.
            MData bxs = new MData();
            string items = string.Empty;
            // Old chest rows from a previous entry are dropped here, so codes handed out before
            // become unclaimable.
            boxDropModle.Clear();
            if (!empty(boxDrop))
            {
                string[] tdrops = explode("|", boxDrop);
                rates.Clear();
                ids.Clear();
                foreach (string drop in tdrops)
                {
                    // Each chest pre-rolls three distinct items now. GetTDrop later pays exactly
                    // these ids, so opening a chest involves no further randomness.
                    items = GetDropItem(intval(drop), 3);
                    vo = new JsonData();
                    // The auto id is both the stored row id and the "code" sent to the client, and
                    // GetTDrop looks the row up by it.
                    v_id = GetAutoId(boxDropModle.name);
                    vo["id"] = v_id;
                    vo["player_id"] = PLAYER_ID;
                    vo["city_id"] = city_id;
                    vo["map_id"] = map_id;
                    vo["drop_id"] = drop;
                    vo["items_id"] = items;
                    vo["f_time"] = time();
                    boxDropModle.add(vo, false);
                    vo = new JsonData();
                    vo["code"] = v_id;
                    vo["drop_id"] = drop;
                    vo["items"] = items;
                    bxs.add(vo, false);
                }
            }
            //决斗首领
            int jjid = 10005;
            MData ods = new MData();
            // Drop 10005 is rolled for six distinct items, which are then split into two groups.
            items = GetDropItem(intval(jjid), 6);
            string[] ojs = explode("|", items);
            items = string.Empty;
            // The loop joins items and closes a group at i == 2 and i == 5. Items "a|b|c|d|e|f"
            // become two rows, "a|b|c" and "d|e|f", each with its own code.
            for (int i = 0; i < 6; i++)
            {
                if (items == string.Empty)
                {
                    items = ojs[i];
                }
                else
                {
                    items = items + "|" + ojs[i];
                }
                if (i == 2 || i == 5)
                {
                    vo = new JsonData();
                    v_id = GetAutoId(boxDropModle.name);
                    vo["id"] = v_id;
                    vo["player_id"] = PLAYER_ID;
                    vo["city_id"] = city_id;
                    vo["map_id"] = map_id;
                    vo["drop_id"] = jjid;
                    vo["items_id"] = items;
                    vo["f_time"] = time();
                    boxDropModle.add(vo, false);
                    vo = new JsonData();
                    vo["code"] = v_id;
                    vo["drop_id"] = jjid;
                    vo["items"] = items;
                    ods.add(vo, false);
                    // Resetting items starts the next group of three empty.
                    items = string.Empty;
                }
            }
            jjid = 10006;
            // A third extra group of three items comes from drop 10006 and is stored as one more
            // chest row.
            items = GetDropItem(intval(jjid), 3);
            vo = new JsonData();
            v_id = GetAutoId(boxDropModle.name);
            vo["id"] = v_id;
            vo["player_id"] = PLAYER_ID;
            vo["city_id"] = city_id;
            vo["map_id"] = map_id;
            vo["drop_id"] = jjid;
            vo["items_id"] = items;
            vo["f_time"] = time();
            boxDropModle.add(vo, false);
            vo = new JsonData();
            vo["code"] = v_id;
            vo["drop_id"] = jjid;
            vo["items"] = items;
            ods.add(vo, false);
            // All chest rows for this entry are saved once, after the last one is added.
            boxDropModle.save();
            JsonData result = new JsonData();
            result["drop"] = rand;
            result["tdrop"] = bxs;
            result["odrop"] = ods;
            return result;
        }

        /// <summary>
        /// Draws num items from a drop table without replacement: each pick removes its id and
        /// weight, so an id listed once appears at most once. For ids 11, 12, 13 and num 2, a first
        /// pick of 12 leaves [11, 13], and picking 11 returns "12|11". An unknown drop id returns
        /// an empty string.
        /// </summary>
        private string GetDropItem(int drop_id, int num)
        {
            List<int> rates = new List<int>();
            List<int> ids = new List<int>();
            String items = string.Empty;
            DropVO drop_data = DropManager.Instance.GetDropVOById(drop_id);
            if (drop_data != null)
            {
                foreach (ItemVO item in drop_data.items)
                {
                    array_push(rates, item.probability);
                    array_push(ids, item.id);
                }
                for (int i = 0; i < num; i++)
                {
                    int index = get_rand(rates);
                    int goods_id = ids[index];
                    if (items == string.Empty)
                    {
                        items = goods_id+string.Empty;
                    }
                    else
                    {
                        items = items + "|" + goods_id;
                    }
                    // Both lists shrink together, keeping each weight aligned with its id for the
                    // next pick.
                    ids.RemoveAt(index);
                    rates.RemoveAt(index);
                }
            }
            return items;
        }

        /// <summary>
        /// 初始化玩家地图列表
        /// </summary>
        public void InitPlayerMap()
        {
            // Seeds a new player's progress rows: one row per map of city 1, then one per map of
            // the city named by LIMIT_FUBEN_CITYID.
            MData playerMap = M("player_map");
            int count = 0;
            JsonData vo = new JsonData();
            // Progress starts in city 1; later cities get rows from openNewCity as each one is
            // cleared.
            int city_id = 1;
            CityVO cityVo = MapManager.Instance.GetCityVOById(city_id);
            foreach (MapVO map in cityVo.maps)
            {
                vo = new JsonData();
                vo["player_id"] = PLAYER_ID;
                vo["city_id"] = cityVo.id;
                vo["map_id"] = map.id;
                vo["openday"] = map.openday;
                vo["start_date"] = 0;
                vo["end_date"] = 0;
                vo["score"] = 0;
                vo["star_1"] = 0;
                vo["star_2"] = 0;
                vo["star_3"] = 0;
                // The later assignment of level wins, so rows start at level 0.
                vo["level"] = 1;
                vo["status_1"] = 0;
                vo["status_2"] = 0;
                vo["status_3"] = 0;
                vo["level"] = 0;
                // Only the first map of city 1 starts with status_1 1 (playable); all others start
                // at 0 (locked).
                if (count == 0)
                {
                    vo["status_1"] = 1;
                }
                count++;
                playerMap.add(vo, false);
            }

            // Maps in the limited city all start locked. GetPlayerMap opens the first one whose
            // openday is today.
            cityVo = MapManager.Instance.GetCityVOById(intval(C("LIMIT_FUBEN_CITYID")));
            foreach (MapVO map in cityVo.maps)
            {
                vo = new JsonData();
                vo["player_id"] = PLAYER_ID;
                vo["city_id"] = cityVo.id;
                vo["map_id"] = map.id;
                vo["openday"] = map.openday;
                vo["start_date"] = 0;
                vo["end_date"] = 0;
                vo["score"] = 0;
                vo["star_1"] = 0;
                vo["star_2"] = 0;
                vo["star_3"] = 0;
                vo["status_1"] = 0;
                vo["status_2"] = 0;
                vo["status_3"] = 0;
                vo["level"] = 0;
                playerMap.add(vo, false);
            }

            // Rows are added with add(vo, false) and written in one save at the end.
            playerMap.save();
        }


        public MData GetPlayerMap()
        {
            // Builds the map list sent to the client. Every row is included; a limited-city row
            // gets isshow 1 only on its openday weekday.
            MData playerMap = M("player_map");
            MData v = new MData();
            // DayOfWeek gives Sunday as 0, so it is remapped to 7 to give Monday 1 through Sunday
            // 7, the scale compared against openday.
            int w = (int)DateTime.Today.DayOfWeek;
            if (w == 0) w = 7;
            int fflag = 0;
            for (int i = 0; i < playerMap.Count; i++)
            {
                JsonData vo = playerMap[i];
                // Rows outside the limited city keep isshow as the string "1"; limited-city rows
                // are overwritten with the integer 1 or 0.
                vo["isshow"] = "1";
                if (intval(vo["city_id"]) == intval(C("LIMIT_FUBEN_CITYID")))
                {
                    if (intval(vo["openday"]) == w)
                    {
                        vo["isshow"] = 1;
                        // fflag counts today's limited maps, so only the first of them in table
                        // order can be opened, and only if still locked.
                        if (fflag == 0 && intval(vo["status_1"]) == 0)
                        {
                            vo["status_1"] = 1;
                        }
                        fflag++;
                    }
                    else
                    {
                        vo["isshow"] = 0;
                    }
                    v.Add(vo);
                }
                else
                {
                    v.Add(vo);
                }
            }
            return v;
        }

        /// <summary>
        /// 副本完成奖励
        /// </summary>
        /// <param name="data"></param>
        public void GetFuBenAward(CCMD30003 data)
        {
            // star is the chapter star tier being claimed, and cityId is the chapter.
            int cityId = data.cityId;
            int star = data.star;
            JsonData cons = new JsonData();
            cons["cityid"] = cityId;
            cons["star"] = star;

            MData items = new MData();
            JsonData item = null;

            // An existing award row for this city and star means the tier was already claimed.
            JsonData exist = M("player_fuben_award").where(cons).find();
            JsonData where = new JsonData();
            where["city_id"] = cityId;
            MData cmaps = M("player_map").where(where).select();
            int city_star = 0;
            for (int i = 0; i < cmaps.Count; i++)
            {
                // Stars are summed over all three difficulties of every map in the city. For maps
                // with (3,0,0), (2,1,0) and (1,0,0) the total is 7, so tier 6 can be claimed and
                // tier 9 cannot.
                city_star += intval(cmaps[i]["star_1"]) + intval(cmaps[i]["star_2"]) + intval(cmaps[i]["star_3"]);
            }
            // A repeat claim or too few stars does nothing at all, and RETURN_DATA gets no error.
            if (exist == null && city_star >= star)
            {
                // Reward config is keyed as "cityId_star", for example "2_9".
                FuBenAwardVO fuben = MapManager.Instance.GetFuBenAwardVO(cityId + "_" + star);
                if (!empty(fuben.goods))
                {
                    // goods is a comma list of "goods_id|star|num" entries.
                    string[] goods = explode(",", fuben.goods);
                    List<int> gidlist = new List<int>();
					//部分材料放在背包中，另一部分放在邮件中
                    foreach (string goodStrs in goods) 
                    {
                        string[] goodVo = explode("|", goodStrs);
                        int goods_id = intval(goodVo[0]);
                        int num = intval(goodVo[2]);
                        GoodsBasic bg = GoodsListManage.Instance.getBasicGood(goods_id);
                        int type = bg.type;
                        int sub_type = bg.subtype;
                        if (!CheckIsMaterial(type, sub_type))
                        {
                            if (!CheckPlayerBackPack(num))
                            {
                                RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                                return;
                            }
                        }
                    }

                    foreach (string goodStrs in goods)
                    {
                        string[] goodVo = explode("|", goodStrs);
                        int goods_id = intval(goodVo[0]);
                        int goods_star = intval(goodVo[1]);
                        int num = intval(goodVo[2]);
                        item = new JsonData();
                        item["goods_id"] = goods_id;
                        item["num"] = num;
                        items.Add(item);
                        int gid = 0;
                        if (goods_star > 0)
                        {
                            // A positive star is sent as "goods_id|star" so the item is created at
                            // that star; otherwise the bare id is used.
                            gid = give_goods(goods_id + "|" + goods_star, C("IN_BACKPACK"), num, 0);
                        }
                        else
                        {
                            gid = give_goods(goods_id.ToString(), C("IN_BACKPACK"), num, 0);
                        }
                        array_push(gidlist, gid);
                    }
                    // gidlist collects the ids returned by give_goods, and the reply lists those
                    // player goods.
                    RETURN_DATA["goods"] = getPlayerGoodsList(gidlist);
                }

                //经验
                int add = intval(fuben.exp);
                // Old level and energy are captured before CheckPlayerLevelUp, so the client can
                // show a level-up and any energy it grants.
                if (add > 0)
                {
                    RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                    RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                    PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + add;
                    CheckPlayerLevelUp(PLAYER_INFO);
                    RETURN_DATA["new_level"] = PLAYER_INFO["level"];
                    RETURN_DATA["new_energy"] = PLAYER_INFO["energy"];
                }


                //金币
                add = fuben.gold;
                // Currency rewards are added straight to PLAYER_INFO and listed under their
                // configured display goods id.
                if (add > 0)
                {
                    PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + add;
                    item = new JsonData();
                    item["goods_id"] = C("GOODS_GOLD");
                    item["num"] = add;
                    items.Add(item);
                }

                //元宝
                add = fuben.cash;
                if (add > 0)
                {
                    PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + add;
                    item = new JsonData();
                    item["goods_id"] = C("GOODS_CASH");
                    item["num"] = add;
                    items.Add(item);
                }

                //体力
                add = fuben.energy;
                if (add > 0)
                {
                    PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) + add;
                    item = new JsonData();
                    item["goods_id"] = C("GOODS_POWER");
                    item["num"] = add;
                    items.Add(item);
                }

                //友情值
                add = fuben.love;
                if (add > 0)
                {
                    PLAYER_INFO["love"] = intval(PLAYER_INFO["love"]) + add;
                    item = new JsonData();
                    item["goods_id"] = C("GOODS_LOVE");
                    item["num"] = add;
                    items.Add(item);
                }

                JsonData d = new JsonData();
                d["player_id"] = PLAYER_ID;
                d["cityid"] = cityId;
                d["star"] = star;
                // The award row records the claim with status 2; its presence is what blocks a
                // second claim of this city and star.
                d["status"] = 2;

                M("player_fuben_award").add(d);
                M("player_fuben_award").save();
                RETURN_DATA["gotGoods"] = items;
                cons.Clear();
                cons["cityid"] = cityId;
                cons["star"] = star;
                // Returns the stored award rows for this city and star tier.
                RETURN_DATA["fubenaward"] = M("player_fuben_award").where(cons).select();
                SendPlayerInfo();
                // Player currencies, exp and energy changed above are only persisted by this save.
                M("player").save();
            }
        }


        /// <summary>
        /// 获取所有通关奖励
        /// </summary>
        /// <returns></returns>
        public JsonData GetAllFuBenAward()
        {
            // Returns the whole award table for the player so the client can mark claimed tiers.
            return M("player_fuben_award");
        }

        /// <summary>
        /// 获取所有图鉴奖励
        /// </summary>
        /// <returns></returns>
        public JsonData GetAllTuJianAward()
        {
            // Returns the whole collection table, with each entry's status.
            return M("player_tujian");
        }

        /// <summary>
        /// 修复玩家体力
        /// </summary>
        public JsonData RestorePlayerEnergy()
        {
            // Adds energy for elapsed time and returns the current energy with the seconds until
            // the next point. At or above max_energy nothing changes and the countdown is 0.
            int current_energy = intval(PLAYER_INFO["energy"]);
            int max_energy = intval(PLAYER_INFO["max_energy"]);
            JsonData result = new JsonData();
            int v_time = 0;
            if (max_energy > current_energy)
            {
                // Regeneration speed comes from career 1: energy_time is the minutes needed per
                // energy point.
                CareerVO cv = MapManager.Instance.GetCareerInfo(1);
                int v_energy = cv.energy_time;
                JsonData time_diff = timediff(intval(PLAYER_INFO["energy_time"]), (int)time());
                // Whole points earned are elapsed minutes divided by the period, rounded down.
                // With a 6 minute period and 20 minutes elapsed, inc is 3.
                int inc = UnityEngine.Mathf.FloorToInt((float)intval(time_diff["min"]) / v_energy);
                if (inc > 0)
                {
                    current_energy += inc;
                    // Energy is capped at max_energy; once full, there is no countdown.
                    if (current_energy >= max_energy)
                    {
                        current_energy = max_energy;
                        v_time = 0;
                    }
                    else
                    {
                        // energy_time is reset to now below, so the countdown restarts at a full
                        // period in seconds.
                        v_time = v_energy * 60;
                    }

                    PLAYER_INFO["energy"] = current_energy;
                    // The timestamp only moves when points are granted, so partial progress keeps
                    // building between calls.
                    PLAYER_INFO["energy_time"] = time();
                    M("player").save();
                }
                else
                {
                    // No whole point yet: the remaining seconds come from the "sec" field of
                    // timediff, taken off a full period.
                    v_time = v_energy * 60 - intval(time_diff["sec"]);
                }
            }
            result["energy"] = current_energy;
            result["energy_time"] = v_time;
            return result;
        }




        /// <summary>
        /// 关卡完成
        /// </summary>
        /// <param name="data"></param>
        public void OnSubmitFligthResult(CCMD15305 data)
        {

            int cityId = data.cityId;
            int mapId = data.mapId;
            // score, star and level are as reported by the client. level is the difficulty played
            // and selects the status_N and star_N columns.
            int score = data.score;
            int star = data.star;
            int level = data.level;
            int monster_num = data.monster_num;  //怪物数量


            List<int> goods_ids = new List<int>();
            // goods_str is a "|" list of the drop ids the client says were picked up during the
            // run.
            string[] goods_list = explode("|", data.goods_str);

            foreach (string s in goods_list)
            {
                goods_ids.Add(intval(s));
            }

            JsonData cons = new JsonData();

            cons["city_id"] = cityId;
            cons["map_id"] = mapId;
            cons["status"] = 0;

            // The run record written by GetDropPool. Without one, nothing is settled and
            // RETURN_DATA stays empty.
            MData fuben = M("player_fuben");
            if (empty(fuben))
            {
                return;
            }
            List<int> goods_array = new List<int>();
            // Splitting the stored pool "101|205|" also yields a trailing empty piece, which
            // matches no claimed id.
            string[] goods = explode("|", fuben["drop"]);
            foreach (int g in goods_ids)
            {
                // A claimed id counts only if it is still in the pool, and its first matching slot
                // is then blanked. With pool "5|5|7|", claims 5,5,5 accept only two.
                if (in_array(g, goods))
                {
                    array_push(goods_array, g);
                    goods[Array.IndexOf(goods, g.ToString())] = string.Empty;
                }
            }
            int drop_id = intval(fuben["drop_id"]);
            // Items are resolved against the drop table stored when the map was entered.
            DropVO dropvo = DropManager.Instance.GetDropVOById(drop_id);




            int gold = 0;
            int cash = 0;
            List<string> boxes = new List<string>();

            foreach (int g in goods_array)
            {
                ItemVO item = dropvo.GetItemById(g);
                if (item == null)
                {
                    continue;
                }
                // Item type 1 adds to gold and type 7 to cash. Type 6 queues "goods_id|num" to be
                // turned into goods below; other types are ignored.
                if (item.type == 1)
                {
                    gold += item.num;
                }
                else if (item.type == 7)
                {
                    cash += item.num;
                }
                else if (item.type == 6)
                {
                    array_push(boxes, item.goods_id + "|" + item.num);
                }
            }

            //先更新track表

            cons.Clear();
            cons["city_id"] = cityId;
            cons["map_id"] = mapId;

            // The progress row for the played map; it is updated in place and saved with the whole
            // table later.
            JsonData track = M("player_map").where(cons).find();

            // NORMAL or any unknown level uses the _1 columns, MIDDLE _2 and DIFFICULT _3.
            string cf = "status_1";
            string sf = "star_1";
            if (level == FUBEN_LEVEL.DIFFICULT)
            {
                cf = "status_3";
                sf = "star_3";

            }
            else if (level == FUBEN_LEVEL.MIDDLE)
            {
                cf = "status_2";
                sf = "star_2";

            }
            // Score is kept as the best ever on this map, shared across difficulties.
            if (score >= intval(track["score"]))
            {
                track["score"] = score;
            }
            else
            {
                track["score"] = intval(track["score"]);
            }

            // Stars are kept as the best per difficulty; GetFuBenAward sums these.
            if (star >= intval(track[sf]))
            {
                track[sf] = star;
            }
            else
            {
                track[sf] = intval(track[sf]);
            }

            // The highest difficulty cleared is kept in level.
            if (level >= intval(track["level"]))
            {
                track["level"] = level;
            }
            else
            {
                track["level"] = track["level"];
            }

            // Status 2 marks this map cleared at the played difficulty; 1 means playable and 0
            // locked.
            track[cf] = 2;

            bool isCity = false;

            int openday = intval(track["openday"]);
            cons.Clear();
            cons["city_id"] = cityId;
            MData cmaps = M("player_map").where(cons).select();
            bool isok = true;
            // The limited city only needs every map sharing this map's openday cleared on
            // status_1; any other city needs every one of its maps cleared.
            if (cityId == intval(C("LIMIT_FUBEN_CITYID")))
            {
                for (int i = 0; i < cmaps.Count; i++)
                {
                    JsonData m = cmaps[i];
                    if (intval(m["openday"]) == openday && intval(m["status_1"]) < 2)
                    {
                        isok = false;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < cmaps.Count; i++)
                {
                    JsonData m = cmaps[i];
                    if (intval(m["status_1"]) < 2)
                    {
                        isok = false;
                        break;
                    }
                }
            }

            String key = string.Empty;
            // When the whole set is cleared, NORMAL opens the next city (normal cities only) and
            // unlocks status_2, and MIDDLE unlocks status_3. DIFFICULT unlocks nothing.
            if (isok)
            {
                if (level == FUBEN_LEVEL.NORMAL)
                {
                    if (cityId != intval(C("LIMIT_FUBEN_CITYID")))
                    {
                        isCity = true;
                        // The next city is assumed to be cityId + 1.
                        openNewCity(cityId + 1);
                    }
                    key = "status_2";
                }
                else if (level == FUBEN_LEVEL.MIDDLE)
                {
                    key = "status_3";
                }
                if (!empty(key))
                {
                    if (cityId == intval(C("LIMIT_FUBEN_CITYID")))
                    {
                        cons.Clear();
                        cons["city_id"] = cityId;
                        cons["openday"] = openday;
                        // Sorting by map_id makes cmaps[0] the lowest map of the set, the entry
                        // point of the next difficulty.
                        cmaps = M("player_map").where(cons).select().order("map_id");
                    }
                    else
                    {
                        cons.Clear();
                        cons["city_id"] = cityId;
                        cmaps = M("player_map").where(cons).select().order("map_id");
                    }

                    JsonData m = cmaps[0];
                    // The value is compared as JSON text, so only a still-locked 0 is raised to 1
                    // and a cleared 2 is never lowered.
                    if (m[key].ToJson() == "0")
                    {
                        m[key] = 1;
                    }
                }
            }

            // When no new city was opened, the map with the next id in this city gets the played
            // difficulty's status set to 1, if that row exists.
            if (!isCity)
            {
                cons.Clear();
                cons["city_id"] = cityId;
                cons["map_id"] = mapId + 1;
                track = M("player_map").where(cons).find();
                if (track != null)
                {
                    track[cf] = 1;
                }
            }
            cons.Clear();
            cons["city_id"] = cityId;
            cons["map_id"] = mapId;
            // One save writes every player_map change made above, including rows added by
            // openNewCity.
            M("player_map").save();
            //奖励
            CityVO cvo = MapManager.Instance.GetCityVOById(cityId);
            MapVO mvo = cvo.GetMapVo(mapId);


            int add_gold = mvo.gold;
            // exp is a comma list with one value per difficulty, read at level - 1. For "10,20,30"
            // and level 2 this is 20; a shorter list gives 0.
            string[] exps = explode(",", mvo.exp);
            int add_exp = 0;
            if (exps.Length > level - 1)
            {
                add_exp = intval(exps[level - 1]);
            }
            // Gold paid is the map's base gold plus gold items picked up during the run.
            int fgold = intval(add_gold) + intval(gold);
            PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + fgold;
            PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + cash;
            RETURN_DATA["old_level"] = PLAYER_INFO["level"];
            RETURN_DATA["new_level"] = PLAYER_INFO["level"];
            // These defaults stay for the limited city, which gives gold and cash but no exp.
            RETURN_DATA["old_energy"] = 0;
            RETURN_DATA["new_energy"] = 0;
            if (cityId != intval(C("LIMIT_FUBEN_CITYID")))
            {
                RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + add_exp;
                CheckPlayerLevelUp(PLAYER_INFO);
                RETURN_DATA["new_level"] = PLAYER_INFO["level"];
                RETURN_DATA["new_energy"] = PLAYER_INFO["energy"];
            }
            M("player").save();

            int size = 0;
            List<int> gotGoods = new List<int>();
            List<JsonData> niu = new List<JsonData>();
            List<JsonData> gotGoods2 = new List<JsonData>();
            MData gotItems = new MData();
            JsonData gotItem = null;
            // drop_id has to be read before the run record is cleared on the next line. MIDDLE and
            // DIFFICULT then switch to the map's own tables for rolling equipment details.
            int drop_id2 = intval(fuben["drop_id"]);
            fuben.Clear();
            if (level == FUBEN_LEVEL.MIDDLE)
            {
                drop_id2 = mvo.dropid1;
            }
            else if (level == FUBEN_LEVEL.DIFFICULT)
            {
                drop_id2 = mvo.dropid2;
            }
            // Each queued box is a goods id with a count. Non-materials become individual
            // equipment rolls; materials are handed out as a stack.
            foreach (string s in boxes)
            {
                string[] vo = explode("|", s);
                int goods_id = intval(vo[0]);
                int num = intval(vo[1]);
                GoodsBasic bg = GoodsListManage.Instance.getBasicGood(goods_id);
                if (!empty(bg))
                {
                    int type = bg.type;
                    int sub_type = bg.subtype;
                    if (!CheckIsMaterial(type, sub_type))
                    {
                        // size counts equipment pieces, the backpack room needed below.
                        size += intval(num);
                        DropVO drop = DropManager.Instance.GetDropVOById(drop_id2);
                        List<ItemVO> glist = new List<ItemVO>();
                        // Candidates are the type 6 entries of the drop table with the same goods
                        // id; their probabilities decide which entry each piece copies its star
                        // and skills from.
                        foreach (ItemVO item in drop.items)
                        {
                            if (item.type == 6 && item.goods_id == goods_id)
                            {
                                glist.Add(item);
                            }
                        }

                        for (int i = 0; i < num; i++)
                        {
                            int index = GetDropIndex(glist);
                            if (glist != null && glist.Count > 0)
                            {
                                // If the picked index is outside the candidate list, the first
                                // candidate is used.
                                if (index >= glist.Count)
                                {
                                    index = 0;
                                }

                                ItemVO item = glist[index];
                                int item_star = item.star;

                                // 按照装备技能概率产生装备技能
                                string[] skillPro = explode(",", item.skillpro);
                                string[] skill = explode(",", item.skill);

                                // skillpro holds the weights and skill the matching skill ids. An
                                // index past the skill list means no skill, id 0.
                                index = get_rand(skillPro);
                                int skillId = (index < skill.Length) ? intval(skill[index]) : 0;

                                JsonData ito = new JsonData();
                                ito["goods_id"] = goods_id;
                                ito["star"] = item_star;
                                ito["skillid"] = skillId;
                                array_push(niu, ito);
                            }
                        }
                    }
                    else
                    {
                        // Materials keep their count and are given below whether or not there is
                        // backpack room.
                        JsonData ito = new JsonData();
                        ito["goods_id"] = intval(goods_id);
                        ito["num"] = intval(num);
                        array_push(gotGoods2, ito);
                    }
                }
            }

            List<int> gslist = new List<int>();
            List<int> skillsId = new List<int>();
            // When all the equipment does not fit, every piece is mailed as a system mail and none
            // goes to the backpack.
            if (!CheckPlayerBackPack(size))
            {
                foreach (JsonData g2 in niu)
                {
                    int fd = PushGoodsInMail(intval(C("MAIL_TYPE_SYS")), L("SYS_MAIL_TITLE_1"), L("SYS_MAIL_CONTENT_1"), g2["goods_id"] + "|" + g2["star"], 1, g2["skillid"] + "", string.Empty);
                    array_push(gslist, fd);
                    RETURN_DATA["info"] = L("BACKPACK_IS_FULL_PUT_IN_MAIL");
                }

            }
            else
            {
                string skills = string.Empty;
                foreach (JsonData g2 in niu)
                {
                    int skillId = intval(g2["skillid"]);
                    int goodsSkill = 0;
                    if (skillId > 0)
                    {
                        // A skill is created first so its id can be bound to the goods that
                        // give_goods creates.
                        goodsSkill = addPlayerSkill(PLAYER_ID, skillId, 1, 0);
                        array_push(skillsId, goodsSkill);
                    }
                    skills = skills + "," + skillId;
                    int fd = give_goods(g2["goods_id"] + "|" + g2["star"], C("IN_BACKPACK"), 1, goodsSkill);
                    array_push(gotGoods, fd);
                    gotItem = new JsonData();
                    gotItem["goods_id"] = g2["goods_id"];
                    gotItem["num"] = 1;
                    gotItems.Add(gotItem);
                }
            }
            // Materials go to the backpack in every case, each stack as one give_goods call.
            foreach (JsonData g2 in gotGoods2)
            {
                int fd = give_goods(g2["goods_id"] + "", C("IN_BACKPACK"), intval(g2["num"]));
                array_push(gotGoods, fd);
                gotItem = new JsonData();
                gotItem["goods_id"] = g2["goods_id"];
                gotItem["num"] = intval(g2["num"]);
                gotItems.Add(gotItem);
            }
            if (skillsId.Count > 0)
            {
                // The skill table is saved only when new skills were created.
                M("skill").save();
            }
            RETURN_DATA["player_map"] = GetPlayerMap();
            RETURN_DATA["exp"] = add_exp;
            RETURN_DATA["gold"] = fgold;
            RETURN_DATA["cash"] = cash;
            RETURN_DATA["score"] = score;
            RETURN_DATA["star"] = star;
            RETURN_DATA["level"] = level;
            RETURN_DATA["goods"] = getPlayerGoodsList(gotGoods);
            RETURN_DATA["gotGoods"] = gotItems;
            if (gslist.Count > 0)
            {
                RETURN_DATA["mail"] = getListByIds("mail", "id", gslist);
            }
            if (skillsId.Count > 0)
            {
                RETURN_DATA["skills"] = getPlayerSkillList(skillsId);
            }

            //新手任务
			
            if (intval(PLAYER_INFO["newstep"]) < intval(C("NEW_STEP_FIRST_TASK")))
            {
                CheckNewStep(C("NEW_STEP_FIRST_TASK"));
			}
			else if(intval(PLAYER_INFO["newstep"]) < intval(C("NEW_STEP_SECOND_TASK"))) 
			{
                CheckNewStep(C("NEW_STEP_SECOND_TASK"));
            }
			

            string kill = monster_num.ToString();
            string stage = cityId + "|" + level;
            
            // The extra task key carrying "cityId|level" is only checked when this result opened a
            // new city.
            if (isCity)
            {
                string[] keys = new string[] { "goods", "guanka", "wanmeitongguan", "kill|" + kill, "wanchengquyu|" + stage };
                RETURN_DATA["task"] = CheckTask(keys);
            }
            else
            {
                string[] keys = new string[] { "goods", "guanka", "wanmeitongguan", "kill|" + kill };
                RETURN_DATA["task"] = CheckTask(keys);
            }
            // Saves the player again, since CheckNewStep and CheckTask ran after the earlier save.
            M("player").save();
            SendPlayerInfo();
        }

        /// <summary>
        /// 按掉落概率随机获取掉落项的索引
        /// </summary>
        /// <param name="base_drop_list"></param>
        /// <returns></returns>
        private int GetDropIndex(List<ItemVO> base_drop_list)
        {
            // Builds a weight list parallel to base_drop_list, so the index returned by get_rand
            // points into that same list.
            List<int> rates = new List<int>();
            foreach (ItemVO item in base_drop_list)
            {
                rates.Add(item.probability);
            }
            return get_rand(rates);
        }

        private void openNewCity(int city_id)
        {
            // Adds progress rows for a newly reached city unless it already has some, so clearing
            // a city again adds no duplicate rows.
            MData playerMap = M("player_map");
            JsonData where = new JsonData();
            where["city_id"] = city_id;
            MData maps = playerMap.where(where).select();
            if (maps.Count < 1)
            {
                int count = 0;
                JsonData vo = new JsonData();
                // Rows use the same default layout as InitPlayerMap: the first map opened on
                // status_1 and the rest locked.
                CityVO cityVo = MapManager.Instance.GetCityVOById(city_id);
                foreach (MapVO map in cityVo.maps)
                {
                    vo = new JsonData();
                    vo = new JsonData();
                    vo["player_id"] = PLAYER_ID;
                    vo["city_id"] = cityVo.id;
                    vo["map_id"] = map.id;
                    vo["openday"] = map.openday;
                    vo["start_date"] = 0;
                    vo["end_date"] = 0;
                    vo["score"] = 0;
                    vo["star_1"] = 0;
                    vo["star_2"] = 0;
                    vo["star_3"] = 0;
                    vo["level"] = 1;
                    vo["status_1"] = 0;
                    vo["status_2"] = 0;
                    vo["status_3"] = 0;
                    vo["level"] = 0;
                    if (count == 0)
                    {
                        vo["status_1"] = 1;
                    }
                    count++;
                    // No save here; in OnSubmitFligthResult the player_map save follows this call.
                    playerMap.add(vo);
                }
            }

        }

        //领取宝箱装备
        public void GetTDrop(CCMD30005 cCMD30005)
        {
            // code is a chest row id handed to the client as "code" by GetDropPool.
            String code = cCMD30005.code;
            JsonData where = new JsonData();
            where["id"] = code;
            JsonData exist = M("player_fuben2").where(where).find();
            // An unknown or already claimed code leaves RETURN_DATA unchanged.
            if (!empty(exist))
            {
                int drop_id = intval(exist["drop_id"]);
                // The stored items_id is the "|" list rolled at map entry; claiming reads it as
                // is, with no new randomness.
                string[] items_id = explode("|", exist["items_id"] + "");
                int gold = 0;
                int cash = 0;
                List<string> boxes = new List<string>();
                JsonData items = new JsonData();
                DropVO dropVo = DropManager.Instance.GetDropVOById(drop_id);
                foreach (string id in items_id)
                {
                    ItemVO item = dropVo.GetItemById(intval(id));
                    if (item == null)
                    {
                        continue;
                    }
                    int type = item.type;
                    // Gold and cash items add to the totals and are listed for display under goods
                    // ids 1 and 2.
                    if (type == 1)
                    {
                        gold += item.num;
                        JsonData d = new JsonData();
                        d["goods_id"] = 1;
                        d["num"] = item.num;
                        items.Add(d);
                    }
                    else if (type == 7)
                    {
                        cash += item.num;
                        JsonData d = new JsonData();
                        d["goods_id"] = 2;
                        d["num"] = item.num;
                        items.Add(d);
                    }
                    else if (type == 6)
                    {
                        // Goods entries also carry the item star, so equipment is created at the
                        // configured star.
                        array_push(boxes, item.goods_id + "|" + item.num + "|" + item.star);
                        JsonData d = new JsonData();
                        d["goods_id"] = item.goods_id;
                        d["num"] = item.num;
                        items.Add(d);
                    }
                }

                List<int> gotGoods = new List<int>();

                MData track = new MData();
                foreach (string s in boxes)
                {
                    string[] vo = explode("|", s);
                    int goods_id = intval(vo[0]);
                    int num = intval(vo[1]);
                    GoodsBasic bg = GoodsListManage.Instance.getBasicGood(goods_id);
                    if (!empty(bg))
                    {
                        int type = bg.type;
                        int sub_type = bg.subtype;
                        // Materials are collected first and given after the equipment loop;
                        // equipment is given at once as "goods_id|star".
                        if (CheckIsMaterial(type, sub_type) == true)
                        {
                            JsonData d = new JsonData();
                            d["goods_id"] = goods_id;
                            d["num"] = num;
                            track.Add(d);
                        }
                        else
                        {
                            array_push(gotGoods, give_goods(goods_id + "|" + vo[2], C("IN_BACKPACK"), num));
                        }
                    }
                }

                for (int i = 0; i < track.Count; i++)
                {
                    JsonData b = track[i];
                    int gid = give_goods(b["goods_id"] + "", C("IN_BACKPACK"), intval(b["num"]));
                    array_push(gotGoods, gid);
                }
                // Currency is added and the player saved together with the chest removal.
                PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + gold;
                PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + cash;
                M("player").save();
                // Removing the row makes each chest claimable only once.
                M("player_fuben2").Remove(exist);
                M("player_fuben2").save();
                RETURN_DATA["goods"] = getPlayerGoodsList(gotGoods);
                RETURN_DATA["gotGoods"] = items;
            }

        }
        //复活
        public void OnPlayerReLife()
        {
            // Every revive costs the same flat base cost, whatever relive_times is.
            int cost = intval(C("RELIVE_TIMES_BASE_COST"));
            if (!CheckPlayerCash(cost))
            {
                RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                return;
            }
            CostPlayerCash(cost);
            // The counter goes up but is not used for pricing; EnterScene resets it.
            PLAYER_INFO["relive_times"] = intval(PLAYER_INFO["relive_times"]) + 1;
            MData items = new MData();
            JsonData item = null;
            int dropID = 10010;
            DropVO drop = DropManager.Instance.GetDropVOById(dropID);
            int drop_pro = 0;
            // Each revive rolls three distinct reward entries from drop 10010.
            int pro = 3;
            List<int> rates = new List<int>();
            List<int> ids = new List<int>();
            foreach (ItemVO d in drop.items)
            {
                drop_pro = drop.droppro;
                array_push(rates, d.probability);
                array_push(ids, d.id);
            }
            List<int> boxes = new List<int>();
            for (int i = 0; i < pro; i++)
            {
                boxes.Add(0);
            }
            for (int i = 0; i < pro; i++)
            {
                int index = get_rand(rates);
                boxes.Add(ids[index]);
                // Removing the picked entry from both lists keeps the three rewards distinct and
                // the weights aligned.
                ids.RemoveAt(index);
                rates.RemoveAt(index);
            }
            int gold = 0;
            int cash = 0;
            List<string> b = new List<string>();
            foreach (int d in boxes)
            {
                ItemVO dv = drop.GetItemById(d);
                if (dv == null) continue;
                int t = dv.type;
                // As in run settlement: type 1 is gold, type 7 is cash and type 6 becomes goods,
                // with other types skipped.
                if (t == 1)
                {
                    gold += dv.num;
                    item = new JsonData();
                    item["goods_id"] = C("GOODS_GOLD");
                    item["num"] = dv.num;
                    items.Add(item);
                }
                else if (t == 7)
                {
                    cash += dv.num;
                    item = new JsonData();
                    item["goods_id"] = C("GOODS_CASH");
                    item["num"] = dv.num;
                    items.Add(item);
                }
                else if (t == 6)
                {
                    array_push(b, dv.goods_id + "|" + dv.num);
                }
            }
            //先存储角色表
            PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + gold;
            PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + cash;
            int track = 0;
            List<int> gotGoods = new List<int>();
            List<JsonData> niu = new List<JsonData>();
            List<JsonData> gotGoods2 = new List<JsonData>();
            foreach (string s in b)
            {
                string[] vo = explode("|", s);
                int goods_id = intval(vo[0]);
                int num = intval(vo[1]);
                GoodsBasic bg = GoodsListManage.Instance.getBasicGood(goods_id);
                if (!empty(bg))
                {
                    int type = bg.type;
                    int sub_type = bg.subtype;
                    if (!CheckIsMaterial(type, sub_type))
                    {
                        // track counts equipment pieces for the backpack check, the same way size
                        // does in OnSubmitFligthResult.
                        track += intval(num);
                        DropVO dd = DropManager.Instance.GetDropVOById(dropID);
                        List<ItemVO> glist = new List<ItemVO>();
                        foreach (ItemVO dd2 in dd.items)
                        {
                            if (dd2.type == 6 && dd2.goods_id == goods_id)
                            {
                                glist.Add(dd2);
                            }
                        }
                        for (int i = 0; i < num; i++)
                        {
                            int index = GetDropIndex(glist);
                            // Each piece copies star and skills from an entry of drop 10010 with
                            // the same goods id, picked by probability.
                            ItemVO dv = glist[index];
                            int star = dv.star;

                            // 按照装备技能概率产生装备技能
                            string[] skillPro = explode(",", dv.skillpro);
                            string[] skill = explode(",", dv.skill);
                            index = get_rand(skillPro);
                            int skillId = 0;
                            if (index < skill.Length)
                            {
                                skillId = intval(skill[index]);
                            }

                            JsonData ito = new JsonData();
                            ito["goods_id"] = goods_id;
                            ito["star"] = star;
                            ito["skillid"] = skillId;
                            array_push(niu, ito);
                        }
                    }
                    else
                    {
                        JsonData ito = new JsonData();
                        ito["goods_id"] = goods_id;
                        ito["num"] = num;
                        array_push(gotGoods2, ito);
                    }
                }
            }

            List<int> gslist = new List<int>();
            List<int> skillsId = new List<int>();

            // A full backpack sends all equipment to mail, while currency and materials are still
            // granted directly.
            if (!CheckPlayerBackPack(track))
            {
                foreach (JsonData g2 in niu)
                {
                    int fd = PushGoodsInMail(intval(C("MAIL_TYPE_SYS")), L("SYS_MAIL_TITLE_1"), L("SYS_MAIL_CONTENT_1"), g2["goods_id"] + "|" + g2["star"], 1, g2["skillid"] + "", string.Empty);
                    array_push(gslist, fd);
                    RETURN_DATA["info"] = L("BACKPACK_IS_FULL_PUT_IN_MAIL");
                }
            }
            else
            {
                string skills = string.Empty;
                foreach (JsonData g2 in niu)
                {
                    int skillId = intval(g2["skillid"]);
                    int goodsSkill = 0;
                    if (skillId > 0)
                    {
                        goodsSkill = addPlayerSkill(PLAYER_ID, skillId, 1, 0);
                        array_push(skillsId, goodsSkill);
                    }
                    skills = skills + "," + skillId;
                    int fd = give_goods(g2["goods_id"] + "|" + g2["star"], C("IN_BACKPACK"), 1, goodsSkill);
                    array_push(gotGoods, fd);
                    item = new JsonData();
                    item["goods_id"] = g2["goods_id"];
                    item["num"] = 1;
                    items.Add(item);
                }
            }
            foreach (JsonData g2 in gotGoods2)
            {
                int fd = give_goods(g2["goods_id"] + "", C("IN_BACKPACK"), intval(g2["num"]));
                array_push(gotGoods, fd);
                item = new JsonData();
                item["goods_id"] = g2["goods_id"];
                item["num"] = intval(g2["num"]);
                items.Add(item);
            }
            if (skillsId.Count > 0)
            {
                M("skill").save();
            }

            RETURN_DATA["goods"] = getPlayerGoodsList(gotGoods);
            RETURN_DATA["gotGoods"] = items;
            if (gslist.Count > 0)
            {
                RETURN_DATA["mail"] = getListByIds("mail", "id", gslist);
            }
            if (skillsId.Count > 0)
            {
                RETURN_DATA["skills"] = getPlayerSkillList(skillsId);
            }
            // The revive cost is sent back so the client can show the price of the next revive.
            RETURN_DATA["revivecost"] = intval(C("RELIVE_TIMES_BASE_COST"));
            // The cash cost, revive count and rewards are all persisted by this save.
            M("player").save();
            SendPlayerInfo();
        }
        //领取图鉴奖励
        public void GetTuJianAward(CCMD30004 data)
        {
            // Claims every open collection entry of one goods across stars 1 to 5 in a single
            // call.
            int goods_id = data.goods_id;
            JsonData items = new JsonData();
            int add = 0;
            JsonData where = new JsonData();
            // The where object is reused, so each pass overwrites all three keys before the
            // lookup.
            for (int i = 1; i < 6; i++)
            {
                where["goods_id"] = goods_id;
                where["star"] = i;
                where["status"] = TUJIAN_STATUS.OPEN;
                JsonData ee = M("player_tujian").where(where).find();
                if (ee != null)
                {
                    TuJianVO tuvo = GoodsListManage.Instance.GetTuJianVO(goods_id + "_" + i);
                    // Cash from every open star is summed and each entry is flipped to AWARD. With
                    // stars 1 and 3 open worth 10 and 30 cash, the player gets 40 once.
                    add += tuvo.cash;
                    ee["status"] = TUJIAN_STATUS.AWARD;
                }
            }
            // If nothing was open, no currency changes and gotGoods comes back empty.
            if (add > 0)
            {
                PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + add;
                JsonData item = new JsonData();
                item["goods_id"] = C("GOODS_CASH");
                item["num"] = add;
                items.Add(item);
            }
            M("player").save();
            M("player_tujian").save();
            // Claiming a collection reward also moves newbie progress to NEW_STEP_END.
            CheckNewStep(C("NEW_STEP_END"));
            where.Clear();
            where["goods_id"] = goods_id;
            // Returns all collection rows for this goods so the client can refresh their statuses.
            RETURN_DATA["tujian"] = M("player_tujian").where(where).select();
            RETURN_DATA["gotGoods"] = items;
            SendPlayerInfo();
        }
    }
}
