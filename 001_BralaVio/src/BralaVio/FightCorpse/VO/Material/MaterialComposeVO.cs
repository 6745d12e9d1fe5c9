using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Material
{
    /// <summary>
    /// Compose row keyed by the material's goods id: num of it and gold make one compose_goods.
    /// </summary>
    [ProtoContract]
    public class MaterialComposeVO
    {
        [ProtoMember(1)]
        public int num;
        [ProtoMember(2)]
        public int gold;
        [ProtoMember(3)]
        public int compose_goods;
    }
}
