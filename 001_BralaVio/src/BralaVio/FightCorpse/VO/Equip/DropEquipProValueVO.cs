using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Values of one random drop attribute, keyed "type_star_attribute": the comma lists
    /// propeties_value and propeties_value_pro pair a value with its weight.
    /// </summary>
    [ProtoContract]
    public class DropEquipProValueVO
    {
        [ProtoMember(1)]
        public string propeties_value = string.Empty;
        [ProtoMember(2)]
        public string propeties_value_pro = string.Empty;
    }
}
