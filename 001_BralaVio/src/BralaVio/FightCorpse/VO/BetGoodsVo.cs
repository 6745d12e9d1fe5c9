using ProtoBuf;

namespace BralaVio.FightCorpse.VO
{
    /// <summary>
    /// A goods a bet can give, with its weight; skill "0" means none, else skill and skillpro pair
    /// the skills it may carry with their weights.
    /// </summary>
    [ProtoContract]
    public class BetGoodsVo
    {
        [ProtoMember(1)]
        public int goods_id;
        [ProtoMember(2)]
        public int probability;
        [ProtoMember(3)]
        public string skill = string.Empty;
        [ProtoMember(4)]
        public string skillpro = string.Empty;
    }
}
