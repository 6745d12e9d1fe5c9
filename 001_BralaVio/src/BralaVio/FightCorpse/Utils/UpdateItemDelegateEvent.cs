/*
 * A callback receiving a GameObject together with an EquipVO item.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Utils
{
    public delegate void UpdateItemDelegateEvent(GameObject obj, EquipVO item);
}
