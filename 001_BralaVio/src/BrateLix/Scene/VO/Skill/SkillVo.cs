using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.Skill
{
    /// <summary>
    /// A skill type of cSkill.txt with its levels. id, level and status are the player's copy
    /// (see SkillManager.UpdateSkill) and are not read from the table.
    /// </summary>
    [ProtoContract]
    public class SkillVo
    {
        [ProtoMember(1)]
        public int skill_id;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public string icon = string.Empty;
        //1 主动技能 其他 被动技能
        [ProtoMember(4)]
        public int acttype;
        [ProtoMember(5)]
        public Dictionary<int, LevelVo> levs = new Dictionary<int, LevelVo>();

        public int id;
        public int level;
        public int status;

        // 打断: interrupt 1 lets the skill be broken off; with itrptHit 1 it breaks off the
        // skills listed in itrptIds, or any skill when itrpthitIds is "0". No table holds them.
        public int interrupt;
        public int itrptHit;
        public string itrpthitIds = string.Empty;
        public string[] itrptIds;

        /// <summary>
        /// The level an upgrade leads to.
        /// </summary>
        public int nextLevel
        {
            get { return level + 1; }
        }

        /// <summary>
        /// Null when the level is not in levs.
        /// </summary>
        public LevelVo getLevelVo(int lev)
        {
            if (levs.ContainsKey(lev))
            {
                return levs[lev];
            }
            return null;
        }

        /// <summary>
        /// A shallow copy: levs is shared with the table row.
        /// </summary>
        public SkillVo Clone()
        {
            return (SkillVo)MemberwiseClone();
        }
    }
}
