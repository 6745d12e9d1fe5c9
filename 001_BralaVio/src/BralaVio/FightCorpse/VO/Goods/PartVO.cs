using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Goods
{
    /// <summary>
    /// A part a gun body can carry, listed in the catalogue entry of the gun.
    /// </summary>
    [ProtoContract]
    public class PartVO
    {
        [ProtoMember(1)]
        public int goods_id;
    }
}
