using System.Collections.Generic;
using ProtoBuf;
using BralaVio.FightCorpse.VO.Player;

namespace BrateLix.Scene.VO.map
{
    /// <summary>
    /// One area of a map with the monsters placed in it.
    /// </summary>
    [ProtoContract]
    public class AreaVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public List<AreaMonsterVO> monsters = new List<AreaMonsterVO>();
    }
}
