using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Values of one polish attribute, keyed "type_quality_attribute": propeties_value and
    /// propeties_value_pro pair a value with its weight.
    /// </summary>
    [ProtoContract]
    public class EquipPolishPropertiesVO
    {
        [ProtoMember(1)]
        public string propeties_value = string.Empty;
        [ProtoMember(2)]
        public string propeties_value_pro = string.Empty;
    }
}
