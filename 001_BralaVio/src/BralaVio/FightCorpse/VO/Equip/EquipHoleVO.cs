using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Weapon hole n (1..4): the weapon level hole_num needed to fit a part in it.
    /// </summary>
    [ProtoContract]
    public class EquipHoleVO
    {
        [ProtoMember(1)]
        public int hole_num;
        [ProtoMember(2)]
        public int level;
    }
}
