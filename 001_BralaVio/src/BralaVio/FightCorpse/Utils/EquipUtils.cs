using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.Utils
{
    public static class EquipUtils
    {
        /// <summary>
        /// Shows as many children of parent's "Star" object as the item has stars; none for no
        /// item. A parent without stars is left alone.
        /// </summary>
        public static void ShowStar(Transform parent, EquipVO vo)
        {
            Transform star = parent.FindChild("Star");
            if (star == null)
            {
                return;
            }
            int num = vo != null ? vo.star : 0;
            star.gameObject.SetActive(num > 0);
            for (int i = 0; i < star.childCount; i++)
            {
                star.GetChild(i).gameObject.SetActive(i < num);
            }
        }

        /// <summary>
        /// The tip of an item, to read only.
        /// </summary>
        public static void ShowGoodsTips(EquipVO vo)
        {
            WeaponTip tip = SceneManager.Instance.CurrentSence.ShowWindow("WeaponTip").GetComponent<WeaponTip>();
            tip.viewOnly = true;
            tip.ShowTipMsg(vo, WeaponTip.TYPE_INBAG);
        }

        public static void ShowGoodsTipsByGoodsId(int goodsId)
        {
            ShowGoodsTips(EquipManager.Instance.GetEquipByGoodsInfo(GoodsListManage.Instance.MakeGoodsInfoByTypeId(goodsId)));
        }

        /// <summary>
        /// A stat as the views show it: a percent stat is kept in ten-thousandths, so 2500 is "25%".
        /// </summary>
        public static string MakeEquipPropertyValue(int value, bool isPercent)
        {
            if (isPercent)
            {
                return ((100 * value) / 10000f) + "%";
            }
            return value.ToString();
        }

        /// <summary>
        /// The tip of a catalogue item at a star, as no player holds it.
        /// </summary>
        public static void ShowGoodsBasicTips(int goodsId, int star)
        {
            GoodsInfo goodsInfo = GoodsListManage.Instance.MakeGoodsInfoByTypeId(goodsId);
            goodsInfo.star = star;
            ShowGoodsTips(EquipManager.Instance.GetEquipByGoodsInfo(goodsInfo));
        }
    }
}
