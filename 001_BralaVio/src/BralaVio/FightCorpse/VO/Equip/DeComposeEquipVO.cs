using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Decompose row keyed "type_subtype_star": pro holds the weights of the outputs in goods_id
    /// ("matId|num,..."), index for index; duoble_pro is the chance in 1/10000 of a double output.
    /// </summary>
    [ProtoContract]
    public class DeComposeEquipVO
    {
        [ProtoMember(1)]
        public string pro = string.Empty;
        [ProtoMember(2)]
        public string goods_id = string.Empty;
        [ProtoMember(3)]
        public int duoble_pro;
    }
}
