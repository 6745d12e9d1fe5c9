namespace BrateLix.Scene.VO.Player
{
    /// <summary>
    /// Bonus of equipment, sockets and polish on top of a player's own values (addtion_attribute
    /// in a reply). Unlike PlayerBaseVo, weapon_speed and skill_cd are kept as sent.
    /// </summary>
    public class PlayerAttributeVo
    {
        public int hp;
        public int def;
        public int hit;
        public int dodge;
        public int crit;
        public int ten;
        public int attack;
        public int speed;
        public int weapon_speed;
        public int att_distan;
        public float penetration;
        public float ant_penetration;
        public int bullet_num;
        public int reload_speed;
        public float crit_hurt;
        public float exp_get;
        public float euip_drop;
        public float glod_get;
        public int skill_cd;
        public float skill_effct_delay;
        public float skill_tigger;
        public float skill_effect_anti;
        public float tjbq_anti;
        public float wxcfq_anti;
        public float sdq_anti;
        public float jjbq_anti;
        public float cfq_anti;
        public float qjq_anti;
    }
}
