using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Player
{
    /// <summary>
    /// Starting values of a career in roleCareer.txt. goods is a comma list of "goodsId|count"
    /// given to the backpack at creation; energy_time is the minutes per restored energy point.
    /// </summary>
    [ProtoContract]
    public class CareerVO
    {
        [ProtoMember(1)]
        public int gold;
        [ProtoMember(2)]
        public int cash;
        [ProtoMember(3)]
        public int love;
        [ProtoMember(4)]
        public int cell_num;
        [ProtoMember(5)]
        public string goods = string.Empty;
        [ProtoMember(6)]
        public int energy_time;
    }
}
