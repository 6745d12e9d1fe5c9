using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Weapon training row of EquipTrain.txt, keyed "subType_level". No field of it is read yet.
    /// </summary>
    [ProtoContract]
    public class EquipTrainVO
    {
    }
}
