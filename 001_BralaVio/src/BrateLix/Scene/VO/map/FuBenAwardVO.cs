using ProtoBuf;

namespace BrateLix.Scene.VO.map
{
    /// <summary>
    /// Star award of a city, keyed "cityid_star" in fubenaward.txt. goods is a comma list of
    /// "goodsId|star|num". status is the player's state (2 taken), not read from the table.
    /// </summary>
    [ProtoContract]
    public class FuBenAwardVO
    {
        [ProtoMember(1)]
        public int cityid;
        [ProtoMember(2)]
        public int star;
        [ProtoMember(3)]
        public string goods = string.Empty;
        [ProtoMember(4)]
        public int exp;
        [ProtoMember(5)]
        public int gold;
        [ProtoMember(6)]
        public int cash;
        [ProtoMember(7)]
        public int energy;
        [ProtoMember(8)]
        public int love;

        public int status;
    }
}
