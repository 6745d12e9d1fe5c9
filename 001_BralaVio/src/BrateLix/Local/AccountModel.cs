/*
 * Serves the account commands 9000, 10000 and 10003 against locally stored tables. It returns or
 * first creates the user record, builds the login reply for an existing player, and creates a new
 * role. HandleCMD picks the handler by command code. Each handler fills the inherited RETURN_DATA,
 * which HandleCMD then turns into the returned string. OnLogin also extends the inherited
 * PLAYER_INFO with derived weapon, clothing and attribute data, and gathers goods, skill, shop,
 * map, task, mail and check-in data by creating the other models. CreateRole saves the player row
 * before giving goods and setting up map and tasks through models that receive PLAYER_ID.
 */
using BrateLix.Net.Command;
using BrateLix.Local.db;
using System.Net.Sockets;
using BrateLix.Local.DB;
using LitJson;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Role;

using BrateLix.Scene.Map;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.Mail;
using BralaVio.FightCorpse.VO.Player;


namespace BrateLix.Local
{
    /// <summary>
    /// Derives from BaseModle, whose M, C, L, intval, explode, give_goods and HashtableToString
    /// helpers and RETURN_DATA, PLAYER_INFO and PLAYER_ID members are used throughout.
    /// </summary>
    public class AccountModel : BaseModle
    {
        public AccountModel() : base() { }

        /// <summary>
        /// The command code alone chooses both the handler and the cast applied to data, so a data
        /// object of another type makes the cast throw InvalidCastException. An unlisted code runs
        /// no handler and returns RETURN_DATA as it already stands.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {

                case 9000:
                    GetUserAccount((CCMD90000)data);
                    break;
                case 10000:
                    OnLogin((CCMD10000)data);
                    break;
                case 10003:
                    // The JsonData that CreateRole returns is discarded here, so its result
                    // reaches the caller only through RETURN_DATA.
                    CreateRole((CCMD10003)data);
                    break;
                }
                
            // Serialises whatever the handler left in RETURN_DATA, including the user record that
            // GetUserAccount assigns to it wholesale.
            return HashtableToString(RETURN_DATA);
        }
        /**
		 * 获取用户信息
		 */

        private void GetUserAccount(CCMD90000 data)
        {
            
            // Loads the user table record. On the first call it is empty, so a new row is filled
            // with accid and sn of 0 and data.idfa as both name and key, then saved. Later calls
            // find that row and return it unchanged, so a different idfa does not replace the
            // stored one.
            MData user = M(TableName.user);
            if (user.IsNull)
            {
                user[UserConst.Field_accid] = 0;
                user[UserConst.Field_sn] = 0;
                user[UserConst.Field_accname] = data.idfa;
                user[UserConst.Field_accountkey] = data.idfa;
                user.save();

            }
            // Replaces RETURN_DATA with the user record itself rather than adding a key, so the
            // reply is exactly that row.
            RETURN_DATA = user;
        }

        /**
       * 玩家登录
       */
        private void OnLogin(CCMD10000 data)
        {

            // The rest of this method extends PLAYER_INFO. An empty player table means no role
            // exists yet, and the else branch then answers with only a session id of 0.
            PLAYER_INFO = M(TableName.player);
            // This value is never changed below, so both branches report 0 and the mail model
            // later receives 0 as its PLAYER_ID.
            int session_id = 0;
            if (!PLAYER_INFO.IsNull)
            {
                RETURN_DATA[LoginConst.Field_session_id] = session_id;
                // Passes the stored newstep value, converted by intval, to ClearNewStep.
                ClearNewStep(intval(PLAYER_INFO[PlayerConst.Filed_newstep]));

                //读取配置信息
                RETURN_DATA["hbt"] = C("HEART_BEAT_INTERVAL");
                // The interval settings are copied as C returns them, without intval conversion.
                RETURN_DATA["lot"] = C("OFFLINE_INTERVAL");
                RETURN_DATA["nil"] = C("NOTICE_INTERVAL");

                //计算玩家战斗力
                GoodsModel goodsModel = new GoodsModel();
                // Runs before GetPlayerGoods on the same instance, so the goods are read after the
                // recalculation.
                goodsModel.CalculatePlayer();

                //获取玩家物品信息
                RETURN_DATA[LoginConst.Field_goods] = goodsModel.GetPlayerGoods(); ;
                
                //获取玩家技能信息
                SkillModel skillModel = new SkillModel();
                RETURN_DATA[LoginConst.Field_skills] = skillModel.GetPlayerAllSkill();


                //商店刷新
                ShopModel shopModel = new ShopModel();
                RETURN_DATA[LoginConst.Field_shop] = shopModel.ShopGoods();
                RETURN_DATA[LoginConst.Field_cashshop] = shopModel.CashShopGoods();

                //地图初始化
                FlightModel flightModel = new FlightModel();
                RETURN_DATA[LoginConst.Field_player_map] = flightModel.GetPlayerMap();
                RETURN_DATA[LoginConst.Field_fubenaward] = flightModel.GetAllFuBenAward();
                RETURN_DATA[LoginConst.Field_tujian] = flightModel.GetAllTuJianAward();

                //玩家体力恢复
                JsonData energyJson = flightModel.RestorePlayerEnergy();
                // Only the in-memory PLAYER_INFO takes the restored energy and its timestamp. No
                // save is called for it in this method, and the values reach the client inside
                // playerinfo.
                PLAYER_INFO[PlayerConst.Filed_energy] = energyJson[PlayerConst.Filed_energy];
                PLAYER_INFO[PlayerConst.Filed_energy_time] = energyJson[PlayerConst.Filed_energy_time];


                //获取玩家任务信息
                TaskModel taskModel = new TaskModel();
                RETURN_DATA[LoginConst.Field_task] = taskModel.GetAllTaskInfo();


                //获取玩家邮件信息
                MailModel mailModel = new MailModel();
                // Unlike the other models created here, the mail model gets PLAYER_ID set before
                // it is queried, using session_id.
                mailModel.PLAYER_ID = session_id;
                RETURN_DATA[LoginConst.Field_mail] = mailModel.GetAllMail();

                //签到
                DialyCheckModel dialyCheck = new DialyCheckModel();
                RETURN_DATA[LoginConst.Field_dialycheck] = dialyCheck.GetDialyCheckInfo();


                JsonData json = new JsonData();
                json[GoodsConst.Filed_location] = C("ON_EQUIP");

                // Selects every goods row whose location equals the ON_EQUIP setting.
                // LocalManager.GetPlayerEquipInfo uses the same selection.
                MData equipData = M(TableName.goods).where(json).select();

                // clothForPlayer gets a key only for each slot that a matching item fills, so with
                // nothing equipped it stays empty.
                MData clothForPlayer = new MData();
                MData weaponForPlayer = new MData();
                // Every weapon slot defaults to the string "0" and parts to an empty string. The
                // loop below can only replace gunbody and parts, so the other five slots always
                // reach the client as "0".
                weaponForPlayer["gunbody"] = "0";
                weaponForPlayer["buttstock"] = "0";
                weaponForPlayer["finderadapter"] = "0";
                weaponForPlayer["sagging"] = "0";
                weaponForPlayer["cartridge"] = "0";
                weaponForPlayer["muffler"] = "0";
                weaponForPlayer["guardtimber"] = "0";
                weaponForPlayer[GoodsConst.Filed_parts] = string.Empty;
                string clothType  = "0";
                // Each equipped row goes to the first branch that matches it. A later row of the
                // same kind overwrites an earlier one, so the last match in selection order wins.
                // A row that matches no branch is ignored.
                for (int i = 0; i < equipData.Count; i++)
                {
                    JsonData item = equipData[i];
               
                    
                    // The weapon test converts with intval and accepts type 1 with subtype 100 to
                    // 105. For example, type 1 with subtype 103 sets gunbody to that row's
                    // goods_id and copies its parts. Type 1 with subtype 99 matches no branch and
                    // is skipped.
                    if (intval(item[GoodsConst.Filed_type]) == 1 &&
                        intval(item[GoodsConst.Filed_subtype]) > 99
                        && intval(item[GoodsConst.Filed_subtype]) < 106)
                    {
                        weaponForPlayer["gunbody"] = item[GoodsConst.Filed_goods_id];
                        weaponForPlayer[GoodsConst.Filed_parts] = item[GoodsConst.Filed_parts];
                    }
                    else if (item[GoodsConst.Filed_type].ToString() == "5" &&
                       item[GoodsConst.Filed_subtype].ToString() == "6")
                    {
                        // From this branch on, the tests compare the values' string forms, so only
                        // the exact text matches, such as "5" and "6". This branch stores the
                        // goods_id string in clothType rather than in clothForPlayer.
                        clothType = item[GoodsConst.Filed_goods_id].ToString();
                    }
                    else if (item[GoodsConst.Filed_type].ToString() == "2" &&
                        item[GoodsConst.Filed_subtype].ToString() == "0")
                    {//头
                        clothForPlayer["hat"] = item[GoodsConst.Filed_goods_id];
                    }
                    else if (item[GoodsConst.Filed_type].ToString() == "6")
                    {//衣服
                        // Types 6, 7 and 8 are matched on type alone, whatever the subtype.
                        clothForPlayer["cloth"] = item[GoodsConst.Filed_goods_id];
                    }
                    else if (item[GoodsConst.Filed_type].ToString() == "7")
                    {//裤子
                        clothForPlayer["pants"] = item[GoodsConst.Filed_goods_id];
                    }
                    else if (item[GoodsConst.Filed_type].ToString() == "8")
                    {//鞋子
                        clothForPlayer["shoes"] = item[GoodsConst.Filed_goods_id];
                    }
                }
                // The weapon and equipment maps are stored as nested objects. cloth is stored as
                // the goods_id string, or "0" when no type 5, subtype 6 item is equipped.
                PLAYER_INFO[PlayerConst.Filed_weapon] = weaponForPlayer;
                PLAYER_INFO[PlayerConst.Filed_cloth] = clothType;
                PLAYER_INFO[PlayerConst.Filed_equip] = clothForPlayer;

                // Attaches the whole player_attribute record under the Filed_addtion_attribute
                // key.
                PLAYER_INFO[PlayerConst.Filed_addtion_attribute] = M(TableName.player_attribute);

                // PLAYER_INFO goes into the reply only after all the changes above, so the client
                // sees the restored energy and the derived equipment.
                RETURN_DATA[LoginConst.Field_playerinfo] = PLAYER_INFO;
            }
            else
            {
                RETURN_DATA[LoginConst.Field_session_id] = 0;
            }
        }

        /// <summary>
        /// Starting gold, cash, love, cell count, goods and all level stats come from career 1 and
        /// level 1, whatever data.career is. data.career only picks the starting weapon through
        /// RoleBasicConfig and is echoed in the reply, while the stored career is always 1.
        /// </summary>
        private JsonData CreateRole(CCMD10003 data)
        {
            CareerVO careerBasic = MapManager.Instance.GetCareerInfo(1);
            MPlayerLevelAndExp levelAndExperienceForPlayerLevel = EquipManager.Instance.GetMPlayerLevelAndExp(1);

            int realm = 0;//声望

            // Only an exactly empty nickname is refused; a null or all-space name passes this
            // test. On refusal the reply carries the text L returns, and nothing is saved.
            if (data.nickName == string.Empty)
            {
                RETURN_DATA[LoginConst.Field_info] = L("CREATE_RLOE_FAILED");
                return RETURN_DATA;
            }

            // These are placeholder reply values; the id, status, realm and level keys are written
            // again after the role is saved.
            RETURN_DATA[LoginConst.Field_id] = 0;
            RETURN_DATA[LoginConst.Field_status] = 0;
            RETURN_DATA[LoginConst.Field_realm] = 0;
            RETURN_DATA[LoginConst.Field_level] = 1;
            RETURN_DATA[LoginConst.Field_nickname] = data.nickName;

            int level = 1;
            // exp_lim takes the level-1 record's exp value, while the stored exp starts at 0.
            int exp_lim = levelAndExperienceForPlayerLevel.exp;
            int gold = careerBasic.gold;
            int cash = careerBasic.cash;
            int tried = 100;
            int exp = 0;
            int love = careerBasic.love;
            int cell_num = careerBasic.cell_num;
            int sn = 100;
            int energy = levelAndExperienceForPlayerLevel.energy;

            // hp and hp_lim both take the level-1 hp, so they start equal. energy and max_energy
            // are set equal the same way below.
            int hp = levelAndExperienceForPlayerLevel.hp;
            int hp_lim = levelAndExperienceForPlayerLevel.hp;
            int def = levelAndExperienceForPlayerLevel.def;
            int hit = levelAndExperienceForPlayerLevel.hit;
            int dodge = levelAndExperienceForPlayerLevel.dodge;
            int crit = levelAndExperienceForPlayerLevel.crit;
            int ten = levelAndExperienceForPlayerLevel.ten;
            int speed = levelAndExperienceForPlayerLevel.speed;
            int attack = levelAndExperienceForPlayerLevel.attack;
            int weapon_speed = levelAndExperienceForPlayerLevel.weapon_speed;
            int att_distan = levelAndExperienceForPlayerLevel.att_distan;
            int penetration = levelAndExperienceForPlayerLevel.penetration;
            int bullet_num = levelAndExperienceForPlayerLevel.bullet_num;
            int reload_speed = levelAndExperienceForPlayerLevel.reload_speed;
            int crit_hurt = levelAndExperienceForPlayerLevel.crit_hurt;
            int exp_get = levelAndExperienceForPlayerLevel.exp_get;
            int euip_drop = levelAndExperienceForPlayerLevel.euip_drop;
            int glod_get = levelAndExperienceForPlayerLevel.glod_get;
            int skill_cd = levelAndExperienceForPlayerLevel.skill_cd;
            int skill_effct_delay = levelAndExperienceForPlayerLevel.skill_effct_delay;
            int skill_tigger = levelAndExperienceForPlayerLevel.skill_tigger;
            int skill_effect_anti = levelAndExperienceForPlayerLevel.skill_effect_anti;
            int tjbq_anti = levelAndExperienceForPlayerLevel.tjbq_anti;
            int wxcfq_anti = levelAndExperienceForPlayerLevel.wxcfq_anti;
            int sdq_anti = levelAndExperienceForPlayerLevel.sdq_anti;
            int jjbq_anti = levelAndExperienceForPlayerLevel.jjbq_anti;
            int cfq_anti = levelAndExperienceForPlayerLevel.cfq_anti;
            int qjq_anti = levelAndExperienceForPlayerLevel.qjq_anti;
            int challeng_open = 0;
            int arena_open = 0;


            // Fills the player row field by field. id is written as 0, and reg_time, the login
            // times, the arena values and honour start at 0.
            MData player = M(TableName.player);
            player[PlayerConst.Filed_id] = 0;
            player[PlayerConst.Filed_accid] = data.accid;
            player[PlayerConst.Filed_accname] = data.accname;
            player[PlayerConst.Filed_sn] = sn;
            player[PlayerConst.Filed_level] = level;
            player[PlayerConst.Filed_career] = 1;
            player[PlayerConst.Filed_sex] = data.sex;
            player[PlayerConst.Filed_nickname] = data.nickName;
            player[PlayerConst.Filed_reg_time] = 0;
            player[PlayerConst.Filed_last_login_time] = 0;
            player[PlayerConst.Filed_tried] = 0;
            player[PlayerConst.Filed_tried_time] = 0;
            player[PlayerConst.Filed_energy] = energy;
            player[PlayerConst.Filed_max_energy] = energy;
            player[PlayerConst.Filed_energy_time] = 0;
            player[PlayerConst.Filed_status] = 0;
            player[PlayerConst.Filed_gold] = gold;
            player[PlayerConst.Filed_cash] = cash;
            // This second write of tried replaces the 0 written earlier, so the saved value is
            // 100. tried_time is written as 0 both times.
            player[PlayerConst.Filed_tried] = tried;
            player[PlayerConst.Filed_tried_time] = 0;
            player[PlayerConst.Filed_exp] = exp;
            player[PlayerConst.Filed_exp_lim] = exp_lim;
            player[PlayerConst.Filed_hp] = hp;
            player[PlayerConst.Filed_mp] = 0;
            player[PlayerConst.Filed_hp_lim] = hp_lim;
            player[PlayerConst.Filed_mp_lim] = 0;
            player[PlayerConst.Filed_def] = def;
            player[PlayerConst.Filed_hit] = hit;
            player[PlayerConst.Filed_dodge] = dodge;
            player[PlayerConst.Filed_crit] = crit;
            player[PlayerConst.Filed_ten] = ten;
            player[PlayerConst.Filed_speed] = speed;
            player[PlayerConst.Filed_attack] = attack;
            player[PlayerConst.Filed_weapon_speed] = weapon_speed;
            player[PlayerConst.Filed_att_distan] = att_distan;
            player[PlayerConst.Filed_penetration] = penetration;
            player[PlayerConst.Filed_ant_penetration] = 0;
            player[PlayerConst.Filed_bullet_num] = bullet_num;
            player[PlayerConst.Filed_reload_speed] = reload_speed;
            player[PlayerConst.Filed_crit_hurt] = crit_hurt;
            player[PlayerConst.Filed_exp_get] = exp_get;
            player[PlayerConst.Filed_euip_drop] = euip_drop;
            player[PlayerConst.Filed_glod_get] = glod_get;
            player[PlayerConst.Filed_skill_cd] = skill_cd;
            player[PlayerConst.Filed_skill_effct_delay] = skill_effct_delay;
            player[PlayerConst.Filed_skill_tigger] = skill_tigger;
            player[PlayerConst.Filed_skill_effect_anti] = skill_effect_anti;
            player[PlayerConst.Filed_tjbq_anti] = tjbq_anti;
            player[PlayerConst.Filed_wxcfq_anti] = wxcfq_anti;
            player[PlayerConst.Filed_sdq_anti] = sdq_anti;
            player[PlayerConst.Filed_jjbq_anti] = jjbq_anti;
            player[PlayerConst.Filed_cfq_anti] = cfq_anti;
            player[PlayerConst.Filed_qjq_anti] = qjq_anti;
            player[PlayerConst.Filed_love] = love;
            player[PlayerConst.Filed_cell_num] = cell_num;
            player[PlayerConst.Filed_arena_score] = 0;
            player[PlayerConst.Filed_arena_rank] = 0;
            player[PlayerConst.Filed_challeng_open] = challeng_open;
            player[PlayerConst.Filed_arena_open] = arena_open;
            player[PlayerConst.Filed_arena_max_num] = 0;
            player[PlayerConst.Filed_prev_login_time] = 0;
            player[PlayerConst.Filed_last_action_time] = 0;
            player[PlayerConst.Filed_last_login_ip] = 0;
            player[PlayerConst.Filed_honour] = 0;
            player[PlayerConst.Filed_cloth] = 0;
            player[PlayerConst.Filed_newstep] = 0;

            // The player row is saved before any goods are given or map and task data created.
            // Those later steps read PLAYER_ID from this model.
            player.save();

            // Looks up the starting role by data.career and data.sex. Its weapon is given straight
            // into the ON_EQUIP location with a count of 1, while the career goods below go into
            // IN_BACKPACK.
            RoleVO roleBasic = RoleBasicConfig.Instance.GetBasicRoleById(data.career, data.sex);
            EquipVO weaponBasic = roleBasic.weapon;
            //武器
            give_goods(weaponBasic.basicId.ToString(), C("ON_EQUIP"), 1, 0);

            // careerBasic.goods is a comma-separated list whose entries are either "goodsId" or
            // "goodsId|count". For "101|3,102", goods 101 is given in one call with count 3 and
            // 102 with count 1. A count that intval turns into 0, such as "101|0", is raised to 1,
            // and anything after the count is ignored.
            string[] items = explode(",", careerBasic.goods);
           
            foreach (string itemStr in items)
            {
                string[] item = explode("|", itemStr);
                if (item.Length > 1)
                {
                    give_goods(item[0], C("IN_BACKPACK"),intval(item[1])==0?1: intval(item[1]));
                }
                else
                {
                    give_goods(item[0], C("IN_BACKPACK"), 1);
                }
            }
                      

            //创建地图
            FlightModel flightModel = new FlightModel();
            // Both models get this model's PLAYER_ID before their init calls set up the new
            // player's map and tasks. CalculatePlayer then runs after these and after all starting
            // goods are given.
            flightModel.PLAYER_ID = PLAYER_ID;
            flightModel.InitPlayerMap();

            //初始化任务
            TaskModel taskModel = new TaskModel();
            taskModel.PLAYER_ID = PLAYER_ID;
            taskModel.InitTask();


            //计算玩家战斗力
            CalculatePlayer();


            // Overwrites the placeholders with PLAYER_ID and the final values, and adds career,
            // sex and an empty error string.
            RETURN_DATA[LoginConst.Field_id] = PLAYER_ID;
            RETURN_DATA[LoginConst.Field_status] = 0;
            RETURN_DATA[LoginConst.Field_realm] = realm;

            RETURN_DATA[LoginConst.Field_career] = data.career;
            RETURN_DATA[LoginConst.Field_sex] = data.sex;
            RETURN_DATA[LoginConst.Field_level] = level;
            RETURN_DATA[LoginConst.Field_nickname] = data.nickName;
            RETURN_DATA[LoginConst.Field_error] = (string.Empty);

            return RETURN_DATA;
        }


        /// <summary>
        /// Public, and called from OnLogin with the stored newstep. It compares the step with the
        /// NEW_STEP_FIRST_EQUIP setting converted by intval.
        /// </summary>
        public void ClearNewStep(int step)
        {

            if (step < intval(C("NEW_STEP_FIRST_EQUIP")))
            {
            }
        }
    }
}
