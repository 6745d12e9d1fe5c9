using System.Collections.Generic;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Strengthen row keyed "type_subtype_level". goodsList and goodsNumList pair the materials
    /// with their counts (paid with gold), cash is the price of the sure way; properties/values
    /// and rand_properties/rand_values pair an attribute with its rise in 1/10000.
    /// </summary>
    [ProtoContract]
    public class StrengthVO
    {
        [ProtoMember(1)]
        public List<int> goodsList = new List<int>();
        [ProtoMember(2)]
        public List<int> goodsNumList = new List<int>();
        [ProtoMember(3)]
        public int gold;
        [ProtoMember(4)]
        public int cash;
        //成功率(万分比)
        [ProtoMember(5)]
        public int prob;
        [ProtoMember(6)]
        public List<string> properties = new List<string>();
        [ProtoMember(7)]
        public List<int> values = new List<int>();
        [ProtoMember(8)]
        public List<string> rand_properties = new List<string>();
        [ProtoMember(9)]
        public List<int> rand_values = new List<int>();
    }
}
