using ProtoBuf;

namespace BralaVio.FightCorpse.VO.LiBao
{
    /// <summary>
    /// Gift pack of libao.txt: goods is a comma list of "goodsId|num" or "goodsId|num|star";
    /// goods ids 1 to 5 stand for gold, cash, energy, love and exp.
    /// </summary>
    [ProtoContract]
    public class LiBaoVO
    {
        [ProtoMember(1)]
        public string goods = string.Empty;
    }
}
