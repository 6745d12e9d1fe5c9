/*
 * Handles the draw command 15300. BetGoods picks prizes from the bet config of the requested type
 * and writes them into RETURN_DATA, which HandleCMD then turns into the reply string. A player
 * whose newstep is below the NEW_STEP_END setting gets fixed starter prizes for free. Anyone else
 * is checked for backpack room and funds, charged, and then given 1 or 10 random draws. After the
 * draws, skill and player records are saved, high-star results are announced through ChatManager,
 * and task progress is checked from the draw count.
 */
using System;
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Local.DB;
using BralaVio.FightCorpse.Configs;
using BrateLix.Scene.Chat;
using BralaVio.FightCorpse.HUD.Windows;

namespace BrateLix.Local
{
    public class BetModel: BaseModle
    {
        public BetModel()
        {
            
        }

        /// <summary>
        /// Only command 15300 is dispatched; any other cmd leaves RETURN_DATA as it is and still
        /// returns it serialized.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15300:
                    this.BetGoods((CCMD15300)data);
                    break;
            }
            return HashtableToString(RETURN_DATA);
        }

        /// <summary>
        /// 押注物品
        /// </summary>
        /// <param name="data"></param>
        public void BetGoods(CCMD15300 data)
        {
            int num = 0;
            int type=data.type;
            int t_num=data.num;
            int costtype=data.costtype;
            // Any t_num other than 1, including 0 or a negative value, is treated as a ten-draw,
            // so num is always 1 or 10. num sets the backpack slots required, the material units
            // checked and taken, and the loop count.
            if (t_num == 1)
            {
                num = 1;
            }
            else
            {
                num = 10;
            }
            BralaVio.FightCorpse.VO.BetGoodsConfigVo botGoodsVo = BralaVio.FightCorpse.Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(type);
            // A type with no config changes nothing, and this method writes nothing to
            // RETURN_DATA.
            if (botGoodsVo != null)
            {
                List<int> materialsId = new List<int>();
                List<int> skillsId = new List<int>();
                // Cleared first so that the empty check after validation reacts only to errors set
                // during this call.
                RETURN_DATA["error"] = string.Empty;
                //先新手引导，如果是新手就直接发奖品
                if (intval(PLAYER_INFO["newstep"]) < intval(C("NEW_STEP_END")))
                {
                    if (type == BetType.CASH)
                    {
                        string newstep_goods_str = C("NEW_STEP_GOODS1") + "|" + C("NEW_STEP_GOODS1_START");
                        int goods_id = give_goods(newstep_goods_str, C("IN_BACKPACK"), 1);
                        array_push(materialsId, goods_id);
                        AddNewStepLog(intval(C("NEW_STEP_GOLD_BET")), 0, goods_id.ToString());
                    }
                    else if (type ==BetType.GOLD)
                    {
                        int newstep_skill_id = intval(C("NEW_STEP_SKILL"));
                        // The skill id returned here is passed to give_goods so the starter item
                        // carries that skill; the skill is logged with flag 1 and the item with
                        // flag 0.
                        int id=addPlayerSkill(PLAYER_ID,newstep_skill_id,1,0);
                        array_push(skillsId,id);
                        string newstep_goods_str = C("NEW_STEP_GOODS2") + "|" + C("NEW_STEP_GOODS2_START");
                        int goods_id = give_goods(newstep_goods_str, C("IN_BACKPACK"), 1,id);
                        array_push(materialsId, goods_id);
                        AddNewStepLog(intval(C("NEW_STEP_GOLD_BET")), 1, id.ToString());
                        AddNewStepLog(intval(C("NEW_STEP_GOLD_BET")), 0, goods_id.ToString());
                        CheckNewStep(C("NEW_STEP_FIRST_EQUIP"));
                    }
                }
                else
                {
                    //验证
                    int num_cost = 0;
                    // cost1 is the single-draw price and cost2 the ten-draw price; num_cost is
                    // used only when costtype is 0.
                    if (t_num == 1) //单抽
                    {
                        num_cost = botGoodsVo.cost1;

                    }
                    else  //十连抽
                    {
                        num_cost = botGoodsVo.cost2;
                    }

                    // Every check finishes before anything is deducted, so a failure returns at
                    // the empty-error check with the player unchanged.
                    if (!CheckPlayerBackPack(num))  //背包不足
                    {
                        RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                    }
                    else
                    {
                        if (type == BetType.GOLD)  //金币
                        {
                            // costtype 0 pays in the type's own currency; any other value pays num
                            // units of material through CheckMaterial.
                            if (costtype == 0)
                            {
                                if (!CheckPlayerGold(num_cost))
                                {
                                    RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                                }
                            }
                            else
                            {
                                // Material mode takes one unit of the material a draw.
                                int size = CheckMaterial(intval(C("BET_MATERIAL1")), num);
                                if (size == 0)
                                {
                                    RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                                }
                                else
                                {
                                    // A nonzero CheckMaterial result goes into materialsId beside
                                    // the drawn item ids, so getPlayerGoodsList looks it up with
                                    // them for the reply.
                                    array_push(materialsId, size);
                                }
                            }

                        }
                        else if (type == BetType.CASH)  //元宝
                        {
                            if (costtype == 0)
                            {
                                if (!CheckPlayerCash(num_cost))
                                {
                                    RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                                }
                            }
                            else
                            {
                                int size = CheckMaterial(intval(C("BET_MATERIAL2")), num);
                                if (size == 0)
                                {
                                    RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                                }
                                else
                                {
                                    array_push(materialsId, size);
                                }
                            }
                        }
                        else if (type == BetType.LOVE)  //亲密值
                        {
                            if (costtype == 0)
                            {
                                if (!CheckPlayerLove(num_cost))
                                {
                                    RETURN_DATA["error"] = L("LOVE_NOT_ENOUGH");
                                }
                            }
                            else
                            {
                                // LOVE draws check and take the same BET_MATERIAL1 setting as GOLD
                                // draws, while CASH uses BET_MATERIAL2.
                                int size = CheckMaterial(intval(C("BET_MATERIAL1")), num);
                                if (size == 0)
                                {
                                    RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                                }
                                else
                                {
                                    array_push(materialsId, size);
                                }
                            }
                        }
                    }

                    if (!empty(RETURN_DATA["error"]))
                    {
                        return;
                    }

                    //获取星级的prob
                    string[] starArray = explode(',', botGoodsVo.star);
                    string[] starProb = explode(',', botGoodsVo.starpro);
                    
                    //扣除花费
                    if (type == BetType.GOLD)  //金币
                    {
                        if (costtype == 0)
                        {
                            CostPlayerGold(num_cost);
                        }
                        else
                        {
                            CostPlayerMaterial(intval(C("BET_MATERIAL1")), num);
                        }

                    }
                    else if (type == BetType.CASH)  //元宝
                    {
                        if (costtype == 0)
                        {
                            CostPlayerCash(num_cost);
                        }
                        else
                        {
                            CostPlayerMaterial(intval(C("BET_MATERIAL2")), num);
                        }
                    }
                    else if (type == BetType.LOVE)  //亲密值
                    {
                        if (costtype == 0)
                        {
                            CostPlayerLove(num_cost);
                        }
                        else
                        {
                            CostPlayerMaterial(intval(C("BET_MATERIAL1")), num);
                        }
                    }

                    Dictionary<int, BralaVio.FightCorpse.VO.BetGoodsVo> goodsList=botGoodsVo.goodsList;
                    //获取押取物品
                    List<int> goods = new List<int>();
                    List<int> goodsProb = new List<int>();
                    List<string> skill = new List<string>();
                    List<string> skillPro = new List<string>();
                    // The goodsList values are copied into four parallel lists in one pass, so one
                    // index taken from goodsProb addresses the matching goods id, skill string and
                    // skill probabilities.
                    foreach (BralaVio.FightCorpse.VO.BetGoodsVo goodsVo in goodsList.Values)
                    {
                        goods.Add(goodsVo.goods_id);
                        goodsProb.Add(intval(goodsVo.probability));
                        skill.Add(goodsVo.skill);
                        skillPro.Add(goodsVo.skillpro);
                    }

                    //抽取
                    for (int i = 0; i < num; i++)
                    {
                        int rand = get_rand(goodsProb);             //物品几率
                        int goodsId = goods[rand];

                        int goodsSkill = 0;

                        // A skill string of "0" means no skill, and goodsSkill stays 0. Otherwise
                        // skill and skillpro are parallel comma lists; one skill is drawn and
                        // added to the player before the item is made, so its id can be attached.
                        if (skill[rand] != "0")
                        {
                            string[] skillPro1 = explode(',', skillPro[rand]);
                            string[] skill1 = explode(',', skill[rand]);
                            int rand2 = get_rand(skillPro1);             //物品技能几率
                            int skillOne = intval(skill1[rand2]);                                                //技能
                            goodsSkill = addPlayerSkill(PLAYER_ID, skillOne, 1, 0);
                            array_push(skillsId, goodsSkill);
                        }

                        // The star is drawn separately for each item and joined to the goods id as
                        // "id|star" for give_goods.
                        rand = get_rand(starProb);                  //物品星级几率
                        string good_star = starArray[rand];

                        int gooods_id =give_goods(goodsId + "|" + good_star, C("IN_BACKPACK"), 1, goodsSkill);
                        array_push(materialsId, gooods_id);
                    }
                }
                // The skill store is saved only when a skill was added, in either the starter or
                // the random path.
                if (skillsId.Count>0)
                {
                    M("skill").save();
                }
                MData materials = getPlayerGoodsList(materialsId);

                for (int i=0;i<materials.Count;i++)
                {
                    LitJson.JsonData goodsItem = materials[i];
                    // Only stars strictly above NOTICE_MIN_STAR are announced, one notice per
                    // item. With a setting of 4, a 4-star item is silent and a 5-star item is
                    // sent.
                    if (intval(goodsItem["star"])>intval(C("NOTICE_MIN_STAR")))
                    {
                        // #1, #2 and #3 in the text are replaced with the nickname, star and goods
                        // name, and the item's JSON travels with the notice.
                        string NoticeStr=L("NOTICE_BET_GOODS");
                        NoticeStr=NoticeStr.Replace("#1",PLAYER_INFO["nickname"].ToString());
                        NoticeStr=NoticeStr.Replace("#2",goodsItem["star"].ToString());
                        NoticeStr=NoticeStr.Replace("#3",goodsItem["goods_name"].ToString());
                        string dataStr=goodsItem.ToJson();
                        ChatManager.Instance.SendBetNotice(NoticeStr,dataStr);
                    }
                }
                RETURN_DATA["goods"] = materials;
                RETURN_DATA["skills"]=getPlayerSkillList(skillsId);
                // A ten-draw adds the shilianchou tag; both cases pass chouka with the count, for
                // example "chouka|10".
                if (num == 10)
                {
                    string[] task = new string[] { "goods", "shilianchou", "chouka|"+num };

                    RETURN_DATA["task"] = CheckTask(task);
                }
                else
                {
                    string[] task = new string[] { "goods", "chouka|" + num };
                    RETURN_DATA["task"] = CheckTask(task);
                }
                // Player info is sent and the player record saved last, after every deduction and
                // grant in this call.
                SendPlayerInfo();
                M("player").save();
            }
        }
    }
}
