using ProtoBuf;
using UnityEngine;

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

        // 挂点 and 枪口 of the part on the gun model, which is missing art: no table holds them.
        public Vector3 holePos;
        public Vector3 firePos;
    }
}
