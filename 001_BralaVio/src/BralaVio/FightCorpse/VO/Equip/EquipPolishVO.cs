using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Polish row keyed "type_quality": polishCount polishes raise the quality once the item
    /// reaches equiplevel; propeties and propeties_pro pair the attributes that can be rolled with
    /// their weights.
    /// </summary>
    [ProtoContract]
    public class EquipPolishVO
    {
        [ProtoMember(1)]
        public int polishCount;
        [ProtoMember(2)]
        public int equiplevel;
        [ProtoMember(3)]
        public int material;
        [ProtoMember(4)]
        public int material_num;
        [ProtoMember(5)]
        public int cash;
        [ProtoMember(6)]
        public string propeties = string.Empty;
        [ProtoMember(7)]
        public string propeties_pro = string.Empty;
    }
}
