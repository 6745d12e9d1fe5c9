using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Polish factors of a star, keyed "type_star": property lists the attributes scaled by
    /// provalue; material_num and cash multiply the quality costs.
    /// </summary>
    [ProtoContract]
    public class EquipPolishStarVO
    {
        [ProtoMember(1)]
        public string property = string.Empty;
        [ProtoMember(2)]
        public float provalue;
        [ProtoMember(3)]
        public int material_num;
        [ProtoMember(4)]
        public int cash;
        [ProtoMember(5)]
        public int propety_num;
    }
}
