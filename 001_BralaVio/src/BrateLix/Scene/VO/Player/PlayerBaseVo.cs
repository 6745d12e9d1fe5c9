/*
 * Carries one player's whole record: identity, currencies, progress, combat stats, equipped gear
 * ids, and the lists of goods and skills. It extends LiveThingVo, so the hp that Character.OnHited
 * lowers and the hp and maxHp that RoleManager.ResetPlayerData copies between sit in the base type
 * beside these fields.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.VO.Net;

namespace BrateLix.Scene.VO.Player
{
    /// <summary>
    /// A player as read from a reply's playerinfo or userinfo. The rates (penetration, crit_hurt,
    /// exp_get ... qjq_anti) are fractions, the server's value divided by 10000; weapon_speed is
    /// 60 divided by the server's value. attributeVo holds the bonus of equipment and polish.
    /// </summary>
    public class PlayerBaseVo : LiveThingVo
    {
        public int id;
        public string name = string.Empty;
        public int sex;
        public int career;
        public int level;
        public int exp;
        public int maxExp;
        public int gold;
        public int cash;
        public int love;
        public int honour;
        public int cell_num;
        public int tried;
        public int energy;
        public int max_energy;
        public int energy_time;
        public int arena_score;
        public int arena_rank;
        public int arena_max_num;
        public int newstep;
        public int xslb;

        public int hit;
        public int dodge;
        public int crit;
        public int ten;
        public int speed;
        /// <summary>
        /// It is a float because it holds a quotient. For example, a server value of 30 is stored
        /// as 2.
        /// </summary>
        public float weapon_speed;
        public int att_distan;
        /// <summary>
        /// A server value of 2500 is stored here as 0.25.
        /// </summary>
        public float penetration;
        public float ant_penetration;
        public int bullet_num;
        public int reload_speed;
        public float crit_hurt;
        public float exp_get;
        public float euip_drop;
        public float glod_get;
        /// <summary>
        /// This is a float, while PlayerAttributeVo.skill_cd stays an int as sent, so adding the
        /// two needs a conversion.
        /// </summary>
        public float skill_cd;
        public float skill_effct_delay;
        public float skill_tigger;
        public float skill_effect_anti;
        public float tjbq_anti;
        public float wxcfq_anti;
        public float sdq_anti;
        public float jjbq_anti;
        public float cfq_anti;
        public float qjq_anti;

        //时装
        public int Cloth;
        //枪身及配件的物品id
        public int gunBodyId;
        /// <summary>
        /// Item ids of the gun's attachments, read the same way as gunBodyId.
        /// </summary>
        public int buttstockId;
        public int finderAdapterId;
        public int saggingId;
        public int cartridgeId;
        public int mufflerId;
        public int guardTimberId;

        /// <summary>
        /// Created empty, so a fresh record reads zero bonuses instead of null.
        /// </summary>
        public PlayerAttributeVo attributeVo = new PlayerAttributeVo();
        /// <summary>
        /// Both lists start empty, so a record built without goods or skills iterates as zero
        /// items.
        /// </summary>
        public List<GoodsInfo> goodsList = new List<GoodsInfo>();
        public List<SkillVo> skillList = new List<SkillVo>();
    }
}
