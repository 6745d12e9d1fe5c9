using ProtoBuf;

namespace BrateLix.Scene.VO.TuJian
{
    /// <summary>
    /// Collection award of one gun at one star, keyed "goods_id_star" in tujian.txt. status is the
    /// player's state (1 open, 2 taken), not read from the table.
    /// </summary>
    [ProtoContract]
    public class TuJianVO
    {
        [ProtoMember(1)]
        public int goods_id;
        [ProtoMember(2)]
        public int star;
        [ProtoMember(3)]
        public int cash;

        public int status;
    }
}
