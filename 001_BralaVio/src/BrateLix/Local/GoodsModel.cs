/*
 * Applies goods commands to the local tables and answers them as one serialized RETURN_DATA table.
 * HandleCMD picks a handler by command number and casts the command to the class that handler
 * expects. Most handlers follow the same order: read the row with getPlayerGoodsInfo, check the
 * costs, spend them, edit the item's fields, save the touched tables with M(...).save(), and end
 * with SendPlayerInfo. A move on or off the body, or any change to an item that is worn or fitted,
 * is followed by CalculatePlayer so the player's totals match. Where an item sits is kept in its
 * location field, using values from C such as ON_EQUIP, IN_BACKPACK and PART_ON_EQUIP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using BrateLix.Local.DB;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Material;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BrateLix.Net.Command;

namespace BrateLix.Local
{
    /// <summary>
    /// Handlers share the inherited RETURN_DATA and PLAYER_INFO tables; each one writes its answer
    /// keys ("goods", "error", "task" and so on) into RETURN_DATA instead of returning a value.
    /// </summary>
    public class GoodsModel : BaseModle
    {
        public GoodsModel()
        {
        }

        /// <summary>
        /// Each case casts data to the command class for its number, so a number paired with a
        /// different command class throws InvalidCastException. Whatever the handlers left in
        /// RETURN_DATA is what gets serialized.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15030:
                    {
                        CCMD15030 recmd = (CCMD15030)data;
                        // Only equip == 1 equips; any other value takes the item off.
                        if (recmd.equip == 1)
                        {
                            EquipGoods(recmd);
                        }
                        else
                        {
                            UnEquipGoods(recmd);
                        }
                    }
                    break;
                case 15300:
                    break;
                case 15130:
                    PolishGoods((CCMD15130)data);
                    break;
                case 15301:
                    {
                        CCMD15301 recmd = (CCMD15301)data;
                        // Only type 1 fits a part into a weapon hole; any other value unloads the
                        // hole.
                        if (recmd.type == 1)
                        {
                            OnPartWeapon(recmd);
                        }
                        else
                        {
                            OnUnloadWeaponPart(recmd);
                        }
                    }
                    break;
                case 15069:
                case 30002:
                    break;
                case 15010:
                    break;
                case 15062:
                    StrengthGoods((CCMD15062)data);
                    break;
                case 15306:
                    {
                        CCMD15306 recmd = (CCMD15306)data;
                        // Only type 2 decomposes the listed items; any other type sells them.
                        if (recmd.type == 2)
                        {
                            OnDecomGoods(recmd);
                        }
                        else
                        {
                            OnSaleGoods(recmd);
                        }
                    }
                    break;
                case 15307:
                    OnComposeGoods((CCMD15307)data);
                    break;
                case 15020:
                    break;
            }
            return HashtableToString(RETURN_DATA);
        }

        /// <summary>
        /// 获取玩家装备
        /// </summary>
        public JsonData GetPlayerGoods()
        {
            // Rows are read from the goods table and filtered into a new JsonData list, so changes
            // to the list do not remove rows from the table.
            JsonData goodsList = M("goods");

            JsonData equipList = new JsonData();
            for (int i = 0; i < goodsList.Count; i++)
            {
                JsonData goods = goodsList[i];
                // Null entries are skipped instead of being counted.
                if (goods != null)
                {
                    // An item is kept only if its location is above the DELETE value and it still
                    // has a positive stack. For example, a row whose location equals DELETE, or
                    // one with num 0 left after a sale, is left out.
                    if (intval(goods["location"]) > intval(C("DELETE")) &&
                        intval(goods["num"]) > 0)
                    {
                        equipList.Add(goods);
                    }
                }
            }
            return equipList;
        }

        /// <summary>
        /// 穿装备
        /// </summary>
        /// <param name="data"></param>
        public void EquipGoods(CCMD15030 data)
        {
            // gid is the row id of the item being put on, not its catalogue goods_id.
            int gid = data.gid;
            JsonData goodsInfo = getPlayerGoodsInfo(gid);
            JsonData equip;
            JsonData condition = new JsonData();
            // A weapon (type 1) swaps with the worn weapon. For other gear the subtype is added,
            // so that only the worn item of the same type and slot gets swapped.
            if (intval(goodsInfo["type"]) == 1)
            {
                condition["location"] = (JsonData)C("ON_EQUIP");
                condition["type"] = (JsonData)1;
            }
            else
            {
                condition["location"] = (JsonData)C("ON_EQUIP");
                condition["type"] = goodsInfo["type"];
                condition["subtype"] = goodsInfo["subtype"];
            }
            // find returns the single worn row matching the condition, or null when that slot is
            // empty.
            equip = M("goods").where(condition).find();

            // 需要卸载的部件
            int oldid = 0;
            // The item already in the slot goes to the backpack before the new one is marked worn.
            // This keeps one worn item per slot.
            if (equip != null)
            {
                oldid = intval(equip["id"]);
                if (oldid != 0)
                {
                    equip["location"] = (JsonData)C("IN_BACKPACK");
                }
            }
            goodsInfo["location"] = (JsonData)C("ON_EQUIP");
            // Stats are recomputed only after both location changes, so the totals never count the
            // old and the new item together.
            CalculatePlayer();
            SkillModel skillModel = new SkillModel();
            RETURN_DATA["skills"] = skillModel.GetPlayerAllSkill();
            RETURN_DATA["type"] = (JsonData)1;
            RETURN_DATA["id"] = (JsonData)gid;
            // oldId stays 0 when nothing was in the slot, which lets the client know there is no
            // item to move back to the bag.
            RETURN_DATA["oldId"] = (JsonData)oldid;
            CheckNewStep(C("NEW_STEP_FIRST_PARTS"));
            // The skill task key is built from the skill's acttype and its current level. For
            // acttype 3 and level 2 it becomes "jinengdengji|3|2".
            if (intval(goodsInfo["skillId"]) > 0)
            {
                JsonData skill = skillModel.GetPlayerSkill(intval(goodsInfo["skillId"]));
                SkillVo skillVo = SkillManager.Instance.GetSkillVOByTypeId(intval(skill["skill_id"]));
                string skillName = skillVo.acttype + "|" + skill["level"];
                string[] tasks = { "jinengdengji|" + skillName };
                RETURN_DATA["task"] = CheckTask(tasks);
            }
            // The goods table is saved once, after both rows were edited, so the swap is stored as
            // one change.
            M("goods").save();
            SendPlayerInfo();
        }

        /// <summary>
        /// 脱装备
        /// </summary>
        /// <param name="data"></param>
        public void UnEquipGoods(CCMD15030 data)
        {
            int gid = data.gid;
            JsonData goodsInfo = getPlayerGoodsInfo(gid);
            // A missing row or a gid of 0 leaves RETURN_DATA untouched, so the reply carries no
            // "type" or "id".
            if (goodsInfo != null && gid != 0)
            {
                goodsInfo["location"] = (JsonData)C("IN_BACKPACK");
                CalculatePlayer();
                // type 2 marks a removal in the reply; EquipGoods sends type 1.
                RETURN_DATA["type"] = (JsonData)2;
                RETURN_DATA["id"] = (JsonData)gid;
                RETURN_DATA["oldId"] = (JsonData)0;
                M("goods").save();
                SendPlayerInfo();
            }
        }

        /// <summary>
        /// 强化装备
        /// </summary>
        /// <param name="data"></param>
        public void StrengthGoods(CCMD15062 data)
        {
            int gid = data.gid;
            int type = data.type;
            JsonData goodsInfo = getPlayerGoodsInfo(gid);

            if (goodsInfo != null)
            {
                // Upgrading stops once stren_num reaches max_stren. The next check keeps the
                // item's level below the player's level.
                if (intval(goodsInfo["stren_num"]) >= intval(goodsInfo["max_stren"]))
                {
                    RETURN_DATA["error"] = (JsonData)L("GOODS_STREN_ERROR4");
                }
                else if (intval(goodsInfo["level"]) >= intval(PLAYER_INFO["level"]))
                {
                    RETURN_DATA["error"] = (JsonData)L("GOODS_STREN_ERROR2");
                }
                else
                {
                    // The rule row is looked up by type, subtype and the level being reached. For
                    // type 2, subtype 3 and stren_num 4 the key is "2_3_5".
                    int oplevel = intval(goodsInfo["stren_num"]) + 1;
                    StrengthVO strengthVo = EquipManager.Instance.GetStrengthVO(
                        goodsInfo["type"] + "_" + goodsInfo["subtype"] + "_" + oplevel);

                    // goodsList and goodsNumList are parallel lists, and j walks them together:
                    // goodsList[j] needs goodsNumList[j] pieces.
                    List<int> goodsList = strengthVo.goodsList;
                    List<int> goodsNumList = strengthVo.goodsNumList;
                    int j = 0;
                    List<int> strenGoodList = new List<int>();
                    if (type == 0)
                    {
                        string costList = string.Empty;
                        foreach (int goodsid in goodsList)
                        {
                            // Every material is checked before anything is spent, so the first
                            // shortage returns an error with no gold or material taken. Each
                            // check's returned row id is kept for the reply.
                            int goodsId = CheckMaterial(goodsid, goodsNumList[j]);
                            if (goodsId == 0)
                            {
                                RETURN_DATA["error"] = (JsonData)L("GOODS_STREN_ERROR3");
                                return;
                            }
                            array_push<int>(strenGoodList, goodsId);
                            costList += goodsid + ",";
                            j++;
                        }

                        // Gold is checked only after every material has passed, and both are spent
                        // only after both checks succeed.
                        if (!CheckPlayerGold(strengthVo.gold))
                        {
                            RETURN_DATA["error"] = (JsonData)L("GOLD_NOT_ENOUGH");
                            return;
                        }
                        CostPlayerGold(intval(strengthVo.gold));

                        j = 0;
                        foreach (int goodsId in goodsList)
                        {
                            CostPlayerMaterial(goodsId, goodsNumList[j]);
                            j++;
                        }

                        // Random.Range with int bounds excludes the upper bound, so the roll runs
                        // from 0 to PERCENT_BASE - 1 and fails when it is above prob. With a base
                        // of 100 and prob 70, rolls 71 to 99 fail, which is 29 of the 100 values.
                        if (Random.Range(0, intval(C("PERCENT_BASE"))) > strengthVo.prob)
                        {
                            // On failure the player record and the stack counts changed by
                            // CostPlayerMaterial are saved.
                            RETURN_DATA["result"] = (JsonData)"0";
                            // The failed item is added after the material rows, so the reply shows
                            // both the spent stacks and the unchanged item.
                            array_push<int>(strenGoodList, gid);
                            RETURN_DATA["goods"] = getPlayerGoodsList(strenGoodList);
                            CheckNewStep(C("NEWSTEP_TUJIAN"));
                            M("player").save();
                            M("goods").save();
                            SendPlayerInfo();
                            return;
                        }
                    }
                    else
                    {
                        if (!CheckPlayerCash(strengthVo.cash))
                        {
                            RETURN_DATA["error"] = (JsonData)L("CASH_NOT_ENOUGH");
                            return;
                        }
                        CostPlayerCash(intval(strengthVo.cash));
                    }
                    // properties and values are also parallel: each named field grows by its
                    // value, taken as a share of PERCENT_BASE.
                    List<string> properties = strengthVo.properties;
                    List<int> values = strengthVo.values;
                    j = 0;
                    foreach (string field in properties)
                    {
                        // new = floor(old * (1 + v / PERCENT_BASE) + 1). With old 100, v 500 and a
                        // base of 10000 this is floor(106.0) = 106, so a non-negative v always
                        // raises the stat by at least 1.
                        float oldval = intval(goodsInfo[field]) * (1 + (float)intval(values[j]) / (float)intval(C("PERCENT_BASE"))) + 1;

                        goodsInfo[field] = (JsonData)Mathf.FloorToInt(oldval);
                        j++;
                    }

                    string randpro = goodsInfo["randpro"].ToString();
                    string newvalue = string.Empty;
                    // Random stats are rescaled only when the item has any and the rule row lists
                    // both random names and random values.
                    if (!empty(randpro) && strengthVo.rand_properties.Count > 0 && strengthVo.rand_values.Count > 0)
                    {
                        JsonData randProperties = new JsonData();
                        // randpro is a comma list of "name|value" pairs, each with a "|". An item
                        // without random stats has an empty randpro and skips this block.
                        string[] randvalues = explode(",", randpro);
                        foreach (string randvalue in randvalues)
                        {
                            string[] randata = explode("|", randvalue);
                            JsonData randp = new JsonData();
                            randp["fieldname"] = (JsonData)randata[0];
                            randp["fieldvalue"] = (JsonData)randata[1];
                            randProperties.Add(randp);
                        }
                        for (int i = 0; i < randProperties.Count; i++)
                        {
                            JsonData prop = randProperties[i];
                            string proname = prop["fieldname"].ToString();
                            int provalue = intval(prop["fieldvalue"]);

                            // The stat's position in rand_properties selects its bonus from the
                            // parallel rand_values list. The range check skips names whose bonus
                            // is missing.
                            int findindex = strengthVo.rand_properties.FindIndex(
                                delegate(string s)
                                {
                                    return (s == proname);
                                });
                            if (findindex >= 0 && findindex < strengthVo.rand_values.Count)
                            {
                                // The bonus is counted in ten-thousandths here, not in
                                // PERCENT_BASE, and the result is rounded up. For a value of 50
                                // and a bonus of 1500: 50 * 1.15 = 57.5, which becomes 58.
                                provalue = Mathf.CeilToInt((provalue * (1 + strengthVo.rand_values[findindex] / 10000f)));

                                // The GOODS_ATT_DROP attribute row for this item and stat gets the
                                // same new value, so the stored attribute and the randpro text
                                // stay equal.
                                JsonData condition1 = new JsonData();
                                condition1["type"] = (JsonData)C("GOODS_ATT_DROP");
                                condition1["gid"] = (JsonData)gid;
                                condition1["fieldname"] = (JsonData)proname;

                                JsonData attribute = M("goods_attribute").where(condition1).find();
                                if (attribute != null)
                                {
                                    attribute["fieldvalue"] = (JsonData)provalue;
                                }
                                newvalue = newvalue + proname + "|" + provalue + ",";
                            }
                            else
                            {
                                // A stat that has no bonus is written back unchanged, so the
                                // rebuilt list keeps every pair in its first order.
                                newvalue = newvalue + proname + "|" + provalue + ",";
                            }
                        }
                        if (!empty(newvalue))
                        {
                            // This drops the trailing comma left by the loop.
                            randpro = newvalue.Substring(0, newvalue.Length - 1);
                        }
                    }
                    
                    // level is set to the new stren_num. This is the value that the player-level
                    // check above compares on the next upgrade.
                    goodsInfo["stren_num"] = (JsonData)(intval(goodsInfo["stren_num"]) + 1);
                    goodsInfo["level"] = goodsInfo["stren_num"];
                    goodsInfo["randpro"] = (JsonData)randpro;
                    M("goods").save();
                    M("goods_attribute").save();
                    // Only items that are worn or fitted into a weapon as a part change the
                    // player's totals, so only those cause a recompute.
                    if (intval(goodsInfo["location"]) == intval(C("ON_EQUIP")))
                    {
                        CalculatePlayer();
                    }
                    else if (intval(goodsInfo["location"]) == intval(C("PART_ON_EQUIP")))
                    {
                        CalculatePlayer();
                    }
                    RETURN_DATA["result"] = (JsonData)"1";
                    // For type 2, subtype 3 and new level 5 the task key reads
                    // "qianghuadengji|2|3|5".
                    string temptask = goodsInfo["type"] + "|" + goodsInfo["subtype"] + "|" + goodsInfo["level"];
                    string[] tasks = { "qianghua", "qianghuadengji|" + temptask };
                    RETURN_DATA["task"] = CheckTask(tasks);
                    // After a success, every row whose goods_id is among the spent materials is
                    // added to the reply, so the client sees the reduced stacks.
                    if (goodsList.Count > 0)
                    {
                        JsonData costGoodsList = M("goods");

                        for (int i = 0; i < costGoodsList.Count; i++)
                        {
                            JsonData goods = costGoodsList[i];
                            int goodsId = intval(goods["goods_id"]);
                            if (goodsList.Contains(goodsId))
                            {
                                array_push<int>(strenGoodList, intval(goods["id"]));
                            }
                        }
                    }
                    // The strengthened item is always the last id in the reply list.
                    array_push<int>(strenGoodList, gid);
                    RETURN_DATA["goods"] = getPlayerGoodsList(strenGoodList);
                    CheckNewStep(C("NEWSTEP_TUJIAN"));
                    // The goods table was saved earlier; the player row is saved here, after the
                    // gold or cash cost and the task and step checks.
                    M("player").save();
                    SendPlayerInfo();
                }
            }
            else
            {
                RETURN_DATA["error"] = (JsonData)L("GOODS_STREN_ERROR1");
            }
        }

        /// <summary>
        /// 精炼装备
        /// </summary>
        /// <param name="data"></param>
        public void PolishGoods(CCMD15130 data)
        {
            int gid = data.gid;
            int type = data.type;
            JsonData goodsInfo = getPlayerGoodsInfo(gid);
            if (goodsInfo != null)
            {
                List<int> polishGoodList = new List<int>();
                // The item's own id leads the reply list in every branch.
                array_push<int>(polishGoodList, gid);

                if (type == 1 || type == 2)
                {
                    // A quality below 1 is treated as 1 for the table lookups, and that value is
                    // what gets stored back at the end.
                    int quality = intval(goodsInfo["quality"]);
                    if (quality < 1)
                    {
                        quality = 1;
                    }
                    // The star row is keyed by type and star, and the polish row by type and
                    // quality; both feed the cost and the stat roll.
                    EquipPolishStarVO starVO = EquipManager.Instance.GetEquipPolishStar(goodsInfo["type"] + "_" + goodsInfo["star"]);

                    EquipPolishVO polishVO = EquipManager.Instance.GetEquipPolish(goodsInfo["type"] + "_" + quality);

                    int polishCount = polishVO.polishCount;
                    int polishnum = intval(goodsInfo["polish_num"]) + 1;
                    // When the polish count for the current quality is used up, quality goes up
                    // and the count restarts at 0. This happens only if quality is below
                    // MAX_QUALITY and the item's level reaches the row's equiplevel; otherwise the
                    // count stays where it is. For example, with MAX_QUALITY 5, quality 3,
                    // polishCount 10 and polish_num 10, the new values are quality 4 and polishnum
                    // 0.
                    if (polishCount <= intval(goodsInfo["polish_num"]))
                    {
                        if (quality > intval(C("MAX_QUALITY")) - 1)
                        {
                            quality = intval(C("MAX_QUALITY"));
                            polishnum = intval(goodsInfo["polish_num"]);
                        }
                        else if (polishVO.equiplevel > intval(goodsInfo["level"]))
                        {
                            polishnum = intval(goodsInfo["polish_num"]);
                        }
                        else
                        {
                            quality++;
                            polishnum = 0;
                        }
                        // The polish row is read again so that the cost and the stat pool use the
                        // quality that will be stored.
                        polishVO = EquipManager.Instance.GetEquipPolish(goodsInfo["type"] + "_" + quality);
                    }

                    if (type == 1)
                    {
                        // The cost multiplies the star factor by the quality's base amount and
                        // then truncates. A factor of 1.5 on 4 pieces needs 6.
                        int matnum = intval(starVO.material_num * polishVO.material_num);
                        int goodsId = CheckMaterial(polishVO.material, matnum);
                        if (goodsId == 0)
                        {
                            RETURN_DATA["error"] = (JsonData)L("POLISH_GOODS_ERROR2");
                            return;
                        }
                        array_push<int>(polishGoodList, goodsId);
                        CostPlayerMaterial(polishVO.material, matnum);
                    }
                    else
                    {
                        int polishCash = intval(starVO.cash * polishVO.cash);
                        if (!CheckPlayerCash(polishCash))
                        {
                            RETURN_DATA["error"] = (JsonData)L("CASH_NOT_ENOUGH");
                            return;
                        }
                        else
                        {
                            CostPlayerCash(polishCash);
                            // The cash path saves the player row at once; the material path relies
                            // on the goods save further down.
                            M("player").save();
                        }
                    }

                    // propety_num stat draws are made. Stats named in the star row's property list
                    // get their values multiplied by provalue.
                    int propertyNum = starVO.propety_num;
                    float exPro = starVO.provalue;
                    string[] exProperty = explode(",", starVO.property);
                    List<string> exProList = new List<string>();
                    foreach (string pro in exProperty)
                    {
                        exProList.Add(pro);
                    }

                    string[] randProperty = explode(",", polishVO.propeties);
                    string[] randProPro = explode(",", polishVO.propeties_pro);

                    List<string> newPro = new List<string>();
                    for (int i = 0; i < propertyNum; i++)
                    {
                        // get_rand picks an index from the weight list, which runs parallel to the
                        // property names. The chosen weight is then blanked before the next draw,
                        // and an empty name adds nothing.
                        int index = intval(get_rand(randProPro));
                        randProPro[index] = string.Empty;
                        if (!empty(randProperty[index]))
                        {
                            array_push<string>(newPro, randProperty[index]);
                        }
                    }

                    List<string> newValue = new List<string>();
                    foreach (string proName in newPro)
                    {
                        // The value table is keyed by type, the stored quality field and the stat
                        // name, for example "2_3_attack".
                        EquipPolishPropertiesVO curProVO = EquipManager.Instance.GetEquipPolishPropertiesVO(goodsInfo["type"] + "_" + goodsInfo["quality"] + "_" + proName);
                        string[] newVla = explode(",", curProVO.propeties_value);
                        string[] newVlaPro = explode(",", curProVO.propeties_value_pro);

                        int rand = get_rand(newVlaPro);
                        if (exProList.Contains(proName))
                        {
                            // Favoured stats are scaled and rounded up: a drawn 45 with provalue
                            // 1.5 gives 67.5, which becomes 68.
                            array_push<string>(newValue, Mathf.Ceil(intval(newVla[rand]) * exPro).ToString());
                        }
                        else
                        {
                            array_push<string>(newValue, newVla[rand]);
                        }
                    }
                    // The old pending roll is cleared first, so a draw that yields no stats leaves
                    // it empty.
                    goodsInfo["new_polish_pro"] = (JsonData)string.Empty;
                    string polishPro = string.Empty;
                    // newPro and newValue grew in step, one value per drawn name, so index i pairs
                    // a name with its value.
                    for (int i = 0; i < newPro.Count; i++)
                    {
                        if (!empty(newPro[i]))
                        {
                            polishPro = polishPro + newPro[i] + "|" + newValue[i] + ",";
                        }
                    }
                    // This cuts the trailing comma; a roll that drew no stat stays empty. The roll
                    // is stored as new_polish_pro and is applied only when a type 3 request comes
                    // in.
                    if (!empty(polishPro))
                    {
                        goodsInfo["new_polish_pro"] = (JsonData)polishPro.Substring(0, polishPro.Length - 1);
                    }
                    // The polish count and quality are stored only after a cost has been paid; an
                    // error return earlier leaves both as they were.
                    goodsInfo["polish_num"] = (JsonData)polishnum;
                    goodsInfo["quality"] = (JsonData)quality;
                    M("goods").save();
                    RETURN_DATA["goods"] = getPlayerGoodsList(polishGoodList);
                    // The task key carries the quality after any raise, for example
                    // "damopinzhi|4".
                    string[] task = { "damo", "damopinzhi|" + quality };
                    RETURN_DATA["task"] = CheckTask(task);
                }
                else if (type == 3)
                {
                    // The item's earlier polish rows go, and each "name|value" pair becomes a
                    // GOODS_ATT_POLISH attribute row. The pending roll then becomes the item's
                    // polish_pro and is cleared.
                    string[] newPolishPro = explode(",", goodsInfo["new_polish_pro"]);
                    JsonData condition = new JsonData();
                    condition["gid"] = (JsonData)gid;
                    condition["type"] = (JsonData)intval(C("GOODS_ATT_POLISH"));
                    // Every existing polish attribute row of this item is removed before the new
                    // ones are added, so polish bonuses do not stack across rolls.
                    foreach (JsonData oldAttribute in M("goods_attribute").where(condition).select())
                    {
                        ((IList)M("goods_attribute")).Remove(oldAttribute);
                    }
                    foreach (string pro in newPolishPro)
                    {
                        string[] proarr = explode("|", pro);
                        JsonData arrtibute = new JsonData();
                        // Each new attribute row belongs to the current player and item and is
                        // typed as a polish attribute, so the next type 3 request finds and
                        // removes it.
                        arrtibute["player_id"] = (JsonData)PLAYER_ID;
                        arrtibute["gid"] = (JsonData)gid;
                        arrtibute["type"] = (JsonData)C("GOODS_ATT_POLISH");
                        arrtibute["fieldname"] = (JsonData)proarr[0];
                        arrtibute["fieldvalue"] = (JsonData)proarr[1];

                        M("goods_attribute").add(arrtibute);
                    }
                    goodsInfo["polish_pro"] = goodsInfo["new_polish_pro"];
                    goodsInfo["new_polish_pro"] = (JsonData)string.Empty;
                    M("goods").save();
                    M("goods_attribute").save();
                    // Here only a worn item causes a recompute.
                    if (intval(goodsInfo["location"]) == intval(C("ON_EQUIP")))
                    {
                        CalculatePlayer();
                    }
                    RETURN_DATA["goods"] = getPlayerGoodsList(polishGoodList);
                }
                SendPlayerInfo();
            }
            else
            {
                // An unknown item gives an empty goods list and no SendPlayerInfo.
                RETURN_DATA["goods"] = new JsonData();
            }
        }

        /// <summary>
        /// 武器装配
        /// </summary>
        /// <param name="data"></param>
        public void OnPartWeapon(CCMD15301 data)
        {
            // gid is the weapon row, pid is the part row, and hole_num is a zero-based index into
            // the weapon's "|"-separated hole list.
            int gid = data.gid;
            int pid = data.pid;
            int holeNum = data.hole_num;
            JsonData newWeapon = getPlayerGoodsInfo(gid);
            JsonData part = getPlayerGoodsInfo(pid); 
            JsonData condition = new JsonData();
            JsonData goodsList = new JsonData();

            // Both rows must exist and have an id; otherwise nothing changes and RETURN_DATA gets
            // no goods.
            if (!empty(newWeapon["id"]) && !empty(part["id"]))
            {
                JsonData newGoods = newWeapon;

                // The hole rule is looked up by its number counted from 1, and its hole_num must
                // not exceed the weapon's level. So hole index 0 uses row 1.
                EquipHoleVO curHoleVO = EquipManager.Instance.GetEquipHoleVO(holeNum + 1);
                if (curHoleVO.hole_num > intval(newWeapon["level"]))
                {
                    RETURN_DATA["error"] = (JsonData)L("WEAPON_PART_LEVEL_LOW");
                    return;
                }



                if (empty(newWeapon["holes"]))
                {
                    // A weapon with no holes yet starts with four empty holes, where 0 means
                    // empty.
                    newWeapon["holes"] = "0|0|0|0";
                }
                string partsStr = newWeapon["parts"].ToString();
                // Each hole holds the row id of the part in it. For holes "7|0|0|0", hole_num 1
                // and pid 9, the rebuilt list is "7|9|0|0".
                string[] holeList = explode("|", newWeapon["holes"]);
                int i = 0;
                string newHoleList = string.Empty;
                foreach (string hole in holeList)
                {
                    if (i == holeNum)
                    {
                        //判断是不是配装过，配装过卸下来原来的
                        if (intval(hole) != 0)
                        {
                            // The part already in the hole is found by its row id, passed to
                            // delete_goods, and added to the reply before the new part takes the
                            // hole.
                            condition.Clear();
                            condition["id"] = (JsonData)hole;
                            JsonData oldPart = M("goods").where(condition).find();
                            delete_goods(intval(hole));
                            oldPart["location"] = (JsonData)C("PART_ON_EQUIP");
                            goodsList.Add(oldPart);
                            // One entry of the old part's goods_id goes from the "|"-separated list.
                            List<string> partsList = new List<string>(explode("|", partsStr));
                            partsList.Remove(oldPart["goods_id"].ToString());
                            partsStr = string.Join("|", partsList.ToArray());
                        }
                        newHoleList += pid + "|";
                    }
                    else
                    {
                        newHoleList += hole + "|";
                    }
                    i++;
                }
                // parts lists goods_ids, not row ids. Removing 101 from "101|102" leaves "102",
                // and fitting 205 then gives "102|205". Replace collapses the "||" a removal can
                // leave.
                if (!empty(partsStr))
                {
                    partsStr = partsStr + "|" + part["goods_id"].ToString();
                    partsStr = partsStr.Replace("||", "|");
                }
                else
                {
                    partsStr = part["goods_id"].ToString();
                }
                newGoods["parts"] = partsStr;
                // This drops the trailing "|" added after the last hole.
                newGoods["holes"] = newHoleList.Substring(0, newHoleList.Length - 1);
                part["location"] = (JsonData)C("PART_ON_EQUIP");
                goodsList.Add(part);
                goodsList.Add(newWeapon);
                // Stats and skills are refreshed only when the weapon is being worn, because only
                // then do its parts count.
                if (intval(newWeapon["location"]) == intval(C("ON_EQUIP")))
                {
                    CalculatePlayer();
                    SkillModel skillModel = new SkillModel();
                    RETURN_DATA["skills"] = skillModel.GetPlayerAllSkill();
                }

                CheckNewStep(C("NEW_STEP_SECOND_FUBEN"));
                M("goods").save();
                RETURN_DATA["goods"] = goodsList;
                SendPlayerInfo();
            }
        }

        public void OnUnloadWeaponPart(CCMD15301 data)
        {
            int gid = data.gid;
            int pid = data.pid;
            int holeNum = data.hole_num;

            JsonData newWeapon = getPlayerGoodsInfo(gid);
            JsonData condition = new JsonData();
            // The part is read straight from the goods table by id instead of through
            // getPlayerGoodsInfo.
            condition["id"] = (JsonData)pid;
            JsonData part = M("goods").where(condition).find();
            JsonData goodsList = new JsonData();

            if (!empty(newWeapon["id"]) && !empty(part["id"]))
            {

                // The removal cost depends on the part's star level.
                int needGold = EquipManager.Instance.GetWeaponUnloadCost(intval(part["star"]));
                // The gold check and the payment both come before any hole is touched, so a
                // shortage leaves the weapon unchanged.
                if (!CheckPlayerGold(needGold))
                {
                    RETURN_DATA["error"] = (JsonData)L("GOLD_NOT_ENOUGH");
                    return;
                }
                else
                {
                    CostPlayerGold(needGold);
                }

                JsonData newGoods = newWeapon;
                string partsStr = newWeapon["parts"].ToString();
                string[] holeList = explode("|", newWeapon["holes"]);
                int i = 0;
                string newHoleList = string.Empty;
                foreach (string hole in holeList)
                {
                    // A hole that is already empty stays as it is in the rebuilt string.
                    if (i == holeNum)
                    {
                        //判断是不是配装过 ，配装过卸下来原来的
                        if (intval(hole) != 0)
                        {
                            // The part row goes back to the backpack. The row named by the hole id
                            // supplies the goods_id that is taken out of parts, and the hole is
                            // set to 0. For holes "7|9|0|0" and hole_num 1 the result is
                            // "7|0|0|0".
                            part["location"] = (JsonData)intval(C("IN_BACKPACK"));
                            JsonData oldPart = getPlayerGoodsInfo(intval(hole));
                            List<string> partsList = new List<string>(explode("|", partsStr));
                            partsList.Remove(oldPart["goods_id"].ToString());
                            partsStr = string.Join("|", partsList.ToArray());
                            newHoleList += "0|";
                        }
                        else
                        {
                            newHoleList += hole + "|";
                        }
                    }
                    else
                    {
                        newHoleList += hole + "|";
                    }
                    i++;
                }
                // Removing a goods_id can leave "||", which is collapsed before the parts string
                // is stored.
                partsStr = partsStr.Replace("||", "|");
                newGoods["parts"] = partsStr;
                newGoods["holes"] = newHoleList.Substring(0, newHoleList.Length - 1);
                // Both rows are read again so the reply shows their edited state.
                newWeapon = getPlayerGoodsInfo(gid);
                part = getPlayerGoodsInfo(pid);
                goodsList.Add(part);
                goodsList.Add(newWeapon);
                M("goods").save();
                if (newWeapon["location"].ToString() == C("ON_EQUIP"))
                {
                    CalculatePlayer();
                    SkillModel skillModel = new SkillModel();
                    RETURN_DATA["skills"] = skillModel.GetPlayerAllSkill();

                }
                SendPlayerInfo();
            }
            // When either row lacks an id this sends an empty goods list, and no gold is taken.
            RETURN_DATA["goods"] = goodsList;
        }

        /// <summary>
        /// 出售道具
        /// </summary>
        /// <param name="data"></param>
        public void OnSaleGoods(CCMD15306 data)
        {
            List<int> goodsList = new List<int>();
            int totalPrice = 0;
            // Requests are processed one by one; an id with no row is skipped and not listed in
            // the reply.
            for (int i = 0; i < data.goodsIdList.Count; i++)
            {
                JsonData goodsInfo = getPlayerGoodsInfo(data.goodsIdList[i]);
                if (!empty(goodsInfo))
                {
                    // A stack never goes below zero, and sell_price is paid for each piece sold.
                    // goodsNumList is read by the same index as goodsIdList.
                    int num = intval(goodsInfo["num"]) - intval(data.goodsNumList[i]);
                    if (num < 0)
                    {
                        num = 0;
                    }
                    // Only the pieces actually removed are paid for. A stack of 5 with a request
                    // of 8 at price 3 drops to 0 and pays 15.
                    totalPrice += intval(goodsInfo["sell_price"]) * (intval(goodsInfo["num"]) - num);
                    goodsInfo["num"] = (JsonData)num;
                    array_push<int>(goodsList, data.goodsIdList[i]);
                }
            }

            // Gold is added once, after the loop, and the sold rows stay in the table even at 0.
            PLAYER_INFO["gold"] = (JsonData)(totalPrice + intval(PLAYER_INFO["gold"]));

            M("player").save();
            M("goods").save();
            RETURN_DATA["info"] = (JsonData)L("SALE_GOODS_SUCCESS");
            RETURN_DATA["goods"] = getPlayerGoodsList(goodsList);
            SendPlayerInfo();

        }


        /// <summary>
        /// 分解
        /// </summary>
        /// <param name="data"></param>
        public void OnDecomGoods(CCMD15306 data)
        {
            // goodsList collects row ids for the reply, materialList collects what was gained, and
            // deleteList holds rows to remove after the loop.
            List<int> goodsList = new List<int>();
            MData materialList = new MData();
            List<JsonData> deleteList = new List<JsonData>();
            for (int i = 0; i < data.goodsIdList.Count; i++)
            {
                JsonData goodsInfo = getPlayerGoodsInfo(data.goodsIdList[i]);
                if (goodsInfo != null && goodsInfo.Count > 0)
                {
                    int star = intval(goodsInfo["star"]);
                    if (star < 1)
                    {
                        star = 1;
                    }
                    // Decomposition rules are keyed by type, subtype and the stored star field.
                    DeComposeEquipVO decompVO = EquipManager.Instance.GetDeComposeEquipVO(goodsInfo["type"] + "_" + goodsInfo["subtype"] + "_" + goodsInfo["star"]);

                    if (!empty(decompVO))
                    {
                        string[] materials = explode(",", decompVO.pro);
                        // get_rand picks an index from the weights in pro. That index then selects
                        // the matching "id|num" entry in the parallel goods_id list.
                        int key = get_rand(materials);
                        int doubleNum = 1;

                        // A roll at or below duoble_pro doubles the yield. Entries "301|2,302|1"
                        // with index 1 give 1 of 302, or 2 of 302 when doubled.
                        if (Random.Range(0, intval(C("PERCENT_BASE"))) <= intval(decompVO.duoble_pro))
                        {
                            doubleNum = 2;
                        }

                        materials = explode(",", decompVO.goods_id);
                        string[] materialInfo = explode("|", materials[key]);
                        int matId = intval(materialInfo[0]);
                        int matNum = intval(materialInfo[1]) * doubleNum;

                        // Each listed id consumes one piece. A stack that reaches 0 is queued for
                        // removal instead of being removed while the loop still runs.
                        int num = intval(goodsInfo["num"]) - 1;
                        if (num < 1)
                        {
                            num = 0;
                            deleteList.Add(goodsInfo);
                        }

                        goodsInfo["num"] = (JsonData)num;

                        array_push<int>(goodsList, data.goodsIdList[i]);

                        // give_goods returns the row id that now holds the material, and that id
                        // is added to the reply.
                        int give = give_goods(matId.ToString(), C("IN_BACKPACK"), matNum, 0);
                        JsonData condition = new JsonData();
                        // The reply's material entry stores the catalogue id and amount, not a row
                        // id.
                        condition["id"] = (JsonData)matId;
                        condition["num"] = (JsonData)matNum;
                        materialList.Add(condition);
                        array_push<int>(goodsList, give);

                        CheckNewStep(C("NEWSTEP_STREN_EQUIP"));
                    }
                    else
                    {
                        // A missing rule sets an error, but the loop keeps decomposing the
                        // remaining items.
                        RETURN_DATA["error"] = (JsonData)L("DECOMP_MATERIAL_ERROR0");
                    }
                }
            }
            if (goodsList.Count > 0)
            {
                RETURN_DATA["info"] = (JsonData)L("DECOM_GOODS_SUCCESS");
                RETURN_DATA["material"] = materialList;
                // The reply is built before the emptied rows are removed, so it still shows them
                // with num 0.
                RETURN_DATA["goods"] = getPlayerGoodsList(goodsList);
                MData goodsDB = M("goods");
                foreach (JsonData goodsInfo in deleteList)
                {
                    ((IList)goodsDB).Remove(goodsInfo);
                }
                M("goods").save();

            }
            // Task keys are checked even when nothing was decomposed.
            string[] tasks = { "goods", "zhuangbeifenjie" };
            RETURN_DATA["task"] = CheckTask(tasks);
        }

        /// <summary>
        /// 合成
        /// </summary>
        /// <param name="data"></param>
        public void OnComposeGoods(CCMD15307 data)
        {
            int id = data.id;
            int num = data.num;
            JsonData goodsInfo = getPlayerGoodsInfo(id);
            // The recipe is keyed by the material's catalogue goods_id; num is the number of
            // products wanted.
            MaterialComposeVO materialComposeVO = EquipManager.Instance.GetMaterialComposeVO(intval(goodsInfo["goods_id"]));
            List<int> goodsList = new List<int>();

            if (!empty(materialComposeVO))
            {
                array_push<int>(goodsList, id);
                // Each product needs the recipe's count of the material. A recipe of 3 with num 4
                // needs 12, so a stack of 10 fails and a stack of 15 is left with 3.
                if (materialComposeVO.num * num > intval(goodsInfo["num"]))
                {
                    RETURN_DATA["error"] = (JsonData)L("MATERIAL_NOT_ENOUGH");
                    return;
                }
                // Gold scales with num as well, and both checks come before anything is spent.
                int needGold = materialComposeVO.gold * num;
                if (!CheckPlayerGold(needGold))
                {
                    RETURN_DATA["error"] = (JsonData)L("GOLD_NOT_ENOUGH");
                    return;
                }


                CostPlayerGold(needGold);

                int newNum = intval(goodsInfo["num"]) - intval(materialComposeVO.num * num);
                if (newNum < 0)
                {
                    newNum = 0;
                }
                goodsInfo["num"] = (JsonData)newNum;
                // num products go into the backpack, and the returned row id is added to the
                // reply.
                int give = give_goods(materialComposeVO.compose_goods.ToString(), C("IN_BACKPACK"), num, 0);
                string[] tasks = { "goods" };
                RETURN_DATA["task"] = CheckTask(tasks);
                array_push<int>(goodsList, give);

            }
            // When no recipe exists, these lines still run with an empty id list.
            RETURN_DATA["info"] = (JsonData)L("COMPOSE_GOODS_SUCCESS");
            RETURN_DATA["goods"] = getPlayerGoodsList(goodsList);
            string[] task = { "hecheng" };
            RETURN_DATA["task"] = CheckTask(task);
            M("goods").save();
            M("player").save();
            SendPlayerInfo();
        }

        #region
        /// <summary>
        /// 装备的升星
        /// </summary>
        /// <param name="gid"></param>
        public void OnUpEquipStar(int gid)
        {
            JsonData goodInfo = getPlayerGoodsInfo(gid);
            if (!empty(goodInfo))
            {
                if (intval(goodInfo["star"]) > 4)
                {
                    RETURN_DATA["error"] = (JsonData)L("IS_TOP_STAR");
                    return;
                }
                int curStar = intval(goodInfo["star"]) + 1;
                // The star row is keyed by catalogue goods_id and the current star, not the star
                // being reached.
                EquiStarVO starVO = EquipManager.Instance.GetEquiStarVO(goodInfo["goods_id"] + "_" + goodInfo["star"]);

                if (!empty(starVO))
                {
                    List<int> resultList = new List<int>();
                    int goodsId = starVO.material;
                    int goodsNum = starVO.material_num;
                    // The material is checked before it is spent; updateid is the row that is
                    // reduced, and it goes into the reply.
                    int updateid = CheckMaterial(goodsId,goodsNum);
                    if (updateid == 0)
                    {
                        RETURN_DATA["error"] = (JsonData)L("GOODS_UPSTAR_NOT_ENOUGH");
                        return;
                    }
                    CostPlayerMaterial(goodsId, goodsNum);
                    array_push<int>(resultList, updateid);

                    goodInfo["star"] = (JsonData)curStar;
                    // Each stat is multiplied and rounded up: attack 120 times 1.25 gives 150, and
                    // hit 33 times 1.1 gives 36.3, which becomes 37.
                    goodInfo["attack"] = (JsonData)(double)Mathf.Ceil(intval(goodInfo["attack"]) * starVO.attack);
                    goodInfo["hit"] = (JsonData)(double)Mathf.Ceil(intval(goodInfo["hit"]) * starVO.hit);
                    goodInfo["crit"] = (JsonData)(double)Mathf.Ceil(intval(goodInfo["crit"]) * starVO.crit);
                    // isUpStar marks the item as having gone through a star raise.
                    goodInfo["isUpStar"] = (JsonData)1;
                    M("goods").save();

                    array_push<int>(resultList, gid);

                    RETURN_DATA["info"] = (JsonData)L("GOODS_UPSTAR_SUCCESS");
                    RETURN_DATA["goods"] = getPlayerGoodsList(resultList);
                }
            }
        }
        #endregion
    }
}
