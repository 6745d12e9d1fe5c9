using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Player
{
    /// <summary>
    /// Row of PlayerLevelAndExp.txt, keyed by level.
    /// </summary>
    [ProtoContract]
    public class PlayerLevelVO
    {
        [ProtoMember(1)]
        public int energy;
    }
}
