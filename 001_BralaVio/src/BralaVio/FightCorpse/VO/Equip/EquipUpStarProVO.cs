using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Attributes raised by a star, keyed "type_star".
    /// </summary>
    [ProtoContract]
    public class EquipUpStarProVO
    {
        [ProtoMember(1)]
        public string property = string.Empty;
    }
}
