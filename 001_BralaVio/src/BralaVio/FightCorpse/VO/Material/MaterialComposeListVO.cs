using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Material
{
    /// <summary>
    /// One material the compose view lists.
    /// </summary>
    [ProtoContract]
    public class MaterialComposeListVO
    {
        [ProtoMember(1)]
        public int goods_id;
    }
}
