/*
 * Fills the result window from the fight's reply: the labels, the stars, one goods item per entry
 * and, when the level rose, a level-up window on top. Initialize must run first, since it wires
 * the OK button to leave for the home. SumMethod only adds goods items and never removes any, so
 * each call should get a fresh window.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.HUD.Windows;

namespace BralaVio.FightCorpse.Scene.Flight.Controller
{
    /// <summary>
    /// 结算面板: the fight's result (15305): its score, stars, the exp and gold won and the goods
    /// given. Its OK leaves the fight for the home, which opens the world map again (isBack).
    /// </summary>
    public class FightOverPanel : BaseWindow
    {
        public UILabel labScore;
        public UILabel labExp;
        public UILabel labGold;

        /// <summary>
        /// 星级, one sprite a star; those won are shown.
        /// </summary>
        public GameObject[] starArr;

        public Transform goodsList;

        public GameObject btnOK;

        public override void Initialize()
        {
            base.Initialize();
            btnOK.AddComponent<UIEventListener>().onClick = OnBackHome;
        }

        public void SumMethod(SCMD15305 data)
        {
            labScore.text = data.score.ToString();
            labExp.text = "+" + data.exp;
            labGold.text = "+" + data.gold;
            // With three sprites and a star value of 2, the first two show and the third is
            // hidden; zero or less hides every sprite.
            for (int i = 0; i < starArr.Length; i++)
            {
                starArr[i].SetActive(i < data.star);
            }

            int index = 0;
            foreach (KeyValuePair<int, int> goods in data.gotGoodsDic)
            {
                WeaponItem item = InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
                item.transform.parent = goodsList;
                // Items line up left to right, 91 units apart, in the dictionary's order: the
                // third item sits at x 182.
                item.transform.localPosition = new Vector3(index * 91, 0, 0);
                item.transform.localScale = Vector3.one;
                GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goods.Key);
                // A goods id with no basic data keeps the prefab's own icon but still shows its
                // count.
                if (basic != null)
                {
                    item.icon.mainTexture = basic.goodsIcon();
                }
                item.labCount.text = "x" + goods.Value;
                index++;
            }

            // 升级
            if (data.newLevel > data.oldLevel)
            {
                ShowWindow("PlayerLevelUpWin").GetComponent<PlayerLevelUpWin>().ShowData(data.oldLevel, data.newLevel, string.Empty);
            }
        }

        private void OnBackHome(GameObject button)
        {
            // The flag is set before the scene change so that it is already in place when the home
            // scene starts.
            SceneManager.Instance.isBack = true;
            SceneManager.Instance.EnterHomeScence();
        }
    }
}
