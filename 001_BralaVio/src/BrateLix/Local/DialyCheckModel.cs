/*
 * Builds the monthly sign-in calendar and handles command 61000, which claims one entry.
 * GetDialyCheckInfo lists the DialyCheckManager entries for the current year and month and marks
 * each as done, claimable or locked from the player_dialycheck rows. DoCheckIn also calls it, so
 * its reply carries the refreshed calendar. DoCheckIn finds the entry whose yyyymmdd id matches
 * the request and refuses if a row already records today. Otherwise it grants the reward by its
 * goods code and stores a row with the entry's date and today's day as check_time.
 */
using System;
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Local.DB;
using BralaVio.FightCorpse.VO.DialyCheck;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Local
{
    public class DialyCheckModel : BaseModle
    {
        public DialyCheckModel()
        {

        }

        /// <summary>
        /// Only command 61000 is dispatched; other commands return RETURN_DATA serialized
        /// unchanged.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 61000:
                    this.DoCheckIn((CCMD61000)data);
                    break;
            }
            return HashtableToString(RETURN_DATA);
        }

        public LitJson.JsonData GetDialyCheckInfo()
        {
            //获得当前时间
            int year = DateTime.Now.Year;
            // year and month pick the calendar entries and the stored rows, while day is matched
            // against check_time to detect a sign-in made today.
            int month = DateTime.Now.Month;
            int day = DateTime.Now.Day;

            //创建数据
            MData datas = new MData();
            foreach (BasicDialyCheckVO basicDialyCheckVO in BralaVio.FightCorpse.Common.DialyCheckManager.Instance.DialyCheckDic.Values)
            {
                if (basicDialyCheckVO.year == year && basicDialyCheckVO.month == month)
                {
                    LitJson.JsonData obj = new LitJson.JsonData();
                    obj["year"] = year;
                    obj["month"] = month;
                    obj["day"] = basicDialyCheckVO.day;
                    // goods holds "code|count": the first part becomes goods and the second num,
                    // which is how DoCheckIn reads them too.
                    string[] rewards = explode("|", basicDialyCheckVO.goods);
                    obj["goods"] = rewards[0];
                    obj["num"] = rewards[1];
                    // The id is year, month and day as yyyymmdd, so it has to match the id DoCheckIn
                    // builds the same way.
                    obj["id"] = string.Empty + (year * 10000 + month * 100 + basicDialyCheckVO.day);
                    datas.Add(obj);
                }
            }

            //获取签到信息
            LitJson.JsonData tJD = new LitJson.JsonData();
            tJD["year"] = year;
            tJD["month"] = month;
            // Only rows for this year and month are selected, so totalday is the number of
            // sign-ins counted for this month.
            MData checks = M("player_dialycheck").where(tJD)
                .select();
            List<string> doneIDS = new List<string>();
            int totalday=checks.Count;
            //生存一个签到列表
            bool today = false;
            for (int i = 0; i < checks.Count;i++ )
            {
                LitJson.JsonData check = checks[i];

                // Keys are year, month and day joined as text without padding, so month 3 and day
                // 5 add "35" after the year. The calendar loop below builds its keys the same way,
                // so the two compare.
                array_push(doneIDS, string.Empty + check["year"] + check["month"] + check["day"]);
                // check_time holds the day of the month on which the row was written, not the
                // entry's day, so this flags a sign-in made today whichever entry it claimed.
                if (intval(check["check_time"])==day)
                {
                    today = true;
                }
            }
            //开始处理data
            int i2 = 0;
            for (int i = 0; i < datas.Count;i++ )
            {
                LitJson.JsonData data = datas[i];
                string tDay = string.Empty + data["year"] + data["month"] + data["day"];
                // Claiming follows list order: the entry whose position equals the number of done
                // sign-ins is claimable if none was made today. With 3 sign-ins this month and
                // none today, the fourth listed entry (index 3) gets status 1, and other undone
                // entries get 0.
                if (doneIDS.Contains(tDay))
                {
                    data["status"] = 2; //已签到
                }
                else if (!today && i2 == totalday)
                {
                    data["status"] = 1;//可签到
                }
                else
                {
                    data["status"] = 0;//未签到
                }
                i2++;
            }

            //返回结果信息
            LitJson.JsonData return_data = new LitJson.JsonData();
            return_data["totalday"] = totalday;
            return_data["month"] = month;
            return_data["list"] = datas;
            return return_data;
        }

        public void DoCheckIn(CCMD61000 data)
        {
            // The requested id is compared as text with the yyyymmdd value built from each config
            // entry, the same form GetDialyCheckInfo sends; a later match replaces an earlier one.
            string id = data.id.ToString();
            LitJson.JsonData tarItem = null;
            //获取签到信息
            foreach (BasicDialyCheckVO basicDialyCheckVO in BralaVio.FightCorpse.Common.DialyCheckManager.Instance.DialyCheckDic.Values)
            {
                string temp_id = (basicDialyCheckVO.year * 10000 + basicDialyCheckVO.month * 100 + basicDialyCheckVO.day).ToString();

                if (temp_id == id)
                {
                    tarItem = new LitJson.JsonData();
                    tarItem["year"] = basicDialyCheckVO.year;
                    tarItem["month"] = basicDialyCheckVO.month;
                    tarItem["day"] = basicDialyCheckVO.day;

                    string[] rewards = explode("|", basicDialyCheckVO.goods);
                    tarItem["goods"] = rewards[0];
                    tarItem["num"] = rewards[1];
                    tarItem["id"] = temp_id;
                }
            }

            //获得当前时间
            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            int day = DateTime.Now.Day;

            //检查是否已经签到
            MData checks = M("player_dialycheck");
            // This loop reads every row of the player_dialycheck store without a filter. It
            // refuses if any row has this year, this month and today's day as check_time, so only
            // one sign-in per calendar day is accepted, whichever entry is asked for.
            for (int i = 0; i < checks.Count; i++)
            {
                LitJson.JsonData check = checks[i];

                if (intval(check["year"]) == year && intval(check["month"]) == month && intval(check["check_time"]) == day)
                {
                    RETURN_DATA["error"] = L("DIALY_CHECK_ERROR1");
                    return;
                }
            }
            //开始签到 发奖励
            int goods = intval(tarItem["goods"]);
            int num = intval(tarItem["num"]);

            List<int> materialsId = new List<int>();

            LitJson.JsonData gotGoods = new LitJson.JsonData();
            LitJson.JsonData tItems=null;
            // The goods code picks the reward: above 10 is an item id, 1 is gold, 2 cash, 3 energy
            // and 4 love. Codes 5 to 10 and codes below 1 grant nothing, but the sign-in is still
            // recorded.
            if (goods > 10)//物品
            {
                GoodsBasic basic = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(intval(goods));
                // The backpack is checked only for items that CheckIsMaterial rejects; num is both
                // the count asked of CheckPlayerBackPack and the count given by give_goods.
                if (!CheckIsMaterial(basic.type, basic.subtype)&&!CheckPlayerBackPack(num))
                {
                    RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                    return;
                }

                int goods_id = give_goods(goods.ToString(), C("IN_BACKPACK"), num);
                array_push(materialsId, goods_id);
                tItems=new LitJson.JsonData();
                tItems["goods_id"] = goods;
                tItems["num"] = num;
                gotGoods.Add(tItems);
            }
            else if (goods == 1)//金币
            {
                PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + num;
                tItems = new LitJson.JsonData();
                tItems["goods_id"] = C("GOODS_GOLD");
                tItems["num"] = num;
                gotGoods.Add(tItems);
            }
            else if (goods == 2)//元宝
            {
                PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + num;
                tItems = new LitJson.JsonData();
                tItems["goods_id"] = C("GOODS_CASH");
                tItems["num"] = num;
                gotGoods.Add(tItems);
            }
            else if (goods == 3)//体力
            {
                // Energy and love are added to the player but are not listed in gotGoods.
                PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) + num;
            }
            else if (goods == 4)//亲密度
            {
                PLAYER_INFO["love"] = intval(PLAYER_INFO["love"]) + num;
            }
            //记录玩家的
            LitJson.JsonData playerDialyCheck = new LitJson.JsonData();
            playerDialyCheck["player_id"] = PLAYER_ID;
            playerDialyCheck["year"] = tarItem["year"];
            playerDialyCheck["month"] = tarItem["month"];
            playerDialyCheck["day"] = tarItem["day"];
            // The row keeps the entry's date in year, month and day, and today's day in
            // check_time. GetDialyCheckInfo uses the first for the done status and the second for
            // the today flag.
            playerDialyCheck["check_time"] = day;
            M("player_dialycheck").add(playerDialyCheck);

            //录入数据
            M("player_dialycheck").save();
            RETURN_DATA["gotGoods"] = gotGoods;
            // Rebuilt after the new row is added, so the returned calendar already shows this
            // entry as done.
            RETURN_DATA["dialycheck"] = GetDialyCheckInfo();
            // Only item rewards fill goods and trigger the goods task check.
            if (materialsId.Count>0)
            {
                RETURN_DATA["goods"] = getPlayerGoodsList(materialsId);
                string[] task = new string[] { "goods" };
                RETURN_DATA["task"] = CheckTask(task);
            }
            // Currency changes were made directly on PLAYER_INFO, so they reach the client and
            // storage only through these last two calls.
            SendPlayerInfo();
            M("player").save();
            
        }
    }
}
