using ProtoBuf;

namespace BralaVio.FightCorpse.VO.DialyCheck
{
    /// <summary>
    /// Check-in reward of one day; goods is "goodsId|num", where goods ids 1 to 4 stand for gold,
    /// cash, energy and love.
    /// </summary>
    [ProtoContract]
    public class BasicDialyCheckVO
    {
        [ProtoMember(1)]
        public int year;
        [ProtoMember(2)]
        public int month;
        [ProtoMember(3)]
        public int day;
        [ProtoMember(4)]
        public string goods = string.Empty;
    }
}
