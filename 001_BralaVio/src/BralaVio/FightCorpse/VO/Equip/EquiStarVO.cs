using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Star-up row keyed "goodsId_star": the material needed and the factors for attack, hit and
    /// crit; hole is the number of open holes.
    /// </summary>
    [ProtoContract]
    public class EquiStarVO
    {
        [ProtoMember(1)]
        public int material;
        [ProtoMember(2)]
        public int material_num;
        [ProtoMember(3)]
        public float attack;
        [ProtoMember(4)]
        public float hit;
        [ProtoMember(5)]
        public float crit;
        [ProtoMember(6)]
        public int hole;
    }
}
