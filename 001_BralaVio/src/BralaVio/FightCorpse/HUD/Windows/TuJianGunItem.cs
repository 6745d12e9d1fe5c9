/*
 * Fills one display row from five TuJianVO entries. Each star shows its entry's status. The cash
 * of all OPEN entries is summed into the claim button's value, and the button is enabled only when
 * such an entry exists. Clicking the claim button passes the row's goods_id to the owner's
 * delegate. Clicking a star shows goods tips for that star's level.
 */
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Scene.VO.TuJian;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TuJianGunItem : MonoBehaviour
    {
        public UILabel labTitle;
        public GameObject btnAward;
        public UILabel labValue;
        public GameObject cashIcon;
        public UITexture weaponIcon;
        public UISprite[] starIcons;

        /// <summary>
        /// Set by the owning window; OnAwardClick invokes it only if it is not null.
        /// </summary>
        [HideInInspector]
        public GetTuJianGunAwardDelegateEvent OnGetTuJianGunAwardDelegateEvent;

        /// <summary>
        /// Taken from the first entry of the list passed to SetData; used for the claim and for
        /// star tips.
        /// </summary>
        private int goods_id;

        //初始化列表数据
        public void SetData(List<TuJianVO> list, UIScrollView scrollView)
        {
            // list and starIcons need at least five entries each, because the loop below reads
            // indexes 0 to 4.
            goods_id = list[0].goods_id;
            var item = GoodsListManage.Instance.getBasicGood(goods_id);
            labTitle.text = item.goods_name;
            weaponIcon.mainTexture = item.goodsIcon();

            TuJianVO tujianVO = null;
            UISprite spriteStar = null;
            // The cash label and icon are hidden first because SetData is called again on an
            // existing row after a claim; they reappear only if an OPEN entry remains.
            labValue.gameObject.SetActive(false); 
            cashIcon.SetActive(false);
            bool hasOpenGun = false;
            int totalCash = 0;

            btnAward.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("FUBEN_GET_AWARD");
            for (int i = 0; i < 5; i++)
            {
                tujianVO = list[i];
                spriteStar = starIcons[i];
                // The star's parent is named after its index, so OnStarClick can recover it: a
                // parent named "2" gives star 3.
                spriteStar.transform.parent.name = i.ToString();
                spriteStar.transform.parent.GetComponent<UIEventListener>().onClick = OnStarClick;
                spriteStar.transform.parent.GetComponent<UIDragScrollView>().scrollView = scrollView;
                btnAward.GetComponent<UIDragScrollView>().scrollView = scrollView;

                if (tujianVO.status == TUJIAN_STATUS.CLOSE)  //不存在
                {
                    // Sprite names take the one-based star number, e.g. index 0 with status CLOSE
                    // gives "staricon1_dis".
                    spriteStar.spriteName = "staricon" + (i + 1) + "_dis";
                    spriteStar.transform.parent.GetComponent<UISprite>().spriteName = "bbznk02";       //背景框
                }
                else if (tujianVO.status == TUJIAN_STATUS.OPEN) //待领取
                {
                    spriteStar.spriteName = "staricon" + (i + 1);
                    // Each OPEN entry adds its cash, e.g. OPEN entries of 10 and 20 show 30 on the
                    // button.
                    totalCash += tujianVO.cash;
                    hasOpenGun = true;
                    spriteStar.transform.parent.GetComponent<UISprite>().spriteName = "registeritk02"; //背景框
                }
                else if (tujianVO.status == TUJIAN_STATUS.AWARD)    //领取过了
                {
                    spriteStar.spriteName = "staricon" + (i + 1);
                    spriteStar.transform.parent.GetComponent<UISprite>().spriteName = "bbznk02"; ;  //背景框
                }
            }

            // The button's handler, enabled flag, colours, sprite and position are set in both
            // branches, so a reused row never keeps its old state.
            if (hasOpenGun)
            {
                btnAward.GetComponent<UIEventListener>().onClick = OnAwardClick;
                labValue.text = totalCash.ToString();
                labValue.gameObject.SetActive(true);
                cashIcon.SetActive(true);
                btnAward.GetComponent<UIButton>().enabled = true;
                btnAward.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt01";
                btnAward.transform.FindChild("Label").GetComponent<UILabel>().gradientTop = new Color(251f / 255, 239f / 255, 124f / 255);
                btnAward.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = new Color(191f / 255, 92f / 255, 0);

                btnAward.transform.localPosition = new Vector3(565, -58, 0);
            }
            else
            {
                btnAward.GetComponent<UIButton>().enabled = false;
                // Removing the handler stops a disabled row from sending a claim.
                btnAward.GetComponent<UIEventListener>().onClick = null;
                btnAward.transform.FindChild("Label").GetComponent<UILabel>().gradientTop = new Color(221f / 255, 223f / 255, 226f / 255);
                btnAward.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = new Color(109f / 255, 109f / 255, 109f / 255);
                btnAward.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "hsanniu01";
                btnAward.transform.localPosition = new Vector3(565, -42, 0);
            }

        }

        private void OnAwardClick(GameObject go)
        {
            if (OnGetTuJianGunAwardDelegateEvent != null)
            {
                OnGetTuJianGunAwardDelegateEvent(goods_id);
            }
        }

        private void OnStarClick(GameObject go)
        {
            // Parses the index stored in the parent's name and adds one to get the star level.
            int star = int.Parse(go.name) + 1;
            EquipUtils.ShowGoodsBasicTips(goods_id, star);
        }

        /// <summary>
        /// Signature of the claim callback; it receives the goods_id of the row that was clicked.
        /// </summary>
        public delegate void GetTuJianGunAwardDelegateEvent(int goods_id);
    }
}
