using System.Collections.Generic;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.VO.Net
{
    /// <summary>
    /// 活物: what a fight knows of a living thing (the player, a helper, a monster): its hp, attack,
    /// defence and the six anti values; LType tells which kind it is.
    /// </summary>
    public class LiveThingVo
    {
        public int hp;
        public int maxHp;
        public int attack;
        public int def;
        public float anti_1;
        public float anti_2;
        public float anti_3;
        public float anti_4;
        public float anti_5;
        public float anti_6;
        public CharacterType LType;

        /// <summary>
        /// 被动技能
        /// </summary>
        public List<SkillVo> passiveSkillList = new List<SkillVo>();

        /// <summary>
        /// A null list (no passive skill equipped) adds nothing.
        /// </summary>
        public void AddPassiveSkill(List<SkillVo> skills)
        {
            if (skills != null)
            {
                passiveSkillList.AddRange(skills);
            }
        }
    }
}
