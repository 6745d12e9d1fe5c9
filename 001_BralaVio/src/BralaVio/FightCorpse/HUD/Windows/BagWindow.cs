/*
 * Drives the backpack window: a tabbed item list (bagInfo) beside a player panel (playerUI), plus
 * a 16-slot selection panel used to pick items for selling or breaking down. Clicks on bag items
 * either open a WeaponTip or, while the selection panel is open, add the item to selGoodsList.
 * Clicks on a selection slot take one unit of that item back out. Confirming with btnOK sends
 * CMD_15306 with parallel id and count lists, and replies routed through OnReceiveServerData clear
 * the selection. curMode (NORMAL, SALE, DECOM, COMPOSE) decides which path a click takes, and
 * Initialize must run before OnStart because OnStart shows views that initUI has located and
 * wired.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Characters;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class BagWindow : BaseWindow
	{
		#region 变量区
        /// <summary>
        /// Values for showType and beginShowType, handled by Show: 0 shows the bag list, 1 opens
        /// the player-info window, and 2 enters decompose mode straight away.
        /// </summary>
        public const int SHOW_BAG = 0;
        public const int SHOW_PLAYERINFO = 1;
        public const int SHOW_DECOMPOSE = 2;
        /// <summary>
        /// Selection mode. SALE and DECOM route item clicks into selGoodsList, while NORMAL and
        /// COMPOSE route them to tips. It is reset to NORMAL only by Initialize and ShowPlayerInfo.
        /// </summary>
        private CURMODE curMode = CURMODE.NORMAL;
        /// <summary>
        /// Item that OnSelNum adds and OnSubmitMaterialCompose sends; OnClickItem and ShowTips set
        /// it before either of those runs.
        /// </summary>
        EquipVO curItem;
        private UILabel labTips;
        /// <summary>
        /// The 16 slot objects built in initUI; their count is also the cap on distinct selected
        /// entries.
        /// </summary>
        private List<GameObject> selGoodsUIList = new List<GameObject>();
        /// <summary>
        /// Chosen items with counts, one entry per item id; handed to bagInfo in Initialize and
        /// afterwards only changed in place.
        /// </summary>
        private List<SelGoodsVo> selGoodsList = new List<SelGoodsVo>();
		#endregion
		UnityEngine.Transform Anchor;

        // 所有已选物品列表
        GameObject selGoodsContent;
		
		#region 对外属性区
        public GameObject playerUI;
        public GameObject bagInfUI;
        public GameObject[] tabArr;
        public PlayerInfoUI playerInfo;
        public GoodsListView bagInfo;
		#endregion
		
		#region 私有属性区
        private GameObject tips;
        private WeaponTip tipsCls;
        private Vector3 spwanPos;
        /// <summary>
        /// Current Show type; ChangeType flips it between SHOW_BAG and SHOW_PLAYERINFO.
        /// </summary>
        private int showType;
        public GameObject btnSort;
        public GameObject btnDsty;
        public GameObject btnSell;
        private GameObject btnOK;
        private GameObject btnCancel;
        /// <summary>
        /// Tab last applied by OnTabClick. Null forces the next OnTabClick to run in full, which
        /// ReFreshList relies on.
        /// </summary>
        private GameObject curSelTab;
        /// <summary>
        /// Offset used to push the whole window off-screen in hideWindow and pull it back in
        /// showWindow.
        /// </summary>
        private Vector3 vet3 = new Vector3 (10000,10000,0);
        private DelegateBagWindow delegayeBag;
        private PlayerInfoWindow playerInfoWindow;
        /// <summary>
        /// Show type applied by OnStart; setting it before the window starts opens it on player
        /// info or in decompose mode.
        /// </summary>
        public int beginShowType = SHOW_BAG;
		#endregion
		
		#region 构造
		public BagWindow ()
		{
		}
		#endregion
		
		#region 初始化
		public override void Initialize ()
		{
            // 初始化文字
            GameObject goLabelSale = transform.FindChild("Anchor/offset/SelGoodsContent/bg/saleTitle/Label").gameObject; // 出售物品标签文字
            goLabelSale.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_186"); // 出售
            GameObject goLabelDesty = transform.FindChild("Anchor/offset/SelGoodsContent/bg/decomTitle/Label").gameObject; // 分解物品标签文字
            goLabelDesty.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_187"); // 分解
            GameObject goBtnOkLabel = transform.FindChild("Anchor/offset/SelGoodsContent/btnOK/Label").gameObject;
            goBtnOkLabel.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_188"); // 提交
            GameObject goBtnCancelLabel = transform.FindChild("Anchor/offset/SelGoodsContent/btnCancel/Label").gameObject;
            goBtnCancelLabel.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_189"); // 取消

            InitTab(tabArr, 114, 42);
           
            // Each tab gets the same text on its normal and selected labels, keyed by its index:
            // tab 0 reads BAGPACK_TAB_TITLE0.
            UnityEngine.Transform item = null;
            for (int i = 0; i < tabArr.Length; i++)
            {
                item = tabArr[i].transform;
                item.FindChild("labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BAGPACK_TAB_TITLE" + i);
                item.FindChild("labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BAGPACK_TAB_TITLE" + i);
            }
            base.Initialize();
            curMode = CURMODE.NORMAL;
            initUI();
            // selGoodsList is never reassigned, only cleared, added to or shrunk, so bagInfo keeps
            // seeing the current selection after this hand-over.
            bagInfo.selGoodsList = selGoodsList;
		}
		#endregion
		
		public override void OnStart ()
		{
            // The close-event handler is removed in CloseHandler; the network and role handlers
            // are removed in OnClose.
            OnCloseEvent += CloseHandler;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += OnMainRoleInfoUpdate;
            // Called once directly so the player panel shows current data before any update event
            // fires.
            OnMainRoleInfoUpdate();
            Show(beginShowType);
            NewStepManager.Instance.CheckNewStep();
            base.OnStart();
            // Selects the first tab, which fills bagInfo with that tab's category.
            OnTabClick(tabArr[0]);
		}
		
		#region 函数区
		
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void initUI()
        {
            Anchor = transForm.FindChild("Anchor");
            playerUI.SetActive(true);
            bagInfUI.SetActive(true);
            playerUI.transform.localPosition = new Vector3(-250, -50, 0);
            bagInfUI.transform.localPosition = new Vector3(235, -50, 0);
            // The bag view's slot count comes from the role's cell_num.
            bagInfo.emptyItemNum = RoleManager.Instance.roleBaseInfo.cell_num;
            // 注入点击事件
            bagInfo.ClickItemDelegateEvent = OnClickItem;
            bagInfo.LongPressItemDelegateEvent = LongPressItem;
            bagInfo.UnLongPressItemDelegateEvent = UnLongPressItem;

            btnDsty.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_215");
            btnSell.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_216");

            // 注入排序事件
            btnSort.AddComponent<UIEventListener>().onClick = OnClickHandler;
            // 注入分解按钮事件
            btnDsty.AddComponent<UIEventListener>().onClick = OnClickHandler;
            // 注入出售按钮
            btnSell.AddComponent<UIEventListener>().onClick = OnClickHandler;

            selGoodsContent = Anchor.FindChild("offset/SelGoodsContent").gameObject;
            labTips = selGoodsContent.transform.FindChild("bg/labTips").GetComponent<UILabel>();
            // Starts hidden. Its active state is what OnClickItem and LongPressItem test to tell
            // selection mode from normal browsing.
            selGoodsContent.SetActive(false);
            btnOK = selGoodsContent.transform.FindChild("btnOK").gameObject;
            btnCancel = selGoodsContent.transform.FindChild("btnCancel").gameObject;
            // btnOK and btnCancel share OnClickHandler with the three bag buttons. It tells them
            // apart by GameObject name, so the names must match the switch cases there.
            btnOK.AddComponent<UIEventListener>().onClick = OnClickHandler;
            btnCancel.AddComponent<UIEventListener>().onClick = OnClickHandler;
            UnityEngine.Transform listTrans = selGoodsContent.transform.FindChild("weaponBox/List");
            // Slots form a 4-column grid 96 units apart: slot 5 gets item_x 1 and item_y 1, so its
            // position is (96, -96).
            int item_x = 0;
            int item_y = 0;
            // 初始有16个有效位置。 
            for (int i = 0; i < 16; i++)
            {
                GameObject curGameObject = InstantiateHUDObject("WeaponItem");
                UnityEngine.Transform tran = curGameObject.transform;
                item_x = i % 4;
                item_y = i / 4;
                tran.parent = listTrans;
                tran.localPosition = new Vector3(item_x * 96, (-item_y) * 96);
                tran.localScale = Vector3.one;

                selGoodsUIList.Add(curGameObject.gameObject);
            }

            // These hooks and the delegayeBag registrations below are undone in CloseHandler.
            BagPackManager.Instance.OnRefreshGoodsList += ReFreshList;
            BagPackManager.Instance.OnRefreshGoodsList += playerInfo.ShowPlayerEquip;
            BagPackManager.Instance.OnEquipGoodsCallBack += playerInfo.OnEquipGoodsCallBack;
            delegayeBag = DelegateBagWindow.Instance;
            delegayeBag.AddToChangeType(ChangeType);
            delegayeBag.AddToSelOnBody(SelWeaponOnBody);
            delegayeBag.AddHideWin(hideWindow);
            delegayeBag.AddShowWin(showWindow);
        }

        public override void OnTabClick(GameObject button)
        {
            // Re-clicking the selected tab does nothing; ReFreshList clears curSelTab first to get
            // past this.
            if (curSelTab == button)
            {
                return;
            }
            curSelTab = button;
            // Every tab is reset to the unselected look, then only the clicked one is switched to
            // the selected look.
            foreach (GameObject go in tabArr)
            {
                go.transform.Find("selbg").gameObject.SetActive(false);
                go.transform.Find("labSel").gameObject.SetActive(false);
                go.transform.Find("labNormal").gameObject.SetActive(true);
                go.transform.Find("Background").gameObject.SetActive(true);
            }
            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);
            // Tab names btn1 to btn4 pick weapon, parts, equip or other; any other name changes
            // only the visuals.
            switch (button.name)
            {
                case "btn1":
                    bagInfo.ShowBackPackWeapon();
                    break;
                case "btn2":
                    bagInfo.ShowBackPackParts();
                    break;
                case "btn3":
                    bagInfo.ShowBackPackEquip();
                    break;
                case "btn4":
                    bagInfo.ShowBackPackOther();
                    break;
            }
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public void ReFreshList()
        {
            // Re-applies the current tab so the list reloads after BagPackManager reports a
            // change.
            var curTab = curSelTab;
            curSelTab = null;
            OnTabClick(curTab);        
        }

        /// <summary>
        /// 显示窗口(0背包，1.玩家属性情况)
        /// </summary>
        private void Show(int type)
        {
            showType = type;
            switch (showType)
            {
                case SHOW_BAG:
                    bagInfo.gameObject.SetActive(true);
                    playerInfo.ShowBtnTxt(LanguageManager.Instance.GetValueByKey("BACKPACK_BTN_TITLE1"));
                    break;
                // Opens PlayerInfoWindow in the bag's place and hides bagInfo; its close callback
                // returns to SHOW_BAG.
                case SHOW_PLAYERINFO:
                    playerInfoWindow = ShowWindow("PlayerInfoWindow").GetComponent<PlayerInfoWindow>();
                    playerInfoWindow.OnCloseEvent = PlayerInfoWindowClose;
                    playerInfoWindow.transform.localPosition = new Vector3(235, -19, 0);
                    bagInfo.gameObject.SetActive(false);
                    playerInfoWindow.isModle = false;
                    playerInfoWindow.isTip = false;
                    NGUITools.BringForward(playerInfoWindow.gameObject);
                    playerInfo.ShowBtnTxt(LanguageManager.Instance.GetValueByKey("BACKPACK_BTN_TITLE2"));
                    break;
                // Decompose start: btnOK moves to x 200 and btnCancel is hidden. The btnDsty click
                // is then replayed to enter DECOM mode and open the selection panel.
                case SHOW_DECOMPOSE:
                    UnityEngine.Vector3 pos = btnOK.transform.localPosition;
                    pos.x = 200f;
                    btnOK.transform.localPosition = pos;
                    bagInfo.gameObject.SetActive(true);
                    btnCancel.SetActive(false);
                    playerInfo.ShowBtnTxt(LanguageManager.Instance.GetValueByKey("BACKPACK_BTN_TITLE1"));
                    OnClickHandler(btnDsty);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 玩家属性界面关闭时回调
        /// </summary>
        private void PlayerInfoWindowClose()
        {
            Show(SHOW_BAG);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Only replies to the sell/decompose and compose commands are handled; every other
            // command is ignored here.
            switch (cmd)
            {
                case CMD.CMD_15306:
                case CMD.CMD_15307:
                    OnServerCallBack(data);
                    break;
            }
        }

        private void OnServerCallBack(BaseCommand data)
        {
            // In SALE mode any such reply empties the selection and redraws the slots.
            if (curMode == CURMODE.SALE)
            {
                selGoodsList.Clear();
                ShowSelGoodsList();
            }
            else if (curMode == CURMODE.DECOM && data is SCMD15307)
            {
                selGoodsList.Clear();
                ShowSelGoodsList();
                // Only the break-down reply (SCMD15307) is this mode's result; a compose reply
                // (15307, SCMD15010) arriving in this mode is left alone.
                DeComposeMaterialList((SCMD15307)data);
            }
        }

        /// <summary>
        /// 显示仓库兑换列表
        /// </summary>
        /// <param name="data"></param>
        private void DeComposeMaterialList(SCMD15307 data)
        {
            // 打开分解碎片仓库//
            DeComposeMaterialWindow openUI = ShowWindow("DeComposeMaterialWindow").GetComponent<DeComposeMaterialWindow>();
            // Passes the reply's materialDic to the newly opened window for display.
            openUI.ShowSelGoodsList(data.materialDic);
        }

        // 单击事件处理函数
        private void OnClickHandler(GameObject go)
        {
            switch (go.name)
            {
                case "btnSort":
                    OnChangeWindowShow(0);
                    break;
                case "btnSell":
                    // Entering a mode hides the three bag buttons; ShowPlayerInfo brings them
                    // back.
                    curMode = CURMODE.SALE;
                    btnSort.SetActive(false);
                    btnDsty.SetActive(false);
                    btnSell.SetActive(false);
                    OnChangeWindowShow(WeaponTip.TYPE_FOR_SALE);
                    break;
                case "btnDsty":
                    curMode = CURMODE.DECOM;
                    btnSort.SetActive(false);
                    btnDsty.SetActive(false);
                    btnSell.SetActive(false);
                    OnChangeWindowShow(WeaponTip.TYPE_FOR_DEC);
                    break;
                case "btnOK":
                    // An empty selection only raises an alert, and nothing is sent.
                    if (selGoodsList.Count < 1)
                    {
                        if (curMode == CURMODE.SALE)
                        {
                            AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_SEL_SALE_GOODS")); // 请选择要出售的物品。
                        }
                        else if (curMode == CURMODE.DECOM)
                        {
                            AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_SEL_DECOM_GOODS")); // 请选择要分解的物品。
                        }
                    }
                    else
                    {
                        // Any mode other than SALE takes the decompose confirmation. The request
                        // itself is built by the chosen callback once the user confirms.
                        if (curMode == CURMODE.SALE)
                        {
                            AlertConfirm(LanguageManager.Instance.GetValueByKey("SELL_CONFIRM"), DoSellEquip); // 确定要出售这些物品吗？
                        }
                        else
                        {
                            AlertConfirm(LanguageManager.Instance.GetValueByKey("DECOMPOSE_CONFIRM"), DoDeComposeEquip); // 确定要分解这些装备吗？
                        }
                    }
                    break;
                case "btnCancel":
                    // Cancel drops the whole selection and returns to NORMAL before hiding the
                    // panel.
                    ShowPlayerInfo();
                    selGoodsContent.SetActive(false);
                    break;
                default:
                    break;
            }
        }

        private void DoDeComposeEquip()
        {
            // goodsIdList and goodsNumList are filled in step, so index i of each describes the
            // same entry. Type 2 marks a decompose request, while DoSellEquip sends type 1 under
            // the same command.
            CCMD15306 data = new CCMD15306();
            data.type = 2; // 装备兑换为碎片
            foreach (SelGoodsVo vo in selGoodsList)
            {
                data.goodsIdList.Add(vo.equipVO.id);
                data.goodsNumList.Add(vo.num);
            }
            SendDataToServer(CMD.CMD_15306, data);
        }

        /// <summary>
        /// 出售装备
        /// </summary>
        private void DoSellEquip()
        {
            CCMD15306 data = new CCMD15306();
            data.type = 1; // 出售
            foreach (SelGoodsVo vo in selGoodsList)
            {
                data.goodsIdList.Add(vo.equipVO.id);
                data.goodsNumList.Add(vo.num);
            }
            SendDataToServer(CMD.CMD_15306, data);
        }

        /// <summary>
        /// 切换成显示玩家信息
        /// </summary>
        private void ShowPlayerInfo()
        {
            // Clearing before the redraw empties all 16 slots; the bag filters are then lifted and
            // the list reloaded.
            selGoodsList.Clear();
            ShowSelGoodsList();
            bagInfo.showEquipOnly = false;
            bagInfo.showMaterialOnly = false;
            curMode = CURMODE.NORMAL;
            playerUI.SetActive(true);
            btnSort.SetActive(true);
            btnDsty.SetActive(true);
            btnSell.SetActive(true);
            bagInfo.ShowGoodsList();
        }

        // 切换窗口显示．目前有出售列表，物品合成，分解列表。出售列表与分解列表用到同一个窗口＝＝＝＝＝＝＝
        public void  OnChangeWindowShow(int type)
        {
            // Sale and decompose share selGoodsContent and differ only by the visible title and
            // tip text; compose only hides the player panel.
            if (type == WeaponTip.TYPE_FOR_SALE)
            {
                playerUI.SetActive(false);
                selGoodsContent.transform.FindChild("bg/saleTitle").gameObject.SetActive(true);
                selGoodsContent.transform.FindChild("bg/decomTitle").gameObject.SetActive(false);
                labTips.text = LanguageManager.Instance.GetValueByKey("SALE_GOODS_TIP");
                selGoodsContent.SetActive(true);
            }
            else if (type == WeaponTip.TYPE_FOR_DEC) // 分解
            {
                playerUI.SetActive(false);
                selGoodsContent.transform.FindChild("bg/saleTitle").gameObject.SetActive(false);
                selGoodsContent.transform.FindChild("bg/decomTitle").gameObject.SetActive(true);
                labTips.text = LanguageManager.Instance.GetValueByKey("DECOM_GOODS_TIP");
                selGoodsContent.SetActive(true);
            }
            else if (type == WeaponTip.TYPE_FOR_COMP)
            {
                playerUI.SetActive(false);
            }
        }

        // 穿戴装备
        private void SelWeaponOnBody(EquipVO item)
        {
            ShowTips(item,WeaponTip.TYPE_ONBODY);
        }

        /// <summary>
        /// 处理点击物品事件
        /// </summary>
        /// <param name="item"></param>
        public void OnClickItem(EquipVO item)
        {
            // With the selection panel open, a click adds one unit of the item; otherwise it opens
            // a bag tip.
            if (selGoodsContent.activeInHierarchy)
            {
                // Once 16 entries are selected, every click is refused, including one on an item
                // already listed.
                if (selGoodsUIList.Count == selGoodsList.Count)
                {
                    AlertMessageTip(LanguageManager.Instance.GetValueByKey("SEL_GOODS_FULL")); // 选择的物品数量已经超过上限。
                    return;
                }
                // In NORMAL or COMPOSE mode with the panel open, a click does nothing.
                if (curMode == CURMODE.SALE)
                {
                    curItem = item;
                    OnSelNum(1);
                }
                else if (curMode == CURMODE.DECOM)
                {
                    curItem = item;
                    OnSelNum(1);
                }
            }
            else
            {
                ShowTips(item, WeaponTip.TYPE_INBAG);
            }
        }

        private void UnLongPressItem(EquipVO item)
        {
            // Closes whichever tip this window opened last, when the press ends.
            if (tipsCls != null)
            {
                tipsCls.Close();
            }
        }

        /// <summary>
        /// 长按物品处理
        /// </summary>
        /// <param name="item"></param>
        private void LongPressItem(EquipVO item)
        {
            // Only while the selection panel is open, a long press shows a view-only tip beside
            // the list, with no mask or modal and no hide on outside click, so it stays until the
            // press ends.
            if (selGoodsContent.activeInHierarchy)
            {
                if (curMode == CURMODE.SALE)
                {
                    ShowTips(item, WeaponTip.TYPE_FOR_SALE, true);
                }
                else if (curMode == CURMODE.DECOM)
                {
                    ShowTips(item, WeaponTip.TYPE_FOR_DEC, true);
                }
                if (tipsCls != null)
                {
                    tipsCls.isMask = false;
                    tipsCls.isModle = false;
                    tipsCls.clickSpaceHidden = false;
                    tipsCls.transform.localPosition = new UnityEngine.Vector3(-260, 0, 0);
                }
            }
        }

        /// <summary>
        /// 长按选择物品处理
        /// </summary>
        /// <param name="item"></param>
        private void SelGoodsLongPressItem(EquipVO item)
        {
            // Same as LongPressItem but placed at x 150 for the selection slots, and without the
            // panel check.
            if (curMode == CURMODE.SALE)
            {
                ShowTips(item, WeaponTip.TYPE_FOR_SALE, true);
            }
            else if (curMode == CURMODE.DECOM)
            {
                ShowTips(item, WeaponTip.TYPE_FOR_DEC, true);
            }
            if (tipsCls != null)
            {
                tipsCls.isMask = false;
                tipsCls.isModle = false;
                tipsCls.clickSpaceHidden = false;
                tipsCls.transform.localPosition = new UnityEngine.Vector3(150, 0, 0);
            }
        }

        // 显示tips
        private void ShowTips(EquipVO item, int type)
        {
            ShowTips(item, type, false);
        }

        private void ShowTips(EquipVO item, int type,bool viewOnly)
        {
            // A null item is ignored; otherwise curItem is set so OnSelNum acts on the item the
            // tip shows.
            if (item != null)
            {
                curItem = item;
                // Only one tip is kept: the previous one is destroyed before a new WeaponTip is
                // opened.
                if (tips != null && tips.transform != null)
                {
                    DestroyObject(tips);
                }
                tips = ShowWindow("WeaponTip");
                tipsCls = tips.GetComponent<WeaponTip>();
                if (type == WeaponTip.TYPE_FOR_SALE || type == WeaponTip.TYPE_FOR_DEC) // 出售与分解模式，点击tips上面的选择按钮将物品放入出售分解列表
                {
                    tipsCls.OnSelNumDelegateEvent = OnSelNum;
                }
                // Material items get the compose callback whatever the tip type.
                if (item.isMaterial())
                {
                    tipsCls.OnSelGoodsDelegateEvent = OnMaterialCompose;
                }
                tipsCls.viewOnly = viewOnly;
                tipsCls.ShowTipMsg(item, type);
            }
        }

        // 出售
        private void OnSelNum(int num)
        {
            // isNewAdd is true when an entry with curItem's id already exists; that entry's count
            // grows instead of a new one being added. Selecting the same item twice therefore
            // gives one entry with num 2.
            bool isNewAdd = false;
            SelGoodsVo vo = null;
            foreach (SelGoodsVo tmp in selGoodsList)//查找已存在的ID
            {
                if (tmp.equipVO.id == curItem.id)
                {
                    tmp.num = tmp.num + num;
                    vo = tmp;
                    isNewAdd = true;
                    break;
                }
            }
            if (!isNewAdd) // 重复添加。也就是新加。
            {
                vo = new SelGoodsVo();
                vo.equipVO = curItem;
                vo.num = num;
                selGoodsList.Add(vo);
            }
            // Both views redraw: the bag list through the shared selGoodsList, and the selection
            // slots.
            bagInfo.ShowGoodsList(); // 背包列表显示
            ShowSelGoodsList(); // 显示所选列表
        }

        // 取消选定物品
        private void OnCancelSel(EquipVO selItem)
        {
            // Takes one unit back: an entry at num 2 drops to 1 and stays, while one at num 1
            // drops to 0 and is removed.
            foreach (SelGoodsVo tmp in selGoodsList)
            {
                if (tmp.equipVO.id == selItem.id)
                {
                    tmp.num = tmp.num - 1;
                    if (tmp.num < 1)
                    {
                        selGoodsList.Remove(tmp);
                    }
                    ShowSelGoodsList();
                    bagInfo.ShowGoodsList(); // 背包列表显示
                    // Leaving the loop right after Remove keeps the foreach from continuing over
                    // the changed list.
                    break;
                }
            }
        }

        // 显示已选列表
        private void ShowSelGoodsList()
        {
            int total = 0;
            // Every slot is rebound to the cancel and long-press handlers on each redraw. Slot i
            // shows entry i, and slots past the end are cleared.
            for (int i = 0; i < selGoodsUIList.Count; i++)
            {
                UnityEngine.Transform child = selGoodsUIList[i].transform;
                WeaponItem goodsItem = child.GetComponent<WeaponItem>();
                goodsItem.ClickItemDelegateEvent = OnCancelSel;
                goodsItem.LongPressItemDelegateEvent = SelGoodsLongPressItem;
                goodsItem.UnLongPressItemDelegateEvent = UnLongPressItem;
                if (i < selGoodsList.Count)
                {
                    SelGoodsVo tmp = selGoodsList[i];
                    EquipVO vo = tmp.equipVO;
                    // Counts are shown only on medicinal items.
                    goodsItem.showNum = vo.isMedicinal();
                    goodsItem.SetData(vo, tmp.num);
                    // total sums sell_price × num: 3 of an item priced 50 adds 150.
                    total += (vo.basic.sell_price * tmp.num);
                }
                else
                {
                    goodsItem.showNum = false;
                    goodsItem.SetData(null); // 给goods上无数据。及显示为空
                }
            }
            // Only SALE mode shows the total; other modes keep their tip text.
            if (curMode == CURMODE.SALE)
            {
                labTips.text = LanguageManager.Instance.GetValueByKey("SALE_GOODS_TIP") + total; // 出售列表说明
            }
        }

        // 物品合成(点击物品合成按钮)
        private void OnMaterialCompose()
        {
            // Reached through a material tip's compose callback set in ShowTips.
            curMode = CURMODE.COMPOSE;

            OnChangeWindowShow(WeaponTip.TYPE_FOR_COMP);
            ShowMaterialComposeDetail();
        }

        private void ShowMaterialComposeDetail()
        {
 
        }
        private void OnCancelMaterialCompose(GameObject go)
        {
            ShowPlayerInfo();
        }

        private void OnSubmitMaterialCompose(GameObject go)
        {
            // Sends CMD_15307 for curItem, the item of the last tip or click.
            CCMD15307 data = new CCMD15307();
            data.id = curItem.id;
            SendDataToServer(CMD.CMD_15307, data);
        }

        #region 无OnDestroy方法
        private void ChangeType()
        {
            // Toggles between bag and player info. Any open PlayerInfoWindow is closed first, so
            // at most one is held.
            showType = showType == SHOW_BAG ? SHOW_PLAYERINFO : SHOW_BAG;
            if(playerInfoWindow!=null)
            {
                playerInfoWindow.Close();
                playerInfoWindow = null;
            }
            Show(showType);
        }
        #endregion
        #region 回调函数
        /// <summary>
        /// 刷新玩家信息回调
        /// </summary>
        private void OnMainRoleInfoUpdate()
        {
            // Pushes the current role info into the player panel; runs on role updates and once in
            // OnStart.
            playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
        }

        private void CloseHandler ()
		{
            
            // Undoes the BagPackManager and delegayeBag hooks from initUI, then disposes the
            // player panel and closes any PlayerInfoWindow. Removing itself keeps it from running
            // again on a later close.
            OnCloseEvent -= CloseHandler;
            BagPackManager.Instance.OnRefreshGoodsList -= ReFreshList;
            BagPackManager.Instance.OnRefreshGoodsList -= playerInfo.ShowPlayerEquip;
            BagPackManager.Instance.OnEquipGoodsCallBack -= playerInfo.OnEquipGoodsCallBack;
            delegayeBag.RemoveToChangeType(ChangeType);
            delegayeBag.RemoveInSelInBag(OnClickItem);
            delegayeBag.RemoveToSelOnBody(SelWeaponOnBody);
            delegayeBag.RemoveHideWin(hideWindow);
            delegayeBag.RemoveShowWin(showWindow);
            if(playerInfo!=null)
            {
                playerInfo.Dispose();
            }
            if (playerInfoWindow != null)
            {
                playerInfoWindow.Close();
                playerInfoWindow = null;
            }
        }

        
        private void showWindow()
        {
            // hideWindow and showWindow must alternate: each hide adds vet3 and each show
            // subtracts it, so two hides in a row leave the window 20000 units off on each axis.
            transForm.localPosition -= this.vet3;
        }

        private void hideWindow()
        {
            transForm.localPosition += this.vet3;
        }
        #endregion

		/// <summary>
		/// 关闭当前界面窗口
		/// </summary>
        public override void OnClose(GameObject button)
        {
            // Removes the network and role subscriptions made in OnStart along with the bag hooks.
            // Removing a handler that is no longer attached leaves a C# event unchanged, so
            // overlap with CloseHandler changes nothing.
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            BagPackManager.Instance.OnRefreshGoodsList -= ReFreshList;
            BagPackManager.Instance.OnRefreshGoodsList -= playerInfo.ShowPlayerEquip;
            BagPackManager.Instance.OnEquipGoodsCallBack -= playerInfo.OnEquipGoodsCallBack;
            if (delegayeBag != null)
            {
                delegayeBag.RemoveHideWin(hideWindow);
                delegayeBag.RemoveHideWin(showWindow);
                delegayeBag.RemoveToChangeType(ChangeType);
                delegayeBag.RemoveInSelInBag(OnClickItem);
                delegayeBag.RemoveToSelOnBody(SelWeaponOnBody);
            }
            base.OnClose(null);
        }
		#endregion
		
	}
}
