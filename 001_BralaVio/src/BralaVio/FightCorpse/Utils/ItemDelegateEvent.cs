/*
 * A callback type that receives one EquipVO item and returns nothing.
 */
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Utils
{
    public delegate void ItemDelegateEvent(EquipVO item);
}
