/*
 * Shows a three-tab shop. Each time a different tab is picked, it rebuilds the right-hand goods
 * list from ShopManager's goods list, and it lets the player inspect, buy or try on items. OnStart
 * wires the role-update and server-data handlers, caches the role's current cloth and opens the
 * tab at startIndex. OnClose removes both handlers and puts the cached cloth back. Each tab method
 * sets curTabType before adding rows, and OnBuyItem sends that value with the goods id, so a
 * purchase carries the type of the tab on screen. Try-on writes straight into RoleManager's role
 * info, which is why the original cloth is saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Scene.Characters;
using BrateLix.Net;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ShopWindow : BaseWindow
    {
        // 上方切屏菜单按钮
        public GameObject[] tabsArr;

        /// <summary>
        /// Root object that receives the PlayerInfoUI component in OnStart; that component is what
        /// try-on and role updates refresh.
        /// </summary>
        public GameObject PlayerMsg;

        public UIButton btnXianShi;
        public UIButton btnRongYu;
        public UIButton btnZhuanShi;

        /// <summary>
        /// Top-up button; its click listener and localized label are both added in OnAwake.
        /// </summary>
        public GameObject btnCash;

        // 右侧列表滚动
        public UIScrollView listView;

        // 右侧列表容器
        public UITable listContent;

        // 当前选中商品table
        private GameObject curSelTab;
        /// <summary>
        /// Shop type of the tab last filled; OnBuyItem reads it when it builds the purchase
        /// request.
        /// </summary>
        private int curTabType;

        // 试穿的时候需要保存当前衣装
        private int roleCloth = 0;

        public override void OnAwake()
        {
            // Each tab button has a selected and a normal label, both localized here; OnTabClick
            // later toggles which of the two is visible.
            transform.FindChild("Anchor/List/tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_235");
            transform.FindChild("Anchor/List/tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_236");

            transform.FindChild("Anchor/List/tabs/btn2/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_237");
            transform.FindChild("Anchor/List/tabs/btn2/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_238");

            transform.FindChild("Anchor/List/tabs/btn3/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_239");
            transform.FindChild("Anchor/List/tabs/btn3/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_240");

            btnCash.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BUTTON_CHONGZHI");
            btnCash.AddComponent<UIEventListener>().onClick = OnChongZhi;

            base.OnAwake();

            // Cleared after base.OnAwake, so the title bar ends up with exactly gold, cash and
            // honour, whatever the base put in before.
            mTitleInfo.Clear();
            mTitleInfo.Add(TitleType.Gold);
            mTitleInfo.Add(TitleType.Cash);
            mTitleInfo.Add(TitleType.Hounor);

        }

        public override void OnStart()
        {
            InitTab(tabsArr);

            // playerInfo must exist before OnMainRoleInfoUpdate is called below, since that
            // handler refreshes it.
            playerInfo = this.PlayerMsg.AddComponent<PlayerInfoUI>();

            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += OnMainRoleInfoUpdate;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            OnMainRoleInfoUpdate();

            // Captured before any try-on can happen, so OnClose can restore the real cloth.
            roleCloth = RoleManager.Instance.roleBaseInfo.Cloth;

            // 设定默认切屏菜单
            OnTabClick(tabsArr[startIndex].gameObject);

            base.OnStart();
            ShowOnTop();
        }

        public override void OnTabClick(GameObject button)
        {
            // Re-clicking the active tab is ignored and the list is not rebuilt; curSelTab starts
            // null, so the first call from OnStart always passes.
            if (curSelTab == button)
            {
                return;
            }

            // Old rows are cleared before the new tab's rows are added.
            clearList();
            curSelTab = button;

            // Every tab is reset to the normal look first, then only the clicked one is switched
            // to the selected look.
            foreach (GameObject tempTab in tabsArr)
            {
                tempTab.transform.Find("selbg").gameObject.SetActive(false);
                tempTab.transform.Find("labSel").gameObject.SetActive(false);
                tempTab.transform.Find("labNormal").gameObject.SetActive(true);
                tempTab.transform.Find("Background").gameObject.SetActive(true);
            }
            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);

            // Dispatch on the button's object name; a tab named other than btn1, btn2 or btn3
            // leaves the list empty.
            switch(button.name)
            {
	           	case "btn1":
                    ShowXianShiGoods();
                break;

                case "btn2":
                    ShowRongYuGoods();
                break;

                case "btn3":
                    ShowZuanShiGoods();
                break;
            }
        }

        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_15018:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 清空右侧商品列表
        /// </summary>
        private void clearList()
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount and the child
            // indexes stay stable for the whole loop.
            for (int i = 0,cnt = listContent.transform.childCount;i < cnt;i++)
            {
                Transform child = listContent.transform.GetChild(i);
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// 推荐商品
        /// </summary>
        private void ShowXianShiGoods()
        {
            curTabType = ((int)ShopConst.SHOP_TYPE.Xianshi);

            foreach (ShopGoodsVo shopGoodsVO in ShopManager.Instance.shopGoodsList)
            {
                // Only goods with a positive xs_price get a row; e.g. prices 0, -1 and 30 give one
                // row.
                if (shopGoodsVO.xs_price <= 0)
                {
                    continue;
                }
                AddShopItem(curTabType, shopGoodsVO);
            }
        }

        /// <summary>
        /// 荣誉商品
        /// </summary>
        private void ShowRongYuGoods()
        {
            curTabType = ((int)ShopConst.SHOP_TYPE.Rongyu);

            foreach (ShopGoodsVo shopGoodsVO in ShopManager.Instance.shopGoodsList)
            {
                // Goods with honour 0 or less are skipped, so this tab lists only goods with a
                // positive honour value.
                if (shopGoodsVO.honour <= 0)
                {
                    continue;
                }
                AddShopItem(curTabType, shopGoodsVO);
            }
        }

        /// <summary>
        /// 钻石商品
        /// </summary>
        private void ShowZuanShiGoods()
        {
            curTabType = ((int)ShopConst.SHOP_TYPE.Cash);

            foreach (ShopGoodsVo shopGoodsVO in ShopManager.Instance.shopGoodsList)
            {
                // Keeps only goods whose honour is exactly 0; for non-negative honour values this
                // is the complement of the honour tab.
                if (shopGoodsVO.honour != 0)
                {
                    continue;
                }
                AddShopItem(curTabType, shopGoodsVO);
            }
        }

        /// <summary>
        /// 添加物品
        /// </summary>
        private void AddShopItem(int type, ShopGoodsVo shopGoodsVO)
        {
            GameObject shopItemObj = null;
            Transform itemTrans = null;
            Transform btnTrans = null;

            // Goods without basic data get no row at all; basic.type is read below to decide on
            // try-on.
            if (shopGoodsVO.basic == null)
            {
                return;
            }
            // itemObj
            if (type == (int)ShopConst.SHOP_TYPE.Xianshi)
            {
                // The time-limited tab uses its own prefab and never gets a try button.
                shopItemObj = ResourcesManager.Instance.InstantiateHUDObject("XianShiShopItem");
                btnTrans = shopItemObj.transform.FindChild("btnBuy");
                // content
                itemTrans = shopItemObj.transform;
            }
            else
            {
                shopItemObj = ResourcesManager.Instance.InstantiateHUDObject("ShopItem");
                btnTrans = shopItemObj.transform.FindChild("btnBuy");
                Transform btnTryTrans = shopItemObj.transform.FindChild("btnTry");

                btnTryTrans.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("TRY_WEAR");

                // content
                itemTrans = shopItemObj.transform;

                // 装备需要添加试穿功能
                if (shopGoodsVO.basic.type == GoodsConst.CTYPE_EUIP)
                {
                    // Only equipment gets a try listener and a visible try button; other goods
                    // hide the button.
                    itemTrans.FindChild("btnTry").gameObject.AddComponent<UIEventListener>().onClick = this.OnTryItem;
                    btnTryTrans.gameObject.SetActive(true);
                }
                else
                {
                    btnTryTrans.gameObject.SetActive(false);
                }
            }

            btnTrans.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_221");
            // SetData stores the goods on the ShopItem component, and the click handlers read them
            // back from there.
            shopItemObj.GetComponent<ShopItem>().SetData(type, shopGoodsVO);
            // 点击购买按钮事件绑定
            btnTrans.gameObject.AddComponent<UIEventListener>().onClick = OnBuyItem;

            // Lets a drag that starts on a row scroll the list rather than being taken by the row.
            shopItemObj.AddComponent<UIDragScrollView>().scrollView = listView;

            // The row takes the list's layer so the same UI camera draws it and hits it; its
            // position is zeroed and the table places it on the next reposition.
            itemTrans.gameObject.layer = listContent.gameObject.layer;
            itemTrans.parent = listContent.transform;
            itemTrans.localPosition = Vector3.zero;
            itemTrans.localScale = Vector3.one;

            // A click on the whole row opens the goods tip; the buy and try buttons carry their
            // own listeners.
            shopItemObj.gameObject.AddComponent<UIEventListener>().onClick = OnSelItem;
            listContent.repositionNow = true;
        }


        /// <summary>
        /// 选择一个物品
        /// </summary>
        private void OnSelItem(GameObject button)
        {
            // The listener sits on the row root, so the ShopItem is on the clicked object itself.
            ShopGoodsVo shopGoodsVO = button.GetComponent<ShopItem>().shopGoodsVO;
            EquipUtils.ShowGoodsTipsByGoodsId(shopGoodsVO.goods_id);
        }


        /// <summary>
        /// 购买物品
        /// </summary>
        private void OnBuyItem(GameObject button)
        {
            // The buy button is a direct child of the row, so ShopItem is looked up on its parent;
            // nesting the button deeper in the prefab would break this lookup.
            ShopGoodsVo shopGoodsVO = button.transform.parent.GetComponent<ShopItem>().shopGoodsVO;

            //知道的物品的类型 和id
            CCMD15019 ccmd = new CCMD15019();
            // Rows are rebuilt on every tab change, so curTabType always matches the tab the
            // clicked row belongs to.
            ccmd.type = curTabType;
            ccmd.id = shopGoodsVO.id;

            SendDataToServer(CMD.CMD_15019, ccmd);
        }

        /// <summary>
        /// 试穿装备
        /// </summary>
        private void OnTryItem(GameObject button)
        {
            // Same parent lookup as OnBuyItem. The change goes into the shared role info, so
            // anything else reading Cloth sees the tried item until OnClose restores it.
            ShopGoodsVo shopGoodsVO = button.transform.parent.GetComponent<ShopItem>().shopGoodsVO;

            // 更改衣装
            RoleManager.Instance.roleBaseInfo.Cloth = shopGoodsVO.goods_id;

            // 刷新显示
            playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
        }

        private void OnChongZhi(GameObject button)
        {
            // Top-up is handed to the MainInfoWindow found in the scene, so that window has to be
            // loaded while the shop is open.
            MainInfoWindow mainInfo = UnityEngine.Object.FindObjectOfType<MainInfoWindow>();
            mainInfo.OnClickAddCash(button);
        }

        private void OnMainRoleInfoUpdate()
        {
            // Runs once directly from OnStart, and after that on every RoleManager role-update
            // event.
            playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public override void OnClose(GameObject button)
        {
            // Both handlers are removed before the base closes the window, so no callback reaches
            // a closed shop.
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;

            // 返回界面后把衣装设置回去
            RoleManager.Instance.roleBaseInfo.Cloth = roleCloth;
            base.OnClose(button);
        }

        /// <summary>
        /// Index into tabsArr of the tab opened on start; it must lie within the array or OnStart
        /// throws.
        /// </summary>
        public int startIndex = 0;

        private PlayerInfoUI playerInfo;


        private static Dictionary<string, int> ds;
    }
}
