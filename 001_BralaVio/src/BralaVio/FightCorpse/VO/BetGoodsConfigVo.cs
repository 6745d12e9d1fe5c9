using System.Collections.Generic;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO
{
    /// <summary>
    /// A kind of bet (0 gold, 1 cash, 2 love): cost1 for one draw, cost2 for ten; star and starpro
    /// pair the stars a drawn item may get with their weights.
    /// </summary>
    [ProtoContract]
    public class BetGoodsConfigVo
    {
        [ProtoMember(1)]
        public int cost1;
        [ProtoMember(2)]
        public int cost2;
        [ProtoMember(3)]
        public string star = string.Empty;
        [ProtoMember(4)]
        public string starpro = string.Empty;
        [ProtoMember(5)]
        public Dictionary<int, BetGoodsVo> goodsList = new Dictionary<int, BetGoodsVo>();
    }
}
