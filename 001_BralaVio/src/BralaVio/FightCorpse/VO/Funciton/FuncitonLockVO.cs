using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Funciton
{
    /// <summary>
    /// Row of openfunction.txt, keyed by id: the player level a home function opens at. isOpen is
    /// the client's state for the current player and is not stored in the file.
    /// </summary>
    [ProtoContract]
    public class FuncitonLockVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int level;
        public bool isOpen;
    }
}
