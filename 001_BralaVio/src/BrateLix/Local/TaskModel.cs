/*
 * Keeps a player's task list in the local "player_task" table and answers the task commands routed
 * through HandleCMD. InitTask seeds tasks that have no prerequisite. ResetTask replaces expired
 * daily tasks and unlocks follow-up tasks, and CheckTaskBefore marks open tasks finished by
 * checking the goods, skill and map tables. GetAllTaskInfo runs ResetTask before listing every
 * task not yet awarded, so listing also refreshes the table. GetTaskAward pays out a finished
 * task's award string, updates PLAYER_INFO and saves the player and task tables, while MakeNewTask
 * builds every row from a TaskVO's pipe-separated condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateLix.Net.Command;
using BrateLix.Scene.Task;
using BrateLix.Local.DB;
using LitJson;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
namespace BrateLix.Local
{
    public class TaskModel : BaseModle
    {
        private static Dictionary<string, int> db;
        private static Dictionary<string, int> dd;
        public TaskModel()
            : base()
        {
            ;
        }

        /// <summary>
        /// Dispatches on the command number: 15608 claims an award and 15609 marks tasks read,
        /// while 15607 and any other number change nothing. Each case's cast requires data to be
        /// the matching CCMD type, otherwise an InvalidCastException is thrown. Whatever
        /// RETURN_DATA holds afterwards is serialized as the reply.
        /// </summary>
        public override string HandleCMD(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            switch (cmd)
            {
                case 15607:
                    break;
                case 15608:
                    this.GetTaskAward((BrateLix.Net.Command.CCMD15608)data);
                    break;
                case 15609:
                    this.ReadTask((BrateLix.Net.Command.CCMD15609)data);
                    break;
            }
            return BaseModle.HashtableToString(this.RETURN_DATA);
        }

        /// <summary>
        /// Seeds the table with every task whose beforetask is 0, adding all rows before one save
        /// at the end; tasks that have a prerequisite are added later by ResetTask.
        /// </summary>
        public void InitTask()
        {
            Dictionary<int, TaskVO> taskDic = TaskManager.Instance.TaskDic;
            List<TaskVO> taskVos = new List<TaskVO>();
            foreach (TaskVO vo in taskDic.Values)
            {
                if (vo.beforetask == 0)
                    taskVos.Add(vo);
            }

            // Formats today's date with a fixed 00:00:01 time and parses it back, so any moment on
            // a given day yields that day's 00:00:01 as the daily end time.
            string time = string.Format("{0:yyyy-MM-dd 00:00:01}", DateTime.Now);
            IFormatProvider format = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            string[] formats = { "yyyy-MM-dd HH:mm:ss" };
            DateTime endTime = DateTime.ParseExact(time, formats,
                      format,
                      System.Globalization.DateTimeStyles.AllowTrailingWhite);
            long endLong = this.time(endTime);

            foreach (TaskVO vo in taskVos)
            {
                JsonData dd = this.MakeNewTask(vo);
                // Daily tasks carry that end_time so ResetTask can expire them on the next day;
                // other tasks keep the end_time 0 set by MakeNewTask and are never expired.
                if (vo.type == TaskType.DIALY)
                {
                    dd["end_time"] = endLong;
                    dd["state"] = this.intval(C("TASK_READ"));
                }
                else
                {
                    dd["state"] = C("TASK_NEW");
                }
                dd["num"] = 0;
                M("player_task").add(dd);
            }
            M("player_task").save();
        }
        public JsonData GetAllTaskInfo()
        {
            return GetAllTaskInfo(null);
        }

        /// <summary>
        /// Calls ResetTask first, so expired daily tasks are replaced and unlocked tasks are added
        /// before the list is built. A non-null taskInfo is placed first, then every row whose
        /// state is not TASK_AWARD; GetTaskAward relies on this to return the just-awarded row even
        /// though awarded rows are otherwise left out.
        /// </summary>
        public MData GetAllTaskInfo(JsonData taskInfo)
        {
            this.ResetTask();
            MData newTask = new MData();
            if (taskInfo != null)
                newTask.add(taskInfo);
            MData player_task = M("player_task");
            for (int i = 0; i < player_task.Count; i++)
            {
                JsonData dd = player_task[i];
                if (this.intval(dd["state"]) != this.intval(C("TASK_AWARD")))
                    newTask.add(player_task[i]);
            }

            return newTask;
        }

        /// <summary>
        /// Builds a row with a fresh auto id, state TASK_READ and num 0; callers overwrite state
        /// and, for daily tasks, end_time. The first field of the pipe-separated condition becomes
        /// op and decides which field supplies total_num.
        /// </summary>
        private JsonData MakeNewTask(TaskVO task)
        {
            JsonData dd = new JsonData();
            dd["id"] = this.GetAutoId("player_task");
            dd["player_id"] = PLAYER_ID;
            dd["task_id"] = task.task_id;
            dd["end_time"] = 0;
            dd["state"] = this.intval(C("TASK_READ"));
            dd["num"] = 0;
            dd["num"] = 0;
            string[] condition = this.explode("|", task.condition);
            dd["op"] = condition[0];
            // For example, a condition "guanka|10" gives total_num "10", a "goods" condition takes
            // its sixth field and "kill" its third. An op not listed here leaves total_num unset.
            switch (condition[0])
            {
                case "guanka":
                case "qianghua":
                case "jineng":
                case "chouka":
                case "youqingzhi":
                case "jingjichang":
                case "wuxiantiaozhan":
                case "damo":
                case "nenglitisheng":
                case "haoyouzhandou":
                case "jingjichangliansheng":
                case "hecheng":
                case "shangchenggoumai":
                case "rongyuduihuan":
                case "jinengdengji":
                case "wanmeitongguan":
                case "shilianchou":
                case "haoyourenshu":
                case "qianghuadengji":
                case "zhuangbeifenjie":
                    dd["total_num"] = condition[1];
                    break;
                case "wanchengquyu":
                    dd["total_num"] = "1";
                    break;
                case "damopinzhi":
                    dd["total_num"] = "1";
                    break;
                case "goods":
                    dd["total_num"] = condition[5];
                    break;
                case "kill":
                    dd["total_num"] = condition[2];
                    break;
                // Unlike the string values above, paiming stores total_num as the integer 1.
                case "paiming":
                    dd["total_num"] = 1;
                    break;
            }
            dd["award"] = task.award;
            dd["condition"] = task.condition;
            return dd;
        }

        /// <summary>
        /// Works in passes over player_task: expire daily rows, add fresh daily rows, add unlocked
        /// follow-up tasks, and then, only if something changed, recheck progress through
        /// CheckTaskBefore and save.
        /// </summary>
        public void ResetTask()
        {
            // retDate is today's midnight. A daily row created on day D has end_time D 00:00:01,
            // so it survives all of day D and is removed once retDate becomes D+1 00:00:00; rows
            // with end_time 0 are skipped.
            long retDate = unix_time("{0:yyyy-MM-dd 00:00:00}", DateTime.Now);
            bool isSaveTask = false;

            bool isDeleteDay = false;
            MData player_task = M("player_task");
            for (int i = 0; i < player_task.Count; i++)
            {
                JsonData dd = player_task[i];
                long endTime = this.intval(dd["end_time"]);
                if (endTime > 0 && endTime < retDate)
                {
                    // The index steps back after RemoveAt so the row shifted into slot i is not
                    // skipped.
                    player_task.RemoveAt(i);
                    i--;
                    isDeleteDay = true;
                    isSaveTask = true;
                }
            }
            // When any daily row expired, a fresh row for each daily TaskVO is added with today's
            // 00:00:01 end_time.
            if (isDeleteDay)
            {
                Dictionary<int, TaskVO> taskDic = TaskManager.Instance.TaskDic;
                List<TaskVO> taskDay = new List<TaskVO>();
                foreach (TaskVO vo in taskDic.Values)
                {
                    if (vo.type == TaskType.DIALY)
                        taskDay.Add(vo);
                }

                long endTime = this.unix_time("{0:yyyy-MM-dd 00:00:01}", DateTime.Now);
                foreach (TaskVO vo in taskDay)
                {
                    JsonData dd = MakeNewTask(vo);
                    dd["end_time"] = endTime;
                    dd["state"] = this.intval(C("TASK_READ"));
                    M("player_task").add(dd);
                    isSaveTask = true;
                }
            }
            List<int> haveTask = new List<int>();
            for (int i = 0; i < player_task.Count; i++)
            {
                JsonData dd = player_task[i];
                this.array_push(haveTask, this.intval(dd["task_id"]));
            }

            // A task counts as past its stage when its state is numerically greater than
            // TASK_FINISH, so this depends on the numeric order of the state constants.
            List<int> haveFinishTask = new List<int>();
            for (int i = 0; i < player_task.Count; i++)
            {
                JsonData dd = player_task[i];
                if (this.intval(dd["state"]) > this.intval(C("TASK_FINISH")))
                    this.array_push(haveFinishTask, this.intval(dd["task_id"]));
            }

            Dictionary<int, TaskVO> taskDicd = TaskManager.Instance.TaskDic;
            List<TaskVO> taskVoss = new List<TaskVO>();
            foreach (TaskVO vo in taskDicd.Values)
            {
                // A TaskVO is added only if no row for its task_id exists yet and its beforetask
                // is among those rows, so each unlocked follow-up is created once.
                if (!haveTask.Contains(vo.task_id) && haveFinishTask.Contains(vo.beforetask))
                    taskVoss.Add(vo);
            }

            foreach (TaskVO vo in taskVoss)
            {
                JsonData dd = MakeNewTask(vo);
                dd["state"] = this.intval(C("TASK_NEW"));
                M("player_task").add(dd);
                isSaveTask = true;
            }
            if (isSaveTask)
            {
                this.CheckTaskBefore();
                M("player_task").save();
            }
        }

        /// <summary>
        /// Checks every row below TASK_FINISH against the player's current data, so a task whose
        /// goal is already met when it appears is finished at once. A satisfied row gets state
        /// TASK_FINISH, and the table is saved only if some row was finished.
        /// </summary>
        private void CheckTaskBefore()
        {
            MData player_task = M("player_task");
            List<JsonData> taskUnFinish = new List<JsonData>();
            for (int i = 0; i < player_task.Count; i++)
            {
                JsonData dd = player_task[i];
                if (this.intval(dd["state"]) < this.intval(C("TASK_FINISH")))
                    taskUnFinish.Add(dd);
            }

            bool isSave = false;
            MData goodData = null;
            foreach (JsonData dd in taskUnFinish)
            {
                TaskVO vo = TaskManager.Instance.GetTaskVO(this.intval(dd["task_id"]));

                // Condition fields are read by position, so each op's condition string must carry
                // at least as many fields as its case below indexes.
                string[] condition = this.explode("|", vo.condition);
                JsonData ddData = new JsonData();
                ddData["state"] = dd["state"];
                string op = condition[0];

                switch (op)
                {
                    // Finished when any goods row has a quality of at least condition[1].
                    case "damopinzhi":
                        goodData = M("goods");
                        for (int i = 0; i < goodData.Count; i++)
                        {
                            JsonData gd = goodData[i];
                            if (this.intval(gd["quality"]) >= this.intval(condition[1]))
                            {
                                dd["num"] = 1;
                                dd["state"] = C("TASK_FINISH");
                                isSave = true;
                                break;
                            }
                        }
                        break;
                    // Finished when a row in that table has acttype equal to condition[1] and a
                    // level of at least condition[2].
                    case "jinengdengji":
                        goodData = M("palyer_skill");
                        for (int i = 0; i < goodData.Count; i++)
                        {
                            JsonData gd = goodData[i];
                            if (this.intval(gd["acttype"]) == this.intval(condition[1])
                                && this.intval(gd["level"]) >= this.intval(condition[2]))
                            {
                                dd["num"] = 1;
                                dd["state"] = C("TASK_FINISH");
                                isSave = true;
                                break;
                            }
                        }
                        break;
                    // Every row for city condition[1] must have all three stars at 3 or more, and
                    // the loop stops at the first row that fails. With rows 3,3,3 then 3,2,3 for
                    // that city the result is false, and with no row for the city isPerfect stays
                    // false.
                    case "wanmeitongguan":
                        goodData = M("player_map");
                        bool isPerfect = false;
                        for (int i = 0; i < goodData.Count; i++)
                        {
                            JsonData gd = goodData[i];
                            if (this.intval(gd["city_id"]) == this.intval(condition[1]))
                            {
                                isPerfect = this.intval(gd["star_1"]) >= 3 &&
                                    this.intval(gd["star_2"]) >= 3 &&
                                    this.intval(gd["star_3"]) >= 3;
                                if (!isPerfect)
                                {
                                    break;
                                }
                            }
                        }
                        if (isPerfect)
                        {
                            dd["num"] = 1;
                            dd["state"] = C("TASK_FINISH");
                            isSave = true;
                        }
                        break;
                    // The condition reads op|type|subtype|goods_id|star|count. Positive type and
                    // subtype filter on both, type alone filters on type, otherwise goods_id is
                    // used. For example "goods|3|0|0|2|5" matches goods of type 3 and star 2 and
                    // finishes at five matches.
                    case "goods":
                        JsonData cond = new JsonData();
                        if (this.intval(condition[1]) > 0 && this.intval(condition[2]) > 0)
                        {
                            cond["type"] = condition[1];
                            cond["subtype"] = condition[2];
                            cond["star"] = condition[4];
                        }
                        else
                        {
                            if (this.intval(condition[1]) > 0 && this.intval(condition[2]) == 0)
                            {
                                cond["type"] = condition[1];
                                cond["star"] = condition[4];
                            }
                            else
                            {
                                cond["goods_id"] = condition[3];
                                cond["star"] = condition[4];
                            }
                        }
                        // A star of 0 replaces the star filter with null.
                        if (this.intval(condition[4]) == 0)
                            cond["star"] = null;
                        MData booksList = M("goods").where(cond).select();
                        dd["num"] = booksList.Count;
                        if (booksList.Count >= this.intval(condition[5]))
                        {
                            dd["state"] = C("TASK_FINISH");
                            isSave = true;
                        }
                        break;
                    // Here condition[1] is the minimum level and condition[2] and condition[3] are
                    // type and subtype, a different field order from the goods case.
                    case "qianghuadengji":
                        goodData = M("goods");
                        for (int i = 0; i < goodData.Count; i++)
                        {
                            JsonData gd = goodData[i];
                            if (this.intval(gd["type"]) == this.intval(condition[2])
                                && this.intval(gd["subtype"]) == this.intval(condition[3])
                                && this.intval(gd["level"]) >= this.intval(condition[1]))
                            {
                                dd["num"] = 1;
                                dd["state"] = C("TASK_FINISH");
                                isSave = true;
                                break;
                            }
                        }
                        break;
                    case "haoyourenshu":
                        break;
                }
            }
            if (isSave)
                M("player_task").save();

        }

        /// <summary>
        /// Matches the client's ids against each row's id, the auto id from MakeNewTask rather than
        /// task_id, and sets each match to TASK_READ; the table is saved even when nothing matched.
        /// </summary>
        public void ReadTask(CCMD15609 data)
        {
            List<int> taskIds = data.task_ids;
            MData player_task = M("player_task");
            for (int i = 0; i < player_task.Count; i++)
            {
                JsonData dd = player_task[i];
                if (taskIds.Contains(this.intval(dd["id"])))
                {
                    dd["state"] = this.C("TASK_READ");
                }
            }
            M("player_task").save();
        }

        /// <summary>
        /// Looks up the row whose id equals data.task_id and whose state is TASK_FINISH; if there
        /// is none, nothing is paid or saved and the reply carries whatever RETURN_DATA already
        /// holds.
        /// </summary>
        public void GetTaskAward(CCMD15608 data)
        {
            int task_id = data.task_id;
            JsonData goods = new JsonData();

            JsonData goodBack = null;
            JsonData findField = new JsonData();
            findField["id"] = task_id;
            findField["state"] = this.C("TASK_FINISH");
            JsonData dd = M("player_task").where(findField).find();
            if (dd != null)
            {
                // The award is a comma list of kind|value entries; for example "cash|100,exp|50"
                // adds 100 cash and 50 exp and reports both in gotGoods.
                string[] award = this.explode(",", dd["award"]);
                foreach (string str in award)
                {
                    string[] prop = this.explode("|", str);
                    if (prop[0] == "cash")
                    {
                        PLAYER_INFO["cash"] = this.intval(PLAYER_INFO["cash"]) + this.intval(prop[1]);
                        goodBack = new JsonData();
                        goodBack["goods_id"] = C("GOODS_CASH");
                        goodBack["num"] = prop[1];
                        goods.Add(goodBack);
                    }else if (prop[0] == "exp")
                    {
                        int addExp = this.intval(prop[1]);
                        // Level and energy are recorded before and after CheckPlayerLevelUp so the
                        // reply shows any level-up this experience caused.
                        RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                        RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                        PLAYER_INFO["exp"] = this.intval(PLAYER_INFO["exp"]) + addExp;
                        goodBack = new JsonData();
                        goodBack["goods_id"] = C("GOODS_EXP");
                        goodBack["num"] = prop[1];
                        goods.Add(goodBack);
                        this.CheckPlayerLevelUp(PLAYER_INFO);
                        RETURN_DATA["new_level"] = PLAYER_INFO["level"];
                        RETURN_DATA["new_energy"] = PLAYER_INFO["energy"];
                    }
                    else if (prop[0] == "gold")
                    {
                        PLAYER_INFO["gold"] = this.intval(PLAYER_INFO["gold"]) + this.intval(prop[1]);
                        goodBack = new JsonData();
                        goodBack["goods_id"] = C("GOODS_GOLD");
                        goodBack["num"] = prop[1];
                        goods.Add(goodBack);
                    }else if (prop[0] == "goods")
                    {
                        string goods_id;
                        string goods_star;
                        string num;
                        // A goods award has the form "goods|id|n" or "goods|id|x|n". In the
                        // four-field form the middle value is used as the goods_star part of the
                        // give_goods key.
                        if (prop.Length > 3)
                        {
                            goods_id = prop[1];
                            goods_star = prop[2];
                            num = prop[3];
                        }else
                        {
                            goods_id = prop[1];
                            goods_star = "0";
                            num = prop[2];
                        }

                        GoodsBasic vo = GoodsListManage.Instance.getBasicGood(this.intval(goods_id));
                        
                        int types = vo.type;
                        int subType = vo.subtype;
                        // Only non-material goods are checked against backpack space, and a failed
                        // check writes BACKPACK_IS_FULL into the reply's error field.
                        if (!this.CheckIsMaterial(types, subType))
                        {
                            if (!this.CheckPlayerBackPack(this.intval(num)))
                            {
                                this.RETURN_DATA["error"] = this.L("BACKPACK_IS_FULL");
                            }
                        }
                        goodBack = new JsonData();
                        goodBack["goods_id"] = goods_id;
                        goodBack["num"] = num;
                        goods.Add(goodBack);

                        // give_goods gets the key goods_id|goods_star, so a three-field award
                        // passes star 0; the returned id is used to send the new item's details
                        // back under goods.
                        int id = this.give_goods(goods_id + "|" + goods_star, this.C("IN_BACKPACK"), this.intval(num),0);
                        List<int> goodsIdList = new List<int>();
                        this.array_push(goodsIdList, id);
                        this.RETURN_DATA["goods"] = this.getPlayerGoodsList(goodsIdList);
                    }
                    // Marking the row awarded means the TASK_FINISH lookup above will not match it
                    // again.
                    dd["state"] = C("TASK_AWARD");
                }
                // Only the first newstep threshold the player has not reached is checked,
                // FIRST_BET before DECOMPOSE_EQUIP.
                if (this.intval(PLAYER_INFO["newstep"]) < this.intval(this.C("NEW_STEP_FIRST_BET")))
                {
                    this.CheckNewStep(this.C("NEW_STEP_FIRST_BET"));
                }else
                {
                    if (this.intval(PLAYER_INFO["newstep"]) < this.intval(this.C("NEWSTEP_DECOMPOSE_EQUIP")))
                    {
                        this.CheckNewStep(this.C("NEWSTEP_DECOMPOSE_EQUIP"));
                    }
                }

                // The reply, player info and both saves happen once, after all award entries are
                // applied.
                this.RETURN_DATA["gotGoods"] = goods;
                this.RETURN_DATA["task"] = this.GetAllTaskInfo(dd);
                this.SendPlayerInfo();
                M("player").save();
                M("player_task").save();
            }
        }
    }
}
