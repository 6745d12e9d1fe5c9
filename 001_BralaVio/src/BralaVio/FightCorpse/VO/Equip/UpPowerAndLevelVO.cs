using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Free points a weapon gains by level, row of uppowerandlevel.txt. No field of it is read yet.
    /// </summary>
    [ProtoContract]
    public class UpPowerAndLevelVO
    {
    }
}
