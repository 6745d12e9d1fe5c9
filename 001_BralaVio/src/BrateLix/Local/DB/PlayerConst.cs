/*
 * Lists the column names of the player table as string constants, so code that reads or writes a
 * player row names each column through one shared key. Each value is exactly the text after the
 * Filed_ prefix, spelling included. The value, not the identifier, is what matches a stored
 * column, so changing a string loses the link to rows already stored.
 */
namespace BrateLix.Local.db
{
    /// <summary>
    /// Fields of the player table.
    /// </summary>
    public class PlayerConst
    {
        /// <summary>
        /// id is the player row's own key; accid, accname and sn use the same strings as the
        /// matching UserConst fields, so the same key names appear in both tables.
        /// </summary>
        public const string Filed_id = "id";
        public const string Filed_accid = "accid";
        public const string Filed_accname = "accname";
        public const string Filed_sn = "sn";
        public const string Filed_level = "level";
        public const string Filed_career = "career";
        public const string Filed_sex = "sex";
        public const string Filed_nickname = "nickname";
        /// <summary>
        /// Time columns are spread over the class: reg_time, last_login_time and tried_time here,
        /// energy_time with the energy pair, and prev_login_time and last_action_time further down.
        /// </summary>
        public const string Filed_reg_time = "reg_time";
        public const string Filed_last_login_time = "last_login_time";
        public const string Filed_tried = "tried";
        public const string Filed_tried_time = "tried_time";
        public const string Filed_energy = "energy";
        public const string Filed_max_energy = "max_energy";
        public const string Filed_energy_time = "energy_time";
        public const string Filed_status = "status";
        /// <summary>
        /// gold, cash, love and honour are the balances that other commands pick by a type number:
        /// the bet command's kinds are gold, cash and love, and the shop buys with honour or cash.
        /// </summary>
        public const string Filed_gold = "gold";
        public const string Filed_cash = "cash";
        public const string Filed_exp = "exp";
        public const string Filed_exp_lim = "exp_lim";
        /// <summary>
        /// From hp down to the six _anti columns are the fighting stats; hp and mp each have a
        /// matching _lim column of their own.
        /// </summary>
        public const string Filed_hp = "hp";
        public const string Filed_mp = "mp";
        public const string Filed_hp_lim = "hp_lim";
        public const string Filed_mp_lim = "mp_lim";
        public const string Filed_def = "def";
        public const string Filed_hit = "hit";
        public const string Filed_dodge = "dodge";
        public const string Filed_crit = "crit";
        public const string Filed_ten = "ten";
        public const string Filed_speed = "speed";
        public const string Filed_attack = "attack";
        public const string Filed_weapon_speed = "weapon_speed";
        public const string Filed_att_distan = "att_distan";
        public const string Filed_penetration = "penetration";
        public const string Filed_ant_penetration = "ant_penetration";
        public const string Filed_bullet_num = "bullet_num";
        public const string Filed_reload_speed = "reload_speed";
        public const string Filed_crit_hurt = "crit_hurt";
        public const string Filed_exp_get = "exp_get";
        public const string Filed_euip_drop = "euip_drop";
        public const string Filed_glod_get = "glod_get";
        public const string Filed_skill_cd = "skill_cd";
        public const string Filed_skill_effct_delay = "skill_effct_delay";
        public const string Filed_skill_tigger = "skill_tigger";
        public const string Filed_skill_effect_anti = "skill_effect_anti";
        public const string Filed_tjbq_anti = "tjbq_anti";
        public const string Filed_wxcfq_anti = "wxcfq_anti";
        public const string Filed_sdq_anti = "sdq_anti";
        public const string Filed_jjbq_anti = "jjbq_anti";
        public const string Filed_cfq_anti = "cfq_anti";
        public const string Filed_qjq_anti = "qjq_anti";
        public const string Filed_love = "love";
        public const string Filed_cell_num = "cell_num";
        /// <summary>
        /// arena_score, arena_rank and arena_max_num, together with the two _open columns
        /// challeng_open and arena_open, hold the arena and challenge state.
        /// </summary>
        public const string Filed_arena_score = "arena_score";
        public const string Filed_arena_rank = "arena_rank";
        public const string Filed_challeng_open = "challeng_open";
        public const string Filed_arena_open = "arena_open";
        public const string Filed_arena_max_num = "arena_max_num";
        public const string Filed_prev_login_time = "prev_login_time";
        public const string Filed_last_action_time = "last_action_time";
        public const string Filed_last_login_ip = "last_login_ip";
        public const string Filed_honour = "honour";
        public const string Filed_cloth = "cloth";
        public const string Filed_newstep = "newstep";
        public const string Filed_weapon = "weapon";
        public const string Filed_equip = "equip";
        public const string Filed_addtion_attribute = "addtion_attribute";
    }
}
