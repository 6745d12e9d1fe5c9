using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BralaVio.FightCorpse.Pay;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 充值窗口: lists the cash shop of the login data (ShopManager.cashShopList). A row is bought
    /// in the store through PayManager; only a paid answer reaches SceneManager.OnPayCallBack, which
    /// asks the server for the cash (30000).
    /// </summary>
    public class CashShopWindow : BaseWindow
    {
        public UIScrollView listView;

        public UITable listContent;

        private Dictionary<GameObject, CashShopVO> itemDic = new Dictionary<GameObject, CashShopVO>();

        // 当前购买的充值项
        private CashShopVO curCashShopVO;

        public override void OnStart()
        {
            foreach (CashShopVO cashShopVO in ShopManager.Instance.cashShopList)
            {
                AddCashShopItem(cashShopVO);
            }
            listContent.repositionNow = true;
            base.OnStart();
        }

        /// <summary>
        /// 添加充值项
        /// </summary>
        private void AddCashShopItem(CashShopVO cashShopVO)
        {
            GameObject itemObj = ResourcesManager.Instance.InstantiateHUDObject("CashShopItem");
            itemObj.transform.FindChild("labDec").GetComponent<UILabel>().text = cashShopVO.dec;
            itemObj.transform.FindChild("labPrice").GetComponent<UILabel>().text = cashShopVO.price.ToString();
            itemObj.transform.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadCashShopIcon(cashShopVO.icon);

            itemObj.AddComponent<UIDragScrollView>().scrollView = listView;
            itemObj.transform.parent = listContent.transform;
            itemObj.transform.localPosition = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;

            itemObj.AddComponent<UIEventListener>().onClick = OnBuyItem;
            itemDic.Add(itemObj, cashShopVO);
        }

        /// <summary>
        /// 购买: the store answers; an unpaid answer buys nothing.
        /// </summary>
        private void OnBuyItem(GameObject item)
        {
            curCashShopVO = itemDic[item];
            PayManager.Instance.Pay(curCashShopVO.identifier, OnPaid);
        }

        private void OnPaid(string paykey, string security)
        {
            SceneManager.Instance.OnPayCallBack(curCashShopVO.id, paykey, security);
        }
    }
}
