using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Put on a WeaponItem cell to show one piece of equipment in it.
    /// </summary>
    public class WeaponItemUI : MonoBehaviour
    {
        public void reFlush(EquipVO vo)
        {
            GetComponent<WeaponItem>().SetData(vo);
        }
    }
}
