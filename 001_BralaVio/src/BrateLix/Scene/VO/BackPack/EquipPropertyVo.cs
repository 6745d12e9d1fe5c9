/*
 * Protobuf-serialized equipment property with an id, an internal name, a display name and a code
 * for how its value is expressed.
 */
namespace BrateLix.Scene.VO.BackPack
{
    [ProtoBuf.ProtoContract]
    public class EquipPropertyVo
    {
        [ProtoBuf.ProtoMember(1)]
        public int Id;
        [ProtoBuf.ProtoMember(2)]
        public string Name = string.Empty;
        [ProtoBuf.ProtoMember(3)]
        public string CNName = string.Empty;
        [ProtoBuf.ProtoMember(4)]
        public int valueType;// 1,固定数字，3，百分比 之前TITID对应10以上的为百分比
    }
}
