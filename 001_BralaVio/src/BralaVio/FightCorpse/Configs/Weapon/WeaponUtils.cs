using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.Configs.Weapon
{
    /// <summary>
    /// Builds the model of a weapon or of a weapon part under a transform, from the model ids of
    /// the goods table. A missing model leaves the transform empty.
    /// </summary>
    public static class WeaponUtils
    {
        /// <summary>
        /// The weapon's own model, then the parts in its holes.
        /// </summary>
        public static void GetWeaponByVO(EquipVO vo, Transform parent)
        {
            MakePart(vo.basicId, parent);
            foreach (GoodsInfo hole in vo.holes)
            {
                if (hole != null)
                {
                    MakePart(hole.goods_id, parent);
                }
            }
        }

        public static void MakePart(int goodsId, Transform parent)
        {
            GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goodsId);
            if (basic == null)
            {
                return;
            }
            GameObject model = ResourcesManager.Instance.InstantiateWeapon(basic.modelId, Vector3.zero);
            if (model != null)
            {
                model.transform.parent = parent;
            }
        }
    }
}
