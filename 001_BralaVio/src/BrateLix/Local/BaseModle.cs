/*
 * Serves as the shared base for local game-logic models that keep player data in JSON tables
 * loaded from text files and cached by name. M loads each table once through LoadData and
 * LoadFileToStream, and later calls return the same cached MData, so an edit made through one
 * reference is seen by every caller. Player resources, goods, tasks, mail, tutorial steps and
 * derived attributes are read and changed on PLAYER_INFO and on those tables, and most methods
 * that change a table then call save() on it. CalculatePlayer rebuilds combat stats from level
 * data, equipped goods, socketed goods and stored polish or drop attributes. give_goods,
 * GetDropRandPro and get_rand create new goods with random values. String codes read through C
 * from CONFIG_DATA select the location, state and attribute type that the tables store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;
using System.IO;
using UnityEngine;
using BrateLix.Local.DB;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.TuJian;
using GtkEggs.Core;

namespace BrateLix.Local
{
    /// <summary>
    /// Subclasses override HandleCMD to answer commands and use the helpers below. The constructor
    /// binds PLAYER_INFO to the cached "player" table, so that table's file is read when a model is
    /// built.
    /// </summary>
    public class BaseModle
    {
        /// <summary>
        /// Keyed by table name. Each entry is the one MData for that table for this instance's
        /// life, because M adds an entry once and never evicts or reloads it.
        /// </summary>
        private Dictionary<string, MData> dbCacheDic = new Dictionary<string, MData>();
        /// <summary>
        /// Reply payload that methods fill under named keys, such as "playerinfo" in
        /// SendPlayerInfo.
        /// </summary>
        protected  MData RETURN_DATA = new MData();
        /// <summary>
        /// Constants read back as text through C. Numeric and string entries both come out through
        /// ToString, so the stored 4 and "4" give the same result once passed through intval.
        /// </summary>
        protected MData CONFIG_DATA = new MData();
        protected MData LAN = new MData();
        //计算需要随机取值的项
        private string[] RAND_VALE_FIELD = { "hp", "def", "hit", "dodge", "crit", "ten", "attack" };
        //计算基本属性的项
        private string[] BASE_FIELD = { "hp", "def", "hit", "dodge", "crit", "ten", "speed", "attack", "weapon_speed", "att_distan", "penetration", "ant_penetration", "bullet_num", "reload_speed", "crit_hurt", "exp_get", "euip_drop", "glod_get", "skill_cd", "skill_effct_delay", "skill_tigger", "skill_effect_anti", "tjbq_anti", "wxcfq_anti", "sdq_anti", "jjbq_anti", "cfq_anti", "qjq_anti" };
        //计算百分比的项
        private MData PERCENT_FIELD = new MData();

        /// <summary>
        /// Written into the player_id of new goods, attribute, mail, skill and tujian rows. This
        /// class never assigns it, so it keeps its default of 0 unless something else sets it.
        /// </summary>
        public int PLAYER_ID;
        /// <summary>
        /// Same object as the cached "player" table, so any write here is part of what
        /// M("player").save() stores.
        /// </summary>
        public MData PLAYER_INFO;

        /// <summary>
        /// Maps each t_ percentage key to the stat it scales, fills the config constants and binds
        /// PLAYER_INFO. A missing player file gives an empty table here rather than an error,
        /// because LoadData falls back to "{}".
        /// </summary>
        public BaseModle()
        {
            // CalculatePlayer pairs each t_ key with the stat named by its value and scales that
            // stat by the t_ value divided by PERCENT_BASE.
            PERCENT_FIELD["t_hp"] = "hp";
            PERCENT_FIELD["t_def"] = "def";
            PERCENT_FIELD["t_hit"] = "hit";
            PERCENT_FIELD["t_dodge"] = "dodge";
            PERCENT_FIELD["t_crit"] = "crit";
            PERCENT_FIELD["t_ten"] = "ten";
            PERCENT_FIELD["t_attack"] = "attack";
            PERCENT_FIELD["t_weapon_speed"] = "weapon_speed";
            PERCENT_FIELD["t_reload_speed"] = "reload_speed";
            PERCENT_FIELD["t_bullet_num"] = "bullet_num";
            CONFIG_DATA["HOME_URL"] = string.Empty;
            CONFIG_DATA["NOTICE_INTERVAL"] = 10;
            CONFIG_DATA["HEART_BEAT_INTERVAL"] = "300";
            CONFIG_DATA["OFFLINE_INTERVAL"] = 300;
            // Goods location codes used in where filters: backpack, equipped, attached to an
            // equipment as a part, and deleted. delete_goods marks a row as deleted by changing
            // its location; it does not remove the row.
            CONFIG_DATA["IN_BACKPACK"] = "4";
            CONFIG_DATA["ON_EQUIP"] = "1";
            CONFIG_DATA["PART_ON_EQUIP"] = "0";
            CONFIG_DATA["DELETE"] = "-1";
            // Scale for percentage values, so a stored 10000 means 100% and 500 means 5%.
            CONFIG_DATA["PERCENT_BASE"] = 10000;
            CONFIG_DATA["GOODS_ATT_UPPOWER"] = 1;
            CONFIG_DATA["GOODS_ATT_POLISH"] = 2;
            CONFIG_DATA["GOODS_ATT_DROP"] = 3;
            // Task states. CheckTask skips rows that are already at TASK_AWARD and moves rows to
            // TASK_FINISH.
            CONFIG_DATA["TASK_NEW"] = 0;
            CONFIG_DATA["TASK_READ"] = 1;
            CONFIG_DATA["TASK_FINISH"] = 2;
            CONFIG_DATA["TASK_AWARD"] = 3;
            CONFIG_DATA["TASK_EXPIRED"] = 4;
            CONFIG_DATA["RELIVE_TIMES_BASE_COST"] = 6;
            CONFIG_DATA["NOTICE_MIN_STAR"] = 4;
            CONFIG_DATA["MAX_QUALITY"] = 7;
            CONFIG_DATA["MAIL_NEW"] = 1;
            CONFIG_DATA["MAIL_AWAR"] = 2;
            CONFIG_DATA["MAIL_TYPE_SYS"] = 2;
            CONFIG_DATA["MAIL_TYPE_FRIEND"] = 2;
            CONFIG_DATA["GOODS_GOLD"] = 1;
            CONFIG_DATA["GOODS_CASH"] = 2;
            CONFIG_DATA["GOODS_POWER"] = 3;
            CONFIG_DATA["GOODS_LOVE"] = 4;
            CONFIG_DATA["GOODS_EXP"] = 5;
            CONFIG_DATA["PAY_MD5"] = "<PAY_MD5_SECRET>";
            CONFIG_DATA["NEW_STEP_GOODS1"] = "40000";
            CONFIG_DATA["NEW_STEP_GOODS1_START"] = "3";
            CONFIG_DATA["NEW_STEP_GOODS2"] = "43100";
            CONFIG_DATA["NEW_STEP_GOODS2_START"] = "3";
            CONFIG_DATA["NEW_STEP_SKILL"] = "20001";
            CONFIG_DATA["ARENA_RESET_INTVAL"] = 720;
            CONFIG_DATA["ARENA_SETTLE_INTVAL"] = 24;
            CONFIG_DATA["CHALLENG_RESET_INTVAL"] = 168;
            CONFIG_DATA["DEFUALT_RANK"] = 100000;
            CONFIG_DATA["LIMIT_FUBEN_CITYID"] = 9999;
            CONFIG_DATA["FRIEND_NORMAL"] = 0;
            CONFIG_DATA["FRIEND_DELETE"] = 1;
            CONFIG_DATA["ENERGY_GOODS_ID"] = 10000;
            CONFIG_DATA["AP_GOODS_ID"] = 10005;
            CONFIG_DATA["BET_MATERIAL1"] = 10006;
            CONFIG_DATA["BET_MATERIAL2"] = 10007;
            // Tutorial step markers compared with PLAYER_INFO["newstep"]. CheckNewStep treats
            // NEW_STEP_END as the final step.
            CONFIG_DATA["NEW_STEP_START"] = 0;
            CONFIG_DATA["NEW_STEP_FIRST_TASK"] = 8;
            CONFIG_DATA["NEW_STEP_FIRST_BET"] = 13;
            CONFIG_DATA["NEW_STEP_SCEOND_BET"] = 16;
            CONFIG_DATA["NEW_STEP_FIRST_EQUIP"] = 19;
            CONFIG_DATA["NEW_STEP_FIRST_PARTS"] = 23;
            CONFIG_DATA["NEW_STEP_SECOND_FUBEN"] = 28;
            CONFIG_DATA["NEW_STEP_SECOND_TASK"] = 32;
            CONFIG_DATA["NEWSTEP_DECOMPOSE_EQUIP"] = 36;
            CONFIG_DATA["NEWSTEP_STREN_EQUIP"] = 43;
            CONFIG_DATA["NEWSTEP_TUJIAN"] = 48;
            CONFIG_DATA["NEW_STEP_END"] = 9999;
            CONFIG_DATA["NEW_STEP_GOLD_BET"] = 1;
            // Because M caches the table, PLAYER_INFO and every later M("player") are one object.
            PLAYER_INFO = M("player");
        }

        /// <summary>
        /// Joined in front of every file name in LoadFileToStream and SaveData. If the combined
        /// path contains "://", loading goes through WWW instead of File.
        /// </summary>
        private static string dataPath = ApplicationPath.dataPath;
        // 玩家等级
        public int PLAYER_LEVEL
        {
            get
            {
                // intval turns a missing or empty level into 0. A non-numeric level throws from
                // int.Parse.
                return intval(PLAYER_INFO["level"]);
            }
        }

        /// <summary>
        /// Default for commands this model does not handle. Subclasses override it and return their
        /// reply text.
        /// </summary>
        public virtual string HandleCMD(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            return null;
        }

        //读数据库，找到name.json文件
        public MData M(string name)
        {
            // Only the first call for a name reads name.txt. Later calls skip the file, so changes
            // made on disk after that are not seen.
            if (!dbCacheDic.ContainsKey(name))
            {
                MData _db = LoadData(name);
                dbCacheDic.Add(name, _db);
            }
            return dbCacheDic[name];
        }

        /// <summary>
        /// A non-array value is first pruned by ReSetData, so null, None-typed and empty-object
        /// members are left out. Arrays are serialized as they are.
        /// </summary>
        public static string HashtableToString(MData hashtable)
        {
            if (hashtable == null)
            {
                return string.Empty;
            }
            if (!hashtable.IsArray)
            {
                return ReSetData(hashtable).ToJson();
            }
            return hashtable.ToJson();
        }

        /// <summary>
        /// Builds a new object that copies string and numeric members and cleans each other member
        /// recursively. Nested values whose JSON is "{}" are dropped. For example,
        /// {"a":1,"b":{},"c":{"d":"x"}} becomes {"a":1,"c":{"d":"x"}}.
        /// </summary>
        public static JsonData ReSetData(JsonData hashtable)
        {
            JsonData reData = new JsonData();
            JsonData tmp = null;
            if (!hashtable.IsArray)
            {
                foreach (DictionaryEntry de in (IDictionary)hashtable)
                {
                    if (de.Value != null)
                    {
                        tmp = (JsonData)de.Value;
                        // Members of type None, meaning a JsonData with no value set, are dropped
                        // along with nulls.
                        if (tmp.GetJsonType() != JsonType.None)
                        {
                            if (tmp.IsString || tmp.IsInt || tmp.IsLong || tmp.IsDouble)
                            {
                                reData[de.Key.ToString()] = tmp;
                            }
                            else
                            {
                                // Only an empty object is dropped. An empty array prints as "[]",
                                // so it is kept.
                                if (tmp.ToJson() != "{}")
                                {
                                    reData[de.Key.ToString()] = ReSetData(tmp);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Arrays are returned as the same instance, not as a copy.
                reData = hashtable;
            }
            return reData;
        }

        /// <summary>
        /// Reads name.txt through LoadFileToStream. A missing or unreadable file, or one holding
        /// only whitespace, yields an empty object parsed from "{}". The result is tagged with the
        /// table name.
        /// </summary>
        public static MData LoadData(string name)
        {
            MData data = new MData();
            using (Stream stream = LoadFileToStream(name + ".txt"))
            {
                string jsonStr = string.Empty;
                if (stream != null)
                {
                    // Reading starts from the beginning for both stream types LoadFileToStream can
                    // return.
                    stream.Position = 0;
                    StreamReader sr = new StreamReader(stream);
                    jsonStr = sr.ReadToEnd();
                    stream.Close();
                }
                if (jsonStr.Trim() == string.Empty)
                {
                    jsonStr = "{}";
                }
                JsonReader reader = new JsonReader(jsonStr);
                // Malformed JSON throws from LitJson here. Only an empty or missing file gets the
                // "{}" default.
                data = JsonMapper.ToObject<MData>(reader);
            }
            data.name = name;
            return data;
        }

        /// <summary>
        /// Writes the pruned JSON of a table as UTF-8 to filename.txt. Any old file is deleted
        /// first. Exceptions from conversion, create or write inside the try block are logged with
        /// Debug.Log and not rethrown.
        /// </summary>
        public static void SaveData(MData hashtable, string filename)
        {
            filename = Path.Combine(dataPath, filename + ".txt");
            Stream stream = null;
            FileInfo file = new FileInfo(Path.Combine(UnityEngine.Application.persistentDataPath, filename));
            if (file.Exists)
            {
                file.Delete();
            }
            try
            {
                string str = HashtableToString(hashtable);
                byte[] data = Encoding.UTF8.GetBytes(str);
                stream = file.Create();
                stream.Write(data, 0, data.Length);
                stream.Close();
                stream.Dispose();
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log(ex.Message);
            }
        }

        //由文件名读入后转换成为stream返回
        public static Stream LoadFileToStream(string filename)
        {
            try
            {
                filename = Path.Combine(dataPath, filename);
                if (filename.Contains("://"))
                {
                    UnityEngine.WWW www = new UnityEngine.WWW(filename);
                    // Spins on the calling thread until the request finishes, so the call blocks
                    // until the download ends.
                    while (!www.isDone)
                    {
                    }
                    return new MemoryStream(www.bytes);
                }
                return File.OpenRead(filename);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns 10 for RELIVE_TIMES_BASE_COST and 0 for every other key. It does not read
        /// CONFIG_DATA.
        /// </summary>
        protected int GetIntConfigValue(string key)
        {
            int iValue = 0;
            switch (key)
            {
                case "RELIVE_TIMES_BASE_COST":
                    iValue = 10;
                    break;
            }
            return iValue;
        }

        //将时间格式转换成 int 
        protected int ConvertDateTimeInt(DateTime time)
        {
            int intResult = 0;
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            intResult = (int)(time - startTime).TotalSeconds;
            return intResult;
        }

        //根据key获取对应的语言信息
        public string L(string key)
        {
            return BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey(key);
        }
        //根据key 获取配置信息
        public string C(string key)
        {
            return CONFIG_DATA[key].ToString();
        }
        //查询日期时间
        protected long unix_time(string format, DateTime dateTime)
        {
            string disTime = string.Format(format, dateTime);
            DateTime dt = DateTime.ParseExact(disTime, new string[] { "yyyy-MM-dd HH:mm:ss" }, System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.AllowInnerWhite);
            return time(dt);
        }

        //分割字符串
        protected string[] explode(string key, object data)
        {
            return explode(key[0], data);
        }

        //分割字符：用特殊符号分割字符
        protected string[] explode(char key, object data)
        {
            if (data == null)
            {
                return null;
            }
            return data.ToString().Split(key);
        }

        //插入
        protected void array_push<T>(List<T> list, T com)
        {
            list.Add(com);
        }

        //获取时间
        protected long time()
        {
            return time(DateTime.Now);
        }

        //将时间转化程 long   Convert.ToInt64(); 
        protected long time(DateTime dateTime)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); // 当地时区
            return Convert.ToInt64((dateTime - startTime).TotalSeconds);
        }

        //判断是否为空
        protected bool empty(object obj)
        {
            if (obj == null || obj.ToString() == string.Empty)
            {
                return true;
            }
            return false;
        }

        //判断是否为数字、是的话转化为int类型、不是的话变为0
        protected int intval(object data)
        {
            if (empty(data))
            {
                return 0;
            }
            return int.Parse(data.ToString());
        }

        /**
	     * 检测用户是否有足够的金币
	     * @param	num 需要检测的数值
	     * @return
	     */
        public bool CheckPlayerGold(int num)
        {
            return CheckPlayerItem("gold", num);
        }

        /**
         * 检测用户是否有足够的钻石
         * @param	num 需要检测的数值
         * @return
         */
        public bool CheckPlayerCash(int num)
        {
            return CheckPlayerItem("cash", num);
        }

        /**
         * 检测用户是否有足够的体力
         * @param	num
         * @return
         */
        public bool CheckPlayerLove(int num)
        {
            return CheckPlayerItem("love", num);
        }

        /**
         * 检测用户是否有足够的荣誉
         * @param	num
         * @return
         */
        public bool CheckPlayerHonour(int num)
        {
            return CheckPlayerItem("honour", num);
        }

        /**
     * 检测用户是否有足够的讨伐令
     * @param	num
     * @return
     */
        public bool CheckPlayerEnergy(int num)
        {
            return CheckPlayerItem("energy", num);
        }

        /// <summary>
        /// 消费用户的金币
        /// </summary>
        /// <param name="num">需要消费金额</param>
        public void CostPlayerGold(int num)
        {
            CostPlayerItem("gold", num);
        }

        /// <summary>
        /// 消费用户的钻石
        /// </summary>
        /// <param name="num">需要消费金额</param>
        public void CostPlayerCash(int num)
        {
            CostPlayerItem("cash", num);
        }

        /// <summary>
        /// 消费体力
        /// </summary>
        /// <param name="num"></param>
        public void CostPlayerLove(int num)
        {
            CostPlayerItem("love", num);
        }

        /// <summary>
        /// 消费  荣誉
        /// </summary>
        /// <param name="num"></param>
        public void CostPlayerHonour(int num)
        {
            CostPlayerItem("honour", num);
        }

        /// <summary>
        ///消费 讨伐令
        /// </summary>
        /// <param name="num"></param>
        public void CostPlayerEnergy(int num)
        {
            // energy_time is reset only when energy is spent from a full or over-full pool. A
            // spend below the cap keeps the running timer that SendPlayerInfo measures the next
            // point from.
            if (intval(PLAYER_INFO["energy"]) >= intval(PLAYER_INFO["max_energy"]))
            {
                PLAYER_INFO["energy_time"] = time();
            }
            // Unlike CostPlayerItem, this saves the player table right away. No lower bound is
            // applied, so spending more than the current energy leaves a negative value.
            PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) - num;
            M("player").save();
        }

        /// <summary>
        /// 检查玩家的物品是否足够
        /// </summary>
        /// <param name="fieldname">检查玩家物品的类型， 值不是为："gold",钻石,体力，rongyu，</param>
        /// <param name="num">需要消费的</param>
        /// <returns></returns>
        public bool CheckPlayerItem(string fieldname, int num)
        {
            if (intval(PLAYER_INFO[fieldname]) < intval(num))
            {
                return false;
            }
            return true;
        }

        // 消费用户的金币 钻石 体力 声望信誉点//奖基础属性 （金币，钻石，体力，声望）等
        public void CostPlayerItem(string fieldname, int num)
        {
            PLAYER_INFO[fieldname] = intval(PLAYER_INFO[fieldname]) - num;
        }

        //检查用户的消耗品/材料
        public int CheckMaterial(int goods_id, int num)
        {
            JsonData goods = GetPlayerGoodsByGoodsId(goods_id);
            //如果没有这样的材料或者所持材料数量不足时返回0
            if (empty(goods) || intval(num) > intval(goods["num"]))
            {
                return 0;
            }
            return intval(goods["id"]);
        }

        //扣除玩家的材料
        public void CostPlayerMaterial(int goods_id, int num)
        {
            JsonData where = new JsonData();
            where["goods_id"] = goods_id;
            JsonData data = M("goods").@where(where).find();
            if (data != null)
            {
                int realnum = intval(data["num"]) - num;
                if (realnum < 1)
                {
                    realnum = 0;
                }
                data["num"] = realnum;
            }
        }

        //检查是否是材料类型
        public bool CheckIsMaterial(int type, int subtype)
        {
            if (type == 4)
            {
                if (subtype == 8 || subtype == 9 || subtype == 10 || subtype == 11 || subtype == 12 || subtype == 13)
                {
                    return true;
                }
            }
            return false;
        }

        //检查背包空间
        public bool CheckPlayerBackPack(int num)
        {
            int totalNum = intval(PLAYER_INFO["cell_num"]);
            JsonData where = new JsonData();
            where["location"] = C("IN_BACKPACK");
            MData goods = M("goods").@where(where).select();
            int NowNum = 0;
            for (int i = 0; i < goods.Count; i++)
            {
                JsonData goodsInfo = goods[i];
                if (intval(goodsInfo["type"]) != 4 && intval(goodsInfo["num"]) > 0)
                {
                    NowNum++;
                }
            }
            if (totalNum < NowNum + num)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the weights to strings and delegates, so both overloads pick in the same way.
        /// </summary>
        public int get_rand(List<int> proArr)
        {
            string[] tenArr = new string[proArr.Count];
            int arrIndex = 0;
            foreach (int intV in proArr)
            {
                tenArr[arrIndex] = intV.ToString();
                arrIndex++;
            }
            return get_rand(tenArr);
        }

        /// <summary>
        /// Weighted pick that returns an index, or -1 when nothing is chosen, for example when
        /// every entry is empty. Empty entries are skipped but keep their index, which lets
        /// GetDropRandPro blank out a weight so that entry cannot win again. For weights 10,30,60,
        /// index 0 wins with 10/100. Otherwise index 1 wins with 30/90 of the remaining 90%, which
        /// is 30/100. Otherwise index 2 wins with 60/60.
        /// </summary>
        public int get_rand(string[] proArr)
        {
            int result = -1;
            int proSum = 0;
            foreach (string proCur in proArr)
            {
                if (proCur != string.Empty)
                {
                    proSum += intval(proCur);
                }
            }
            int randNum = 0;
            for (int i = 0; i < proArr.Length; i++)
            {
                if (proArr[i] != string.Empty)
                {
                    // Range's upper bound is exclusive for ints, so proSum + 1 makes rolls run
                    // from 1 to proSum inclusive.
                    randNum = UnityEngine.Random.Range(1, proSum + 1);
                    if (randNum <= intval(proArr[i]))
                    {
                        result = i;
                        break;
                    }
                    else
                    {
                        // Removing the missed weight from the sum makes each later roll
                        // conditional on the earlier misses, which keeps the overall chance of
                        // each entry at weight/total.
                        proSum -= intval(proArr[i]);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a new goods row from its static definition, with base stats copied and the other
        /// stats zeroed. Each call takes the next goods id from GetAutoId("goods"), which also
        /// saves the counter.
        /// </summary>
        protected JsonData initgoodsInfo(BrateLix.Scene.VO.BackPack.GoodsBasic gInfo)
        {
            JsonData returnData = new JsonData();
            returnData["id"] = GetAutoId("goods");
            returnData["goods_id"] = gInfo.goods_id;
            returnData["goods_name"] = gInfo.goods_name;
            returnData["type"] = gInfo.type;
            returnData["subtype"] = gInfo.subtype;
            returnData["num"] = 1;
            returnData["parts"] = gInfo.initParts;
            returnData["def"] = intval(gInfo.baseDef);
            returnData["hp"] = intval(gInfo.baseHP);
            returnData["mp"] = 0;
            returnData["hit"] = intval(gInfo.baseDex);
            returnData["dodge"] = intval(gInfo.baseDodge);
            returnData["crit"] = intval(gInfo.crit);
            returnData["crit_hurt"] = intval(gInfo.crit_hurt);
            returnData["ten"] = intval(gInfo.baseTenacity);
            returnData["speed"] = intval(gInfo.baseSpeed);
            returnData["attack"] = intval(gInfo.baseAttack);
            returnData["weapon_speed"] = intval(gInfo.baseRate);
            returnData["att_distan"] = Mathf.CeilToInt(gInfo.range);
            returnData["penetration"] = intval(gInfo.penetration);
            returnData["ant_penetration"] = 0;
            returnData["bullet_num"] = intval(gInfo.baseClip);
            returnData["reload_speed"] = intval(gInfo.reloadSpeed);
            returnData["crit_hurt"] = intval(gInfo.crit_hurt);
            returnData["exp_get"] = 0;
            returnData["euip_drop"] = 0;
            returnData["glod_get"] = 0;
            returnData["skill_cd"] = 0;
            returnData["skill_effct_delay"] = 0;
            returnData["skill_tigger"] = 0;
            returnData["skill_effect_anti"] = 0;
            returnData["tjbq_anti"] = 0;
            returnData["wxcfq_anti"] = 0;
            returnData["sdq_anti"] = 0;
            returnData["jjbq_anti"] = 0;
            returnData["cfq_anti"] = 0;
            returnData["qjq_anti"] = 0;
            returnData["level"] = 1;
            returnData["star"] = 1;
            returnData["isUpStar"] = 1;
            returnData["quality"] = 1;
            returnData["tired"] = intval(gInfo.tired);
            returnData["max_stren"] = intval(gInfo.maxStren);
            returnData["energy"] = intval(gInfo.energy);
            returnData["level"] = 1;
            returnData["sell_price"] = intval(gInfo.sell_price);
            returnData["stren_num"] = 0;
            returnData["polish_num"] = 0;
            returnData["exp"] = 0;
            returnData["max_exp"] = 0;
            returnData["motility"] = 0;
            returnData["holes"] = string.Empty;
            returnData["polish_pro"] = string.Empty;
            returnData["new_polish_pro"] = string.Empty;
            returnData["randpro"] = string.Empty;
            returnData["tired"] = 0;
            returnData["skillId"] = 0;
            // Each listed stat is re-rolled between its base value (inclusive) and the
            // definition's max (exclusive). For example, base attack 50 with maxAttack 60 gives 50
            // to 59. When base equals max, Range returns the base; when base is above max, the
            // condition fails and the base is kept.
            foreach (string randField in RAND_VALE_FIELD)
            {
                int randMaxValue = 0;
                switch (randField)
                {
                    case "hp":
                        {
                            randMaxValue = gInfo.maxHp;
                            break;
                        }
                    case "def":
                        {
                            randMaxValue = gInfo.maxDef;
                            break;
                        }
                    case "hit":
                        {
                            randMaxValue = gInfo.maxHit;
                            break;
                        }
                    case "dodge":
                        {
                            randMaxValue = gInfo.maxDodge;
                            break;
                        }
                    case "crit":
                        {
                            randMaxValue = gInfo.maxCrit;
                            break;
                        }
                    case "ten":
                        {
                            randMaxValue = gInfo.maxTen;
                            break;
                        }
                    case "attack":
                        {
                            randMaxValue = gInfo.maxAttack;
                            break;
                        }
                }
                if (intval(returnData[randField]) <= randMaxValue)
                {
                    returnData[randField] = UnityEngine.Random.Range(intval(returnData[randField]), randMaxValue);
                }
            }
            return returnData;
        }

        /// <summary>
        /// Filters by goods_id only. Location is not part of the filter.
        /// </summary>
        private JsonData GetPlayerGoodsByGoodsId(int goods_id)
        {
            JsonData where = new JsonData();
            where["goods_id"] = goods_id;
            return M("goods").@where(where).find();
        }



        /// <summary>
        /// 给予玩家物品 ,既添加物品到背包
        /// 备注：升星只能一件一件的给予 
        /// </summary>
        /// <param name="goods">3|3   物品id</param>
        /// <param name="num">数量</param>
        /// 成功返回物品的ID，或者返回0
        public int give_goods(string goods, string location, int num)
        {
            return give_goods(goods, location, num, 0);
        }

        /// 成功返回物品的ID，或者返回0
        public int give_goods(string goods, string location, int num, int skill_id)
        {
            return give_goods(goods, intval(location), num, skill_id);
        }

        /// 成功返回物品的ID，或者返回0
        public int give_goods(string goods, int location, int num, int skill_id)
        {
            int goods_id;
            int goods_star;
            int id = 0;
            if (goods.IndexOf("|") > 0)
            {
                string[] clothArr = goods.Split('|');
                goods_id = int.Parse(clothArr[0]);
                goods_star = int.Parse(clothArr[1]);
            }
            else
            {
                goods_id = int.Parse(goods);
                goods_star = 1;
            }
            // The definition is used without a null check, so goods_id must exist in the goods
            // list.
            GoodsBasic gInfo = Scene.BackPack.GoodsListManage.Instance.getBasicGood(goods_id);
            if (CheckIsMaterial(gInfo.type, gInfo.subtype))
            {
                JsonData initData = initgoodsInfo(gInfo);
                JsonData data = GetPlayerGoodsByGoodsId(goods_id);
                if (data != null)

                {
                    //允许传入负数进行扣除，小于1归零处理
                    data["num"] = intval(data["num"]) + num;
                    if (intval(data["num"]) < 0)
                    {
                        data["num"] = 0;
                    }
                    // A negative num deducts from the stack. The result is clamped at 0, and the
                    // row is kept.
                    id = intval(data["id"]);
                }
                else
                {
                    // A new stack row takes the given location and count and keeps the fresh id
                    // initgoodsInfo assigned.
                    initData["location"] = location;
                    initData["num"] = num;
                    id = intval(initData["id"]);
                    M("goods").Add(initData);
                }
                M("goods").save();
                return id;
            }
            //玩家可能装备的物品星级
            if (goods_star < 1)
            {
                // A star below 1, such as 0 from a "id|0" string, is raised to 1.
                goods_star = 1;
            }
            // The star table key joins type and star with "_", so type 2 at star 3 looks up "2_3".
            BralaVio.FightCorpse.VO.Equip.EquipPolishStarVO equipPolishInfo = BralaVio.FightCorpse.Common.EquipManager.Instance.GetEquipPolishStar(gInfo.type + "_" + goods_star);
            //部件列表
            List<int> parts_arr = new List<int>();
            id = 0;
            string dropRandAttr = string.Empty;
            for (int i = 0; i < num; i++)
            {
                JsonData initData = initgoodsInfo(gInfo);
                //装备生成时候会有一个星级和对应星级的详情，需要重新计算这个装备的基本属性
                if (goods_star > 1 && equipPolishInfo != null)
                {
                    // property is a comma-separated list of stat names. Each named stat is
                    // multiplied by provalue and rounded up, so attack 55 with provalue 1.2
                    // becomes 66.
                    string[] armEquipProStrArr = equipPolishInfo.property.Split(',');
                    float tmpEquipBaseArm = equipPolishInfo.provalue;
                    foreach (string proArrItem in armEquipProStrArr)
                    {
                        //按星级倍率提升基础属性
                        initData[proArrItem] = intval(Mathf.Ceil(intval(initData[proArrItem]) * tmpEquipBaseArm));
                    }
                }
                //分割部件物品
                string parts = initData["parts"].ToString();
                // parts holds comma-separated part goods ids. Each non-zero id becomes its own row
                // at PART_ON_EQUIP. The equipment's parts field is then rewritten as those goods
                // ids joined by "|", so "101,0,102" becomes "101|102".
                string[] partsArr = explode(',', parts);
                string targetItems = string.Empty;
                foreach (string targetItem in partsArr)
                {
                    if (intval(targetItem) != 0)
                    {
                        GoodsBasic GAInfo = Scene.BackPack.GoodsListManage.Instance.getBasicGood(intval(targetItem));
                        JsonData init_part = initgoodsInfo(GAInfo);
                        init_part["player_id"] = PLAYER_ID;
                        init_part["location"] = C("PART_ON_EQUIP");
                        // Part rows are not saved one by one. The M("goods").save() after the loop
                        // writes them together with the equipment rows.
                        M("goods").add(init_part);
                        targetItems += init_part["goods_id"] + "|";
                    }
                }
                if (!empty(targetItems))
                {
                    targetItems = targetItems.Substring(0, targetItems.Length - 1);
                }
                int gType = gInfo.type;
                // Types 2, 6, 7 and 8 get random drop attributes. dropRandAttr keeps its last
                // value across iterations, and that value decides whether goods_attribute is saved
                // after the loop.
                if (gType == 2 || gType == 6 || gType == 7 || gType == 8)
                {
                    dropRandAttr = GetDropRandPro(gType, goods_star);
                    initData["randpro"] = dropRandAttr;
                }
                initData["skillId"] = intval(skill_id);
                initData["player_id"] = intval(PLAYER_ID);
                initData["location"] = intval(location);
                initData["parts"] = targetItems;
                initData["num"] = 1;
                initData["star"] = goods_star;
                M("goods").add(initData);
                id = intval(initData["id"]);
                //记录生成的物品ID
                parts_arr.Add(id);
                //插入赋予的随机属性
                if (!empty(dropRandAttr))
                {
                    // dropRandAttr holds "name|value" pairs joined by commas, for example
                    // "hp|120,crit|30". Each pair becomes a GOODS_ATT_DROP row linked to this item
                    // by gid. CalculatePlayer adds these rows while the item is equipped.
                    string[] dropRandAttrArr = explode(',', dropRandAttr);
                    foreach (string dropRandAttrArrItem in dropRandAttrArr)
                    {
                        string[] tmpRandAttr = explode('|', dropRandAttrArrItem);
                        JsonData tmpAttrData = new JsonData();
                        tmpAttrData["player_id"] = PLAYER_ID;
                        tmpAttrData["gid"] = id;
                        tmpAttrData["type"] = C("GOODS_ATT_DROP");
                        tmpAttrData["fieldname"] = tmpRandAttr[0];
                        tmpAttrData["fieldvalue"] = tmpRandAttr[1];
                        M("goods_attribute").add(tmpAttrData);
                    }
                }
                if (intval(initData["type"]) == 1)
                {
                    // Only type-1 goods register a tujian entry for their goods id and star.
                    AddTuJian(goods_id, goods_star);
                }
            }
            // One save writes every goods row added in the loop, parts included.
            M("goods").save();
            if (!empty(dropRandAttr))
            {
                M("goods_attribute").save();
            }
            if (num > 1)
            {
                return id;
            }
            else
            {
                return id;
            }
        }

        /// <summary>
        /// 给玩家添加图鉴
        /// </summary>
        /// <param name="goods_id">物品的ID</param>
        /// <param name="star">物品的星级</param>
        public void AddTuJian(int goods_id, int star)
        {
            JsonData where = new JsonData();
            where["goods_id"] = goods_id;
            where["star"] = star;
            JsonData data = M("player_tujian").@where(where).find();
            if (data == null)
            {
                JsonData tujian = new JsonData();
                tujian["player_id"] = PLAYER_ID;
                tujian["goods_id"] = goods_id;
                tujian["star"] = star;
                tujian["status"] = TUJIAN_STATUS.OPEN;
                M("player_tujian").@add(tujian);
            }
            M("player_tujian").save();
        }

        //获取装备掉落时的随机属性
        private string GetDropRandPro(int type, int star)
        {
            string returnStr = string.Empty;
            BralaVio.FightCorpse.VO.Equip.EquipUpStarProVO euspVo = BralaVio.FightCorpse.Common.EquipManager.Instance.GetEquipUpStarProVO(type + "_" + star);
            string[] propsArr = explode(',', euspVo.property);
            List<string> resultRandArr = new List<string>();
            foreach (string propsArrItem in propsArr)
            {
                resultRandArr.Add(propsArrItem);
            }
            // Drop config is keyed by type and star, for example "6_2".
            BralaVio.FightCorpse.VO.DropEquipConfigVO dropConfigVO = BralaVio.FightCorpse.Common.EquipManager.Instance.GetDropEquipConfigVO(type + "_" + star);
            int propetyNum = dropConfigVO.propety_num;
            if (propetyNum > 0)
            {
                string[] dropEquipPropeties = explode(',', dropConfigVO.propeties);
                string[] dropProperties_pro = explode(',', dropConfigVO.propeties_pro);
                //掉落的属性
                List<string> targetPropertys = new List<string>();
                for (int dropIndex = 0; dropIndex < propetyNum; dropIndex++)
                {
                    // Each chosen weight is blanked before the next pick. With names "hp,def,crit"
                    // and weights "50,30,20", a first pick of def leaves the second pick between
                    // hp (50) and crit (20).
                    int proRandArrIndex = intval(get_rand(dropProperties_pro));
                    dropProperties_pro[proRandArrIndex] = string.Empty;
                    // An empty name still uses up its pick and its weight, so fewer than
                    // propety_num attributes can come out.
                    if (!empty(dropEquipPropeties[proRandArrIndex]))
                    {
                        targetPropertys.Add(dropEquipPropeties[proRandArrIndex]);
                    }
                }
                List<string> tmpTargetValues = new List<string>();
                foreach (string targetItem in targetPropertys)
                {
                    // The value table key adds the attribute name, for example "6_2_hp".
                    // propeties_value and propeties_value_pro are parallel lists of candidate
                    // values and their weights.
                    BralaVio.FightCorpse.VO.Equip.DropEquipProValueVO dropProValueVO = BralaVio.FightCorpse.Common.EquipManager.Instance.GetDropEquipProValueVO(type + "_" + star + "_" + targetItem);
                    string[] targetEquipPropeties = explode(',', dropProValueVO.propeties_value);
                    string[] targetEquipPropeties_pro = explode(',', dropProValueVO.propeties_value_pro);
                    int targetEquipIndex = get_rand(targetEquipPropeties_pro);
                    if (resultRandArr.Contains(targetItem))
                    {
                        tmpTargetValues.Add(targetEquipPropeties[targetEquipIndex]);
                    }
                    else
                    {
                        tmpTargetValues.Add(targetEquipPropeties[targetEquipIndex]);
                    }
                }
                string tmpResandArr = string.Empty;
                // targetPropertys and tmpTargetValues are filled in step, so index i in one
                // matches index i in the other. A pick of an empty name added neither.
                for (int i = 0; i < targetPropertys.Count; i++)
                {
                    if (!empty(targetPropertys[i]))
                    {
                        // Values go through intval, so each chosen value text must be a whole
                        // number.
                        tmpResandArr += targetPropertys[i] + '|' + intval(tmpTargetValues[i]) + ",";
                    }
                }
                // Strips the trailing comma. When every pick was an empty name nothing was
                // appended, and the item gets no random attribute.
                if (!empty(tmpResandArr))
                {
                    returnStr = tmpResandArr.Substring(0, tmpResandArr.Length - 1);
                }
            }
            return returnStr;
        }

        /// <summary>
        /// 给玩家发送带物品的邮件
        /// type 邮箱类型 【 1系统 2好友】
        /// title 邮箱标题
        /// content 内容
        /// goods 物品list|id
        /// num 数量
        /// skill 技能id集合 例如  10000,20000,30000
        /// skillpro 技能几率  10000,5000,1000
        /// 返回id
        /// </summary>
        public int PushGoodsInMail(int type, string title, string content, string goods, int num, string skill, string skillpro)
        {
            JsonData insert = new JsonData();
            int id = GetAutoId("mail");
            insert["id"] = id;
            insert["player_id"] = PLAYER_ID;
            insert["type"] = type;
            insert["title"] = title;
            insert["content"] = content;
            if (!empty(goods))
            {
                insert["award"] = goods + "|" + num;
            }
            else
            {
                insert["award"] = string.Empty;
            }
            insert["skill"] = skill;
            insert["skillpro"] = skillpro;
            insert["state"] = C("MAIL_NEW");
            insert["sendtime"] = time();
            insert["gottime"] = 0;
            M("mail").add(insert);
            M("mail").save();
            return id;
        }

        /// <summary>
        /// Finds a row by its row id, whereas GetPlayerGoodsByGoodsId matches the definition id.
        /// </summary>
        protected JsonData getPlayerGoodsInfo(int gid)
        {
            JsonData where = new JsonData();
            where["id"] = gid;
            return M("goods").@where(where).find();
        }

        protected MData getPlayerGoodsList(List<int> arr)
        {
            return getListByIds("goods", "id", arr);
        }

        protected MData getPlayerSkillList(List<int> arr)
        {
            return getListByIds("skill", "id", arr);
        }

        /// <summary>
        /// Scans the whole table and keeps rows whose field, parsed with int.Parse, appears in
        /// idsArr. Rows come out in table order. Every row must hold that field as an integer or
        /// the scan throws. Repeated ids in idsArr do not repeat rows.
        /// </summary>
        protected MData getListByIds(string table, string fieldname, List<int> idsArr)
        {
            MData returnData = new MData();
            MData allData = M(table);
            for (int i = 0; i < allData.Count; i++)
            {
                JsonData item = allData[i];
                int itemVal = int.Parse(item[fieldname].ToString());
                if (idsArr.Contains(itemVal))
                {
                    returnData.Add(item);
                }
            }
            return returnData;
        }

        /// <summary>
        /// Copies each key of data onto the row with this id, overwriting or adding fields, then
        /// saves. data must be a JSON object, and gid must name an existing row.
        /// </summary>
        protected void UpdatePlayerGoodsInfo(int gid, JsonData data)
        {
            JsonData playerGoods = getPlayerGoodsInfo(gid);
            foreach (DictionaryEntry de in (IDictionary)data)
            {
                playerGoods[de.Key.ToString()] = (JsonData)de.Value;
            }
            M("goods").save();
        }

        /// <summary>
        ///  销毁物品
        /// </summary>
        /// <param name="gid">物品的ID</param>
        protected void delete_goods(int gid)
        {
            JsonData data = getPlayerGoodsInfo(gid);
            data["location"] = C("DELETE");
            M("goods").save();
        }

        /// <summary>
        /// Adds a skill row with a fresh skill id but does not save the skill table. Goods store
        /// this row id as skillId, and CalculatePlayer matches against it.
        /// </summary>
        protected int addPlayerSkill(int player_id, int skillId, int level, int status)
        {
            JsonData skill = new JsonData();
            int id = GetAutoId("skill");
            skill["id"] = id;
            skill["player_id"] = player_id;
            skill["skill_id"] = skillId;
            skill["level"] = level;
            skill["status"] = status;
            M("skill").add(skill);
            return id;
        }

        /// <summary>
        /// 获取玩家的属性并且写入
        /// </summary>
        public void CalculatePlayer()
        {
            JsonData data = new JsonData();
            // A missing level reads as 0 and is looked up as level 0.
            MPlayerLevelAndExp itemPlayerBaseAttributVO = BralaVio.FightCorpse.Common.EquipManager.Instance.GetMPlayerLevelAndExp(intval(PLAYER_INFO["level"]));
            data["max_energy"] = itemPlayerBaseAttributVO.energy;
            data["hp"] = itemPlayerBaseAttributVO.hp;
            data["hp_lim"] = itemPlayerBaseAttributVO.hp;
            data["def"] = itemPlayerBaseAttributVO.def;
            data["hit"] = itemPlayerBaseAttributVO.hit;
            data["dodge"] = itemPlayerBaseAttributVO.dodge;
            data["crit"] = itemPlayerBaseAttributVO.crit;
            data["ten"] = itemPlayerBaseAttributVO.ten;
            data["speed"] = itemPlayerBaseAttributVO.speed;
            data["attack"] = itemPlayerBaseAttributVO.attack;
            data["weapon_speed"] = itemPlayerBaseAttributVO.weapon_speed;
            data["att_distan"] = itemPlayerBaseAttributVO.att_distan;
            data["penetration"] = itemPlayerBaseAttributVO.penetration;
            data["bullet_num"] = itemPlayerBaseAttributVO.bullet_num;
            data["reload_speed"] = itemPlayerBaseAttributVO.reload_speed;
            data["crit_hurt"] = itemPlayerBaseAttributVO.crit_hurt;
            data["exp_get"] = itemPlayerBaseAttributVO.exp_get;
            data["euip_drop"] = itemPlayerBaseAttributVO.euip_drop;
            data["glod_get"] = itemPlayerBaseAttributVO.glod_get;
            data["skill_cd"] = itemPlayerBaseAttributVO.skill_cd;
            data["skill_effct_delay"] = itemPlayerBaseAttributVO.skill_effct_delay;
            data["skill_tigger"] = itemPlayerBaseAttributVO.skill_tigger;
            data["skill_effect_anti"] = itemPlayerBaseAttributVO.skill_effect_anti;
            data["tjbq_anti"] = itemPlayerBaseAttributVO.tjbq_anti;
            data["wxcfq_anti"] = itemPlayerBaseAttributVO.wxcfq_anti;
            data["sdq_anti"] = itemPlayerBaseAttributVO.sdq_anti;
            data["jjbq_anti"] = itemPlayerBaseAttributVO.jjbq_anti;
            data["cfq_anti"] = itemPlayerBaseAttributVO.cfq_anti;
            data["qjq_anti"] = itemPlayerBaseAttributVO.qjq_anti;

            //循环正常使用的道具
            JsonData where = new JsonData();
            where["location"] = C("ON_EQUIP");
            where["num"] = 1;
            MData equipNormalGoods = M("goods").@where(where).select();
            //已装备道具的ID
            List<int> equipPartArr = new List<int>();
            //顿命技能
            List<int> resSkillArr = new List<int>();
            //插入孔的部分
            List<int> equipHolesArr = new List<int>();
            // Because 0 is in this list, attribute rows whose gid reads as 0 also count as
            // equipped in the polish step.
            equipPartArr.Add(0);
            for (int i = 0; i < equipNormalGoods.Count; i++)
            {
                JsonData tmpGoodsItemJosn = equipNormalGoods[i];
                // Each BASE_FIELD stat of the item is added to the running total, creating the key
                // at 0 if the level data lacked it. Missing item stats count as 0.
                foreach (string baseFieldString in BASE_FIELD)
                {
                    if (!((IDictionary)data).Contains(baseFieldString))
                    {
                        ((IDictionary)data).Add(baseFieldString, 0);
                    }
                    data[baseFieldString] = intval(data[baseFieldString]) + intval(tmpGoodsItemJosn[baseFieldString]);
                }
                // Row ids of equipped goods are collected so the polish step can tell which
                // attribute rows belong to worn items.
                equipPartArr.Add(intval(tmpGoodsItemJosn["id"]));
                if (intval(tmpGoodsItemJosn["skillId"]) != 0)
                {
                    resSkillArr.Add(intval(tmpGoodsItemJosn["skillId"]));
                }
                //如果有插口将插口里面的镶嵌的什么的取出来
                string[] holesArr = explode('|', tmpGoodsItemJosn["holes"].ToString());
                foreach (string holesItem in holesArr)
                {
                    if (intval(holesItem) != 0)
                    {
                        //插入一个插口已经镶嵌上的物品ID
                        equipHolesArr.Add(intval(holesItem));
                    }
                }
            }
            //计算百分比
            foreach (DictionaryEntry de in (IDictionary)PERCENT_FIELD)
            {
                if (!((IDictionary)data).Contains(de.Key.ToString()))
                {
                    ((IDictionary)data).Add(de.Key.ToString(), 0);
                }
                int targetKey = intval(data[de.Value.ToString()]);
                float percentNum = intval(data[de.Key.ToString()]) / (float)intval(C("PERCENT_BASE"));
                //计算出百分比
                data[de.Value.ToString()] = Mathf.CeilToInt(targetKey + percentNum * targetKey);
                data[de.Key.ToString()] = string.Empty;
            }
            // Every key in data, including hp_lim and max_energy, overwrites PLAYER_INFO. Keys not
            // in data are left as they were.
            foreach (DictionaryEntry de in (IDictionary)data)
            {
                PLAYER_INFO[de.Key.ToString()] = (JsonData)de.Value;
            }

            M("player").save();

            //NOTICE 玩家基础属性修改
            MData playerAttribute = M("player_attribute");

            // Every key is counted again from 0, those outside BASE_FIELD too.
            playerAttribute.Clear();
            foreach (string baseFieldString in BASE_FIELD)
            {
                playerAttribute[baseFieldString] = 0;
            }
            //添加 镶嵌上的物品的 属性
            foreach (int goodsTmp in equipHolesArr)
            {
                //根据物品ID获取物品属性
                where = new JsonData();
                where["id"] = goodsTmp;
                // The row is used without a null check, so every id in holes must name an existing
                // goods row. Socketed items add their BASE_FIELD stats and their skill.
                JsonData goodsInfoData = M("goods").@where(where).find();
                //把物品的属性加入到已有属性上去
                foreach (string baseFieldString in BASE_FIELD)
                {
                    playerAttribute[baseFieldString] = intval(playerAttribute[baseFieldString]) + intval(goodsInfoData[baseFieldString]);
                }
                if (intval(goodsInfoData["skillId"]) != 0)
                {
                    resSkillArr.Add(intval(goodsInfoData["skillId"]));
                }
            }
            where = new JsonData();
            where["type"] = C("GOODS_ATT_POLISH");
            MData goodsAttData = M("goods_attribute");
            MData goodsPolishAttribute = new MData();
            for (int i = 0; i < goodsAttData.Count; i++)
            {
                JsonData goodsAttDataItem = goodsAttData[i];
                int goods_id = intval(goodsAttDataItem["gid"]);
                // Both polish and drop rows count when their gid is an equipped row id. type is
                // compared as text with the config strings for GOODS_ATT_POLISH and
                // GOODS_ATT_DROP.
                if ((goodsAttDataItem["type"].ToString() == C("GOODS_ATT_POLISH")) || (goodsAttDataItem["type"].ToString() == C("GOODS_ATT_DROP")))
                {
                    if (equipPartArr.Contains(goods_id))
                    {
                        goodsPolishAttribute.Add(goodsAttDataItem);
                    }
                }
            }

            for (int i = 0; i < goodsPolishAttribute.Count; i++)
            {
                JsonData tmpAttFieldValue = goodsPolishAttribute[i];
                string fieldname = tmpAttFieldValue["fieldname"].ToString();
                // A t_ name adds a share of the total computed above: ceil(value / PERCENT_BASE *
                // data[stat]). For example, t_attack 500 on attack 200 adds 10 to player_attribute
                // attack.
                if (((IDictionary)PERCENT_FIELD).Contains(fieldname))
                {
                    string fieldValue = PERCENT_FIELD[fieldname].ToString();
                    playerAttribute[fieldValue] = intval(playerAttribute[fieldValue]) + Mathf.CeilToInt((intval(tmpAttFieldValue["fieldvalue"]) / (float)intval(C("PERCENT_BASE"))) * intval(data[fieldValue]));
                }
                else
                {
                    // Flat polish and drop attributes are added as they are. Keys outside
                    // BASE_FIELD are created on first use in each recalculation.
                    if (!((IDictionary)playerAttribute).Contains(fieldname))
                    {
                        ((IDictionary)playerAttribute).Add(fieldname, 0);
                    }
                    playerAttribute[fieldname] = intval(playerAttribute[fieldname]) + intval(tmpAttFieldValue["fieldvalue"]);
                }
            }
            M("player_attribute").save();

            //所有顿命技能设置为未激活
            goodsAttData = M("skill");
            for (int i = 0; i < goodsAttData.Count; i++)
            {
                JsonData tmpSkillItem = goodsAttData[i];
                int tmpSkillNum = intval(tmpSkillItem["id"]);
                if (resSkillArr.Contains(tmpSkillNum))
                {
                    tmpSkillItem["status"] = 1;
                }
                else
                {
                    tmpSkillItem["status"] = 0;
                }
            }
            M("skill").save();
        }

        /// <summary>
        /// Returns every goods row whose location matches the given code.
        /// </summary>
        protected JsonData getGoodsByLocation(int location)
        {
            JsonData where = new JsonData();
            where["location"] = location;
            return M("goods").@where(where).select();
        }

        /// <summary>
        /// Each op entry is "key" or "key|value...", where everything after the first "|" stays in
        /// value, so "qianghuadengji|3|2|10" gives value "3|2|10". Each player_task row with that
        /// op that is not yet at TASK_AWARD is advanced by that op's rule. A row reaching its
        /// target gets TASK_FINISH, and changed rows are collected. The table is saved only when
        /// something changed, and the collected rows are returned.
        /// </summary>
        public JsonData CheckTask(string[] op_arr)
        {
            MData taskProData = new MData();
            foreach (string op_info in op_arr)
            {
                string op_key = string.Empty;
                string op_value = string.Empty;
                if (op_info.IndexOf("|") > 0)
                {
                    string[] opArr = op_info.Split('|');
                    op_key = opArr[0];
                    for (int i = 1; i < opArr.Length; i++)
                    {
                        if (i == 1)
                        {
                            op_value = opArr[i];
                        }
                        else
                        {
                            op_value += "|" + opArr[i];
                        }
                    }
                }
                else
                {
                    op_key = op_info;
                }
                JsonData where = new JsonData();
                where["op"] = op_key;
                int num = 0;
                MData taskProDataChuanR = M("player_task").@where(where).select();
                for (int index = 0; index < taskProDataChuanR.Count; index++)
                {
                    JsonData proDataItem = taskProDataChuanR[index];
                    if (intval(proDataItem["state"]) == intval(C("TASK_AWARD")))
                    {
                        continue;
                    }
                    // condition is the task's "|"-separated definition. The cases below read fixed
                    // positions of it, so each row's condition must have enough fields for its op.
                    string[] condition = explode('|', proDataItem["condition"]);
                    switch (op_key)
                    {
                        case "guanka"://副本挑战 
                        case "jineng"://释放某技能次数 
                        case "youqingzhi"://获得游戏
                        case "jingjichang"://竞技场胜利 
                        case "wuxiantiaozhan"://无限挑战 
                        case "damo"://大魔挑战 
                        case "nenglitisheng"://战力提升
                        case "haoyouzhandou"://好友活动 
                        case "jingjichangliansheng"://竞技场连胜 
                        case "hecheng"://装备合成
                        case "shangchenggoumai"://通过商城购买物品 
                        case "rongyuduihuan"://荣誉兑换 
                        case "shilianchou"://十连抽
                        case "qianghua"://强化装备 
                        case "zhuangbeifenjie"://装备分解 
                            // Counting ops add 1 per call and cap at total_num, so num 4 with
                            // total 5 becomes 5 and TASK_FINISH. Rows already finished but not
                            // awarded are processed again and returned again.
                            num = intval(proDataItem["num"]) + 1;
                            if (num >= intval(proDataItem["total_num"]))
                            {
                                num = intval(proDataItem["total_num"]);
                                proDataItem["state"] = C("TASK_FINISH");
                            }
                            proDataItem["num"] = num;
                            taskProData.Add(proDataItem);
                            break;
                        case "chouka":
                            // Adds the count carried in the value, so "chouka|10" adds 10.
                            num = intval(proDataItem["num"]) + intval(op_value);
                            if (num >= intval(proDataItem["total_num"]))
                            {
                                num = intval(proDataItem["total_num"]);
                                proDataItem["state"] = C("TASK_FINISH");
                            }
                            proDataItem["num"] = num;
                            taskProData.Add(proDataItem);
                            break;
                        case "qianghuadengji"://装备强化到指定等级 
                            {
                                string[] qianghuadengjiCondition = explode('|', op_value);
                                // Value fields 0 and 1 must equal condition fields 2 and 3.
                                // Progress is then set, not added, to value field 2 and capped at
                                // total_num.
                                if (qianghuadengjiCondition[0] == condition[2] && qianghuadengjiCondition[1] == condition[3])
                                {
                                    num = intval(qianghuadengjiCondition[2]);
                                    if (num >= intval(proDataItem["total_num"]))
                                    {
                                        num = intval(proDataItem["total_num"]);
                                        proDataItem["state"] = C("TASK_FINISH");
                                    }
                                    proDataItem["num"] = num;
                                    taskProData.Add(proDataItem);
                                }
                                break;
                            }

                        case "jinengdengji"://技能升级到指定等级 
                            {
                                string[] jinengdengji = explode('|', op_value);
                                // Finishes when condition field 1 equals the skill in value field
                                // 0 and value field 1 is at least the level in condition field 2.
                                if (condition[1] == jinengdengji[0] && intval(condition[2]) <= intval(jinengdengji[1]))
                                {
                                    proDataItem["num"] = 1;
                                    proDataItem["state"] = C("TASK_FINISH");
                                    taskProData.Add(proDataItem);
                                }
                                break;
                            }
                        case "wanchengquyu"://完成指定区域 
                            {
                                string[] wanChengZhiDingQuYu = explode('|', op_value);
                                // Same rule as the skill case: condition field 1 must equal value
                                // field 0, and value field 1 must reach condition field 2.
                                if (condition[1] == wanChengZhiDingQuYu[0] && intval(condition[2]) <= intval(wanChengZhiDingQuYu[1]))
                                {
                                    proDataItem["num"] = 1;
                                    proDataItem["state"] = C("TASK_FINISH");
                                    taskProData.Add(proDataItem);
                                }
                                break;
                            }

                        case "damopinzhi"://大魔击退指定品质个数 
                            {
                                // The whole value is parsed as one number, so the op must carry a
                                // single number after the key.
                                if (intval(op_value) >= intval(condition[1]))
                                {
                                    proDataItem["num"] = 1;
                                    proDataItem["state"] = C("TASK_FINISH");
                                    taskProData.Add(proDataItem);
                                }
                                break;
                            }

                        case "wanmeitongguan"://完美通关诺狄亚 
                            {
                                // Finishes only when no player_map row for the city in condition
                                // field 1 has star_1, star_2 or star_3 below 3. A city with no
                                // rows at all also passes.
                                MData playerMaps = M("player_map");
                                MData doNotMeetData = new MData();
                                for (int i = 0; i < playerMaps.Count; i++)
                                {
                                    JsonData MapItem = playerMaps[i];
                                    if (intval(MapItem["city_id"]) == intval(condition[1]))
                                    {
                                        if (intval(MapItem["star_1"]) < 3 || intval(MapItem["star_2"]) < 3 || intval(MapItem["star_3"]) < 3)
                                        {
                                            doNotMeetData.Add(MapItem);
                                        }
                                    }
                                }
                                if (doNotMeetData.Count < 1)
                                {
                                    proDataItem["num"] = 1;
                                    proDataItem["state"] = C("TASK_FINISH");
                                    taskProData.Add(proDataItem);
                                }
                                break;
                            }

                        case "goods":
                            {
                                where.Clear();
                                // When fields 1 and 2 are both positive, the filter is type and
                                // subtype. When only subtype is 0, it is type alone. Otherwise it
                                // is goods_id from field 3. Star comes from field 4 and is set to
                                // null when 0. Unlike the other cases, this row is returned even
                                // when unfinished.
                                if (intval(condition[1]) > 0 && intval(condition[2]) > 0)
                                {
                                    where["type"] = condition[1];
                                    where["subtype"] = condition[2];
                                    where["star"] = condition[4];
                                }
                                else
                                    if (intval(condition[1]) > 0 && intval(condition[2]) == 0)
                                    {
                                        where["type"] = condition[1];
                                        where["star"] = condition[4];
                                    }
                                    else
                                    {
                                        where["goods_id"] = condition[3];
                                        where["star"] = condition[4];
                                    }

                                if (intval(condition[4]) == 0)
                                {
                                    where["star"] = null;
                                }
                                MData goods = M("goods").@where(where).select();
                                if (goods.Count >= intval(condition[5]))
                                {
                                    proDataItem["num"] = goods.Count;
                                    proDataItem["state"] = C("TASK_FINISH");
                                }
                                taskProData.Add(proDataItem);
                                break;
                            }
                        case "wxtzwave":
                        case "wxtzscore":
                            {
                                // Finishes once the value reaches condition field 1.
                                if (intval(condition[1]) <= intval(op_value))
                                {
                                    proDataItem["num"] = 1;
                                    proDataItem["state"] = C("TASK_FINISH");
                                    taskProData.Add(proDataItem);
                                }
                                break;
                            }

                    }
                }
            }

            if (taskProData.Count > 0)
            {
                M("player_task").save();
            }
            return taskProData;
        }

        /// <summary>
        /// Appends a log row without saving. CheckNewStep clears and saves this table in its
        /// NEW_STEP_END branch.
        /// </summary>
        public void AddNewStepLog(int step, int type, string content)
        {
            JsonData newstepData = new JsonData();
            newstepData["step"] = step;
            newstepData["type"] = type;
            newstepData["content"] = content;
            M("player_newstep_log").@add(newstepData);
        }

        public void CheckNewStep(string step)
        {
            CheckNewStep(intval(step));
        }

        //检查新手步骤是否完成
        public void CheckNewStep(int step)
        {
            if (intval(PLAYER_INFO["newstep"]) == intval(C("NEW_STEP_END")))
            {
                return;
            }
            if (intval(PLAYER_INFO["newstep"]) < step)
            {
                PLAYER_INFO["newstep"] = step;
            }
            else
                if (step == intval(C("NEW_STEP_END")))
                {
                    PLAYER_INFO["newstep"] = step;
                    MData logModle = M("player_newstep_log");
                    logModle.Clear();
                    M("player_newstep_log").save();
                }
            M("player").save();
        }

        //根据开始时间和结束时间，计算出来 天，小时，分钟，秒
        public JsonData timediff(int begin_time, int end_time)
        {
            int timediffNum = intval(end_time) - intval(begin_time);
            int day = Mathf.CeilToInt(timediffNum / 86400f);
            int hour = Mathf.CeilToInt(timediffNum / 3600f);
            int min = Mathf.CeilToInt(timediffNum / 60f);
            int sec = timediffNum;
            JsonData data = new JsonData();
            data["day"] = day;
            data["hour"] = hour;
            data["min"] = min;
            data["sec"] = sec;
            return data;
        }

        //设置玩家的基本信息
        public void SendPlayerInfo()
        {
            // As at the login, the reply's energy_time is the seconds until the next energy point;
            // the saved row keeps the time stamp it counts from.
            JsonData playerInfo = ReSetData(getPlayerInfo());
            // EnergyTime is treated as minutes per point, so multiplying by 60 gives seconds. It
            // must not be 0, because it is used as a divisor below.
            int energyTime = MapManager.Instance.EnergyTime() * 60;
            int sec = (int)time() - intval(PLAYER_INFO["energy_time"]);
            // sec % energyTime is the time already spent on the current point. At 300 s per point
            // with 700 s elapsed, 700 % 300 = 100, so 200 s remain. A full pool reports 0.
            playerInfo["energy_time"] = intval(PLAYER_INFO["energy"]) < intval(PLAYER_INFO["max_energy"]) ? energyTime - sec % energyTime : 0;
            RETURN_DATA["playerinfo"] = playerInfo;
        }

        /// <summary>
        /// Returns the cached player table itself with weapon, cloth, equip and addtion_attribute
        /// written onto it, so these keys also stay on PLAYER_INFO. Equipped rows are sorted into
        /// slots by type and subtype. When several rows fit one slot, the last in the list wins.
        /// </summary>
        public JsonData getPlayerInfo()
        {
            MData player = M("player");
            JsonData where = new JsonData();
            where["location"] = C("ON_EQUIP");
            MData goodslist = M("goods").@where(where).select();
            MData equipment = new MData();
            MData weapon = new MData();
            weapon["gunbody"] = "0";
            weapon["buttstock"] = "0";
            weapon["finderadapter"] = "0";
            weapon["sagging"] = "0";
            weapon["cartridge"] = "0";
            weapon["muffler"] = "0";
            weapon["guardtimber"] = "0";
            weapon["parts"] = string.Empty;
            string cloth = "0";
            for (int i = 0; i < goodslist.Count; i++)
            {
                JsonData goodsItem = goodslist[i];
                // Type 1 with subtype 100 to 105 is the gun body, and its parts field becomes the
                // weapon's parts. The other weapon slots stay "0".
                if (intval(goodsItem["type"]) == 1 && intval(goodsItem["subtype"]) > 99 && intval(goodsItem["subtype"]) < 106)
                {
                    weapon["gunbody"] = goodsItem["goods_id"];
                    weapon["parts"] = goodsItem["parts"];
                }
                else
                    if (goodsItem["type"].ToString() == "5" && goodsItem["subtype"].ToString() == "6")
                    {
                        cloth = goodsItem["goods_id"].ToString();
                    }
                    else
                        if (goodsItem["type"].ToString() == "2" && goodsItem["subtype"].ToString() == "0")
                        {
                            equipment["hat"] = goodsItem["goods_id"];
                        }
                        else
                            if (goodsItem["type"].ToString() == "6")
                            {
                                equipment["cloth"] = goodsItem["goods_id"];
                            }
                            else
                                if (goodsItem["type"].ToString() == "7")
                                {
                                    equipment["pants"] = goodsItem["goods_id"];
                                }
                                else
                                    if (goodsItem["type"].ToString() == "8")
                                    {
                                        equipment["shoes"] = goodsItem["goods_id"];
                                    }
            }
            player["weapon"] = weapon;
            player["cloth"] = cloth;
            player["equip"] = equipment;
            // This is the player_attribute table object that CalculatePlayer rebuilds.
            player["addtion_attribute"] = M("player_attribute");
            return player;

        }

        //获取自增长的ID
        public int GetAutoId(string name)
        {
            MData autoIdData = M("autoId");
            if (!((IDictionary)autoIdData).Contains(name))
            {
                ((IDictionary)autoIdData).Add(name, 0);
            }
            int autoId = intval(autoIdData[name]) + 1;
            autoIdData[name] = autoId;
            autoIdData.save();
            return autoId;
        }

        //判断是否在一个数组中
        protected bool in_array(int item, string[] arr)
        {
            return in_array(item.ToString(), arr);
        }

        //判断某个字符串 是否在一个数组中
        protected bool in_array(string item, string[] arr)
        {
            foreach (string s in arr)
            {
                if (item.ToLower() == s.ToLower())
                {
                    return true;
                }
            }
            return false;
        }



        //检查玩家的等级，升级需要的经验 
        protected void CheckPlayerLevelUp(JsonData playerData)
        {
            if (intval(playerData["level"]) >= 100)
            {
                return;
            }
            if (intval(playerData["exp"]) >= intval(playerData["exp_lim"]))
            {
                playerData["level"] = intval(playerData["level"]) + 1;

                MPlayerLevelAndExp itemPlayerBaseAttributVO = BralaVio.FightCorpse.Common.EquipManager.Instance.GetMPlayerLevelAndExp(intval(playerData["level"]));
                playerData["max_energy"] = itemPlayerBaseAttributVO.energy;
                playerData["level"] = itemPlayerBaseAttributVO.level;//因为最大等级小于100
                playerData["exp"] = intval(playerData["exp"]) - intval(playerData["exp_lim"]);
                if (intval(playerData["exp"]) < 0)
                {
                    playerData["exp"] = 0;
                }
                playerData["exp_lim"] = itemPlayerBaseAttributVO.exp;
                if (intval(playerData["energy"]) < intval(playerData["max_energy"]))
                {
                    playerData["energy"] = playerData["max_energy"];
                }
                // Recurses once per level gained, in case the carried exp already reaches the new
                // limit.
                CheckPlayerLevelUp(playerData);
            }
        }




    }
}
