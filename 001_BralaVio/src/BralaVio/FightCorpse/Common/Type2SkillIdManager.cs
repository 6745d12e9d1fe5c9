using System.Collections.Generic;
using BralaVio.FightCorpse.VO.Net;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 枪械类型 -> 技能: the fire and reload actions of each weapon type (the subtype of the gun
    /// body). No table holds them: a weapon type fires and reloads with the actions of its own
    /// number (type 101 fires action 101).
    /// </summary>
    public class Type2SkillIdManager
    {
        private static readonly Type2SkillIdManager _instance = new Type2SkillIdManager();

        public static Type2SkillIdManager Instance
        {
            get { return _instance; }
        }

        // 枪械类型[type：WeaponTypeVO]
        private Dictionary<int, WeaponTypeVO> _typeDic = new Dictionary<int, WeaponTypeVO>();

        public WeaponTypeVO GetVOByType(int type)
        {
            if (!_typeDic.ContainsKey(type))
            {
                WeaponTypeVO vo = new WeaponTypeVO();
                vo.type = type;
                vo.skillid = type;
                vo.changeClipId = type;
                _typeDic.Add(type, vo);
            }
            return _typeDic[type];
        }
    }
}
