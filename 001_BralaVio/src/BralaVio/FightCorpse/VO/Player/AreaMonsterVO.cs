using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Player
{
    /// <summary>
    /// A monster placed in a map area; a dropId other than 0 gives the player a box from that drop
    /// list when the map is entered.
    /// </summary>
    [ProtoContract]
    public class AreaMonsterVO
    {
        [ProtoMember(1)]
        public int dropId;
    }
}
