using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Row of equipStrengthStar.txt, keyed "subType_quality_level". No field of it is read yet.
    /// </summary>
    [ProtoContract]
    public class StrengthStarVO
    {
    }
}
