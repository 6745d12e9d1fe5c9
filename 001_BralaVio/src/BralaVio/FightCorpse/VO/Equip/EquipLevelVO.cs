using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Level row of a weapon module in equipUpgrade.txt.
    /// </summary>
    [ProtoContract]
    public class EquipLevelVO
    {
        [ProtoMember(1)]
        public int id;
    }
}
