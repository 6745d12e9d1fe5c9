using ProtoBuf;

namespace BralaVio.FightCorpse.VO
{
    /// <summary>
    /// Random attributes of a dropped item, keyed "type_star": propety_num of propeties are picked
    /// by the weights in propeties_pro.
    /// </summary>
    [ProtoContract]
    public class DropEquipConfigVO
    {
        [ProtoMember(1)]
        public int propety_num;
        [ProtoMember(2)]
        public string propeties = string.Empty;
        [ProtoMember(3)]
        public string propeties_pro = string.Empty;
    }
}
