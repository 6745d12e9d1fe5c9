using ProtoBuf;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.VO.Role
{
    /// <summary>
    /// The look a new role starts with, keyed "career_sex" in roleBasic.txt; weapon.basicId is the
    /// starting gun.
    /// </summary>
    [ProtoContract]
    public class RoleVO
    {
        [ProtoMember(1)]
        public EquipVO weapon;
        // 衣服: basicId is the player's cloth
        public EquipVO bodyUp = new EquipVO();
    }
}
