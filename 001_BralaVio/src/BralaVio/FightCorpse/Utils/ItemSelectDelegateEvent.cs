/*
 * A callback receiving an EquipVO item and a flag for whether it is selected.
 */
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Utils
{
    public delegate void ItemSelectDelegateEvent(EquipVO item, bool isSelect);
}
