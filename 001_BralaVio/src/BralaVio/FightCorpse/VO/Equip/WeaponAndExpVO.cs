using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Minutes per weapon level, row of weaponandexp.txt. No field of it is read yet.
    /// </summary>
    [ProtoContract]
    public class WeaponAndExpVO
    {
    }
}
