using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Gold paid to take out a weapon part of a star.
    /// </summary>
    [ProtoContract]
    public class WeaponPartUnloadVO
    {
        [ProtoMember(1)]
        public int gold;
    }
}
