using ProtoBuf;

namespace BralaVio.FightCorpse.VO.drop
{
    /// <summary>
    /// One entry of a drop list. type 1 is num gold, 7 num cash, 6 num of the goods goods_id at
    /// star; skill and skillpro pair the skills such a goods may carry with their weights.
    /// </summary>
    [ProtoContract]
    public class ItemVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int type;
        [ProtoMember(3)]
        public int goods_id;
        [ProtoMember(4)]
        public int num;
        [ProtoMember(5)]
        public int probability;
        [ProtoMember(6)]
        public int star;
        [ProtoMember(7)]
        public string skill = string.Empty;
        [ProtoMember(8)]
        public string skillpro = string.Empty;
        //1 = shown among the map's drops
        [ProtoMember(9)]
        public int isshow;
        //图标 of the goods icons (Goods/icon)
        [ProtoMember(10)]
        public string icon = string.Empty;
    }
}
