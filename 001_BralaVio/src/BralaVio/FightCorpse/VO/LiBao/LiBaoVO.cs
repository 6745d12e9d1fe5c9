using ProtoBuf;

namespace BralaVio.FightCorpse.VO.LiBao
{
    /// <summary>
    /// Gift pack of libao.txt: goods is a comma list of "goodsId|num" or "goodsId|num|star";
    /// goods ids 1 to 5 stand for gold, cash, energy, love and exp. identifier is the pack's
    /// product in the store.
    /// </summary>
    [ProtoContract]
    public class LiBaoVO
    {
        [ProtoMember(1)]
        public string goods = string.Empty;
        [ProtoMember(2)]
        public int id;
        [ProtoMember(3)]
        public string identifier = string.Empty;
    }
}
