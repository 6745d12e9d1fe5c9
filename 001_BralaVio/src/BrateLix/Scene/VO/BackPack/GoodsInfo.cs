/*
 * Mutable record for one item instance. It holds bag and instance ids, the goods_id of its
 * definition, location and count, combat and resistance stats, star, strengthening and polish
 * values, experience and a skill id. It has no methods and no serialization attributes, and every
 * field is public and set directly.
 */
namespace BrateLix.Scene.VO.BackPack
{
	public class GoodsInfo
	{
		public int bagID;
		public int id;
		public string name;
		public int goods_id;
		public int type;
		public int ordertype;
		public int subtype;
		public int location;
		public int num;
		public string parts;
		public int quality;
		public string holes;
		public int hp_lim;
		public int hp;
		public int mp; 
		public int level; 
		public int def;
		public int hit;
		public int dodge;
		public int crit;
		public int ten;
		public int speed;
		public int attack;		
		public int weapon_speed;
		public int att_distan;
		public int penetration; 
		public int ant_penetration;
		public int bullet_num;
		public int reload_speed;
		public int crit_hurt; 
		public int exp_get; 
		public int euip_drop; 
		public int glod_get; 
		public int skill_cd; 
		public int skill_effct_delay; 
		public int skill_tigger;
		public int skill_effect_anti; 
		public int tjbq_anti; 
		public int wxcfq_anti; 
		public int sdq_anti; 
		public int jjbq_anti; 
		public int cfq_anti; 
		public int qjq_anti; 
		public int star; 
        public int isUpStar;
		public int stren_level;
		public int stren_num;
		public int polish_num;
        /// <summary>
        /// Unlike polishPro and randPro, newPolishPro has no initializer and starts as null.
        /// </summary>
        public string newPolishPro;
		public string polishPro = string.Empty;
		public string randPro = string.Empty;

		public int exp;
		public int max_exp;
		public int tired; 
		public int energy; 
		public int motility; 
		public int skillId;
		
		
		
	}
}
