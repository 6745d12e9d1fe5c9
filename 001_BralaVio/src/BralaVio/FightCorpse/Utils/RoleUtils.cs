using UnityEngine;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// The role model (Prefab/Role/Role) dressed in a look: of the guns in its hand (B_gun/gun100
    /// to gun105) only the one of the worn gun type shows.
    /// </summary>
    public static class RoleUtils
    {
        private const string GUN_PATH = "B_root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/B_gun";

        public static GameObject CreateRole(RoleVO vo)
        {
            GameObject role = ResourcesManager.Instance.InstantiatePlayerObject("Role", Vector3.zero);
            ChangeRole(vo.bodyUp, role);
            ChangeRole(vo.weapon, role);
            return role;
        }

        /// <summary>
        /// Only a gun changes the model; other goods have no part of their own in it.
        /// </summary>
        public static void ChangeRole(EquipVO vo, GameObject role)
        {
            if (!vo.isWeapon())
            {
                return;
            }
            Transform gunTrans = role.transform.FindChild(GUN_PATH);
            for (int i = 0; i < gunTrans.childCount; i++)
            {
                Transform gun = gunTrans.GetChild(i);
                gun.gameObject.SetActive(gun.name == "gun" + vo.subtype);
            }
        }
    }
}
