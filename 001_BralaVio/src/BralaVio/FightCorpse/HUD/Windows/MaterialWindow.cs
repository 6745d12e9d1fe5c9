/*
 * Lets the player pick a backpack material that has a compose recipe, by tab, and then either sell
 * it or compose it into another good. A tab click rebuilds the item list from the backpack and
 * preselects its first item. The info panel then shows that item, and its select callback swaps to
 * the compose panel, where a stepper sets the count and the gold cost. Sale and compose requests
 * go to the server, and either reply reloads the item by id and rebuilds the current tab; weaponVo
 * holds the selected item across all these steps, and curMode records which request was last sent.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Material;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class MaterialWindow : BaseWindow
	{
		public class MaterialType
		{
			public const int QIANG = 0;

			public const int PEIJIAN = 1;

			public const int FANGJU = 2;
		}

		public GameObject ComposePartPanle;

		public GameObject composeContent;

		public UILabel labNUm;

		private EquipVO weaponVo;

		/// <summary>
		/// Set just before each server request so OnServerCallBack can choose between the info
		/// panel (after a sale) and the compose panel (after a compose).
		/// </summary>
		private CURMODE curMode;

		public EquipInfoPanel equipInfoPanel;

		public GameObject[] tabsArr;

		private GameObject curSelTab;

		public UIScrollView listView;

		public UITable listContent;

		private MaterialComposeVO materialComposeVO;

		/// <summary>
		/// Upper bound for the compose-count stepper; it starts at 99 and is recomputed from the
		/// held amount each time compose details are shown.
		/// </summary>
		private int maxNum = 99;

		/// <summary>
		/// Goods ids that have a compose recipe, mapped to their basic data; a tab lists a backpack
		/// good only if its goods id is a key here.
		/// </summary>
		private Dictionary<int, GoodsBasic> materialList = new Dictionary<int, GoodsBasic>();

		private static Dictionary<string, int> dq;

		public override void OnAwake()
		{
			transform.FindChild("Anchor/ComposetPanle/ComposeContent/bg/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_69");
			transform.FindChild("Anchor/ComposetPanle/ComposeContent/btnCompose/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_70");
			transform.FindChild("Anchor/ComposetPanle/ComposeContent/Num/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_71");
			transform.FindChild("Anchor/ComposetPanle/ComposeContent/Num/btnMax/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_72");
			transform.FindChild("Anchor/EquipInfoPanel/offset/buttons/btnParts/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_75");
			transform.FindChild("Anchor/EquipInfoPanel/offset/buttons/btnEquip/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_76");
			transform.FindChild("Anchor/EquipInfoPanel/offset/buttons/btnStrengthen/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_77");
			transform.FindChild("Anchor/EquipInfoPanel/offset/Quality/labQuality").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_78");
			transform.FindChild("Anchor/List/tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_79");
			transform.FindChild("Anchor/List/tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_80");
			transform.FindChild("Anchor/List/tabs/btn2/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_81");
			transform.FindChild("Anchor/List/tabs/btn2/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_82");
			transform.FindChild("Anchor/List/tabs/btn3/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_83");
			transform.FindChild("Anchor/List/tabs/btn3/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_84");
			base.OnAwake();
			InitTab(tabsArr, 132, 43);
			// Filled once per window. The recipe list's goods ids must be distinct, because
			// Dictionary.Add throws on a repeated key.
			foreach (MaterialComposeListVO materialComposeListVO in EquipManager.Instance.MaterialComposeListVO)
			{
				materialList.Add(materialComposeListVO.goods_id, GoodsListManage.Instance.getBasicGood(materialComposeListVO.goods_id));
			}
			composeContent.transform.FindChild("btnClose").gameObject.AddComponent<UIEventListener>().onClick = ShowSelectPanle;
			composeContent.transform.FindChild("btnCompose").gameObject.AddComponent<UIEventListener>().onClick = OnSubmitMaterialCompose;
			composeContent.transform.FindChild("Num/btnLeft").gameObject.AddComponent<UIEventListener>().onClick = OnPrevNum;
			composeContent.transform.FindChild("Num/btnRight").gameObject.AddComponent<UIEventListener>().onClick = OnNextNum;
			composeContent.transform.FindChild("Num/btnMax").gameObject.AddComponent<UIEventListener>().onClick = OnMaxNum;
			// The bag window stays hidden while this window is open and is shown again in OnClose.
			DelegateBagWindow.Instance.RunHideWin();
			// CloseHandler removes itself from OnCloseEvent when it runs, so this registration
			// fires for one close only.
			OnCloseEvent = (BaseWindow.DelegateEvent)Delegate.Combine(OnCloseEvent, new BaseWindow.DelegateEvent(CloseHandler));
			// The info panel's goods-count callback is the sale path: it sends the chosen count
			// for the selected item.
			equipInfoPanel.OnSelGoodsDelegateEvent = OnSelNum;
			// Paired with the unsubscription in OnClose; replies to both sale and compose requests
			// arrive through this handler.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
		}

		public override void OnStart()
		{
			// Building the first tab's list preselects its first item, so the following
			// ShowSelectPanle can open the info panel for it; if the tab is empty, nothing is
			// shown.
			OnTabClick(tabsArr[0].gameObject);
			ShowSelectPanle(null);
			base.OnStart();
		}

		public override void OnShowAnimationEnd()
		{
		}

		public override void OnTabClick(GameObject button)
		{
			// Clicking the active tab does nothing; OnServerCallBack clears curSelTab first to
			// force a rebuild of the same tab.
			if (curSelTab == button)
			{
				return;
			}

			// Cleared so that AddItem makes the new tab's first item the default selection.
			weaponVo = null;
			clearList();
			curSelTab = button;
			foreach (GameObject gameObject in tabsArr)
			{
				gameObject.transform.Find("selbg").gameObject.SetActive(false);
				gameObject.transform.Find("labSel").gameObject.SetActive(false);
				gameObject.transform.Find("labNormal").gameObject.SetActive(true);
				gameObject.transform.Find("Background").gameObject.SetActive(true);
			}
			button.transform.Find("labSel").gameObject.SetActive(true);
			button.transform.Find("selbg").gameObject.SetActive(true);
			button.transform.Find("labNormal").gameObject.SetActive(false);
			button.transform.Find("Background").gameObject.SetActive(false);
			// The tab name picks the backpack subtype filter: btn1 lists subtype 9, btn2 subtype
			// 12 and btn3 subtype 13. Any other name leaves the list empty.
			switch (button.name)
			{
				case "btn1":
					QiangXieGoods();
					break;
				case "btn2":
					FangJuGoods();
					break;
				case "btn3":
					PeiJianGoods();
					break;
			}
		}

		private void clearList()
		{
			// Unity's Destroy takes effect at the end of the frame, so childCount stays the same
			// while this loop runs and every child is visited.
			for (int i = 0; i < listContent.transform.childCount; i++)
			{
				Transform child = listContent.transform.GetChild(i);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		private void QiangXieGoods()
		{
			// Lists backpack goods that have a compose recipe and are subtype 9, wrapping each in
			// an EquipVO with its instance id, basic goods id and name. The two methods below
			// differ only in the subtype they accept.
			foreach (GoodsInfo value in GoodsListManage.Instance.BackPackGoodsList.Values)
			{
				if (materialList.ContainsKey(value.goods_id) && value.subtype == 9)
				{
					EquipVO equipVO = new EquipVO();
					equipVO.id = value.id;
					equipVO.basicId = value.goods_id;
					equipVO.name = value.name;
					equipVO.initProperties();
					AddItem(equipVO);
				}
			}
		}

		private void FangJuGoods()
		{
			foreach (GoodsInfo value in GoodsListManage.Instance.BackPackGoodsList.Values)
			{
				if (materialList.ContainsKey(value.goods_id) && value.subtype == 12)
				{
					EquipVO equipVO = new EquipVO();
					equipVO.id = value.id;
					equipVO.basicId = value.goods_id;
					equipVO.name = value.name;
					equipVO.initProperties();
					AddItem(equipVO);
				}
			}
		}

		private void PeiJianGoods()
		{
			foreach (GoodsInfo value in GoodsListManage.Instance.BackPackGoodsList.Values)
			{
				if (materialList.ContainsKey(value.goods_id) && value.subtype == 13)
				{
					EquipVO equipVO = new EquipVO();
					equipVO.id = value.id;
					equipVO.basicId = value.goods_id;
					equipVO.name = value.name;
					equipVO.initProperties();
					AddItem(equipVO);
				}
			}
		}

		private void AddItem(EquipVO item)
		{
			GameObject cell = null;
			Transform transform = null;
			if (item == null)
			{
				return;
			}
			// The first item added after a tab change becomes the default selection.
			if (weaponVo == null)
			{
				weaponVo = item;
			}
			cell = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
			transform = cell.transform;
			transform = cell.transform;
			// Lets a drag that starts on the cell scroll the list.
			cell.AddComponent<UIDragScrollView>().scrollView = listView;
			transform.gameObject.layer = listContent.gameObject.layer;
			transform.parent = listContent.transform;
			// Position and scale are reset after parenting; repositionNow below makes the UITable
			// lay the cells out on its next update.
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			WeaponItem component = cell.GetComponent<WeaponItem>();
			component.showNum = true;
			component.SetData(item);
			component.ClickItemDelegateEvent = ClickItemDelegateEvent;
			component.icon.mainTexture = item.basic.goodsIcon();
			listContent.repositionNow = true;
		}

		/// <summary>
		/// Selecting a cell, or restoring the selection, hides the compose panel and shows the info
		/// panel for the item in compose mode. The panel's select callback then leads to
		/// OnSelectItem.
		/// </summary>
		public void ClickItemDelegateEvent(EquipVO item)
		{
			weaponVo = item;
			ComposePartPanle.SetActive(false);
			equipInfoPanel.gameObject.SetActive(true);
			equipInfoPanel.ShowTipMsg(weaponVo, WeaponTip.TYPE_FOR_COMP);
			equipInfoPanel.OnSelectItemDelegateEvent = OnSelectItem;
		}

		private void OnPrevNum(GameObject go)
		{
			// int.Parse relies on labNUm holding digits, which holds because only OnSelectItem
			// ("1") and SetComposeNum (a number) write to it.
			int num = int.Parse(labNUm.text);
			// The count never drops below 1; from "1" it stays at 1.
			num = ((num - 1 >= 1) ? (num - 1) : 1);
			SetComposeNum(num);
		}

		private void OnNextNum(GameObject go)
		{
			int num = int.Parse(labNUm.text);
			// Clamped to maxNum: with maxNum 4 and the label at "4", the count stays at 4.
			num = ((num + 1 <= maxNum) ? (num + 1) : maxNum);
			SetComposeNum(num);
		}

		private void OnMaxNum(GameObject go)
		{
			SetComposeNum(maxNum);
		}

		private void SetComposeNum(int num)
		{
			// Without a recipe, the count and cost are left unchanged, so the stepper has no
			// effect.
			if (materialComposeVO != null)
			{
				labNUm.text = num.ToString();
				// The cost is the gold per compose times the count; for example, 50 gold at count
				// 3 shows 150.
				int gold = materialComposeVO.gold * int.Parse(labNUm.text);
				composeContent.transform.FindChild("gold/labGold").GetComponent<UILabel>().text = gold.ToString();
			}
		}

		private void updateItem(GameObject obj, EquipVO item)
		{
			WeaponItem component = obj.GetComponent<WeaponItem>();
			component.showNum = true;
			component.SetData(item);
			component.ClickItemDelegateEvent = ClickItemDelegateEvent;
			component.icon.mainTexture = item.basic.goodsIcon();
		}

		private void ShowSelectPanle(GameObject go)
		{
			ComposePartPanle.SetActive(false);
			// With no item (an empty tab), this only hides the compose panel.
			if (weaponVo != null)
			{
				ClickItemDelegateEvent(weaponVo);
			}
		}

		/// <summary>
		/// Fills the compose panel for weaponVo: source icon and name, and, when a recipe exists,
		/// held amount, amount needed per compose, target good and gold cost; otherwise it shows
		/// "--" placeholders. Callers only reach it with weaponVo set.
		/// </summary>
		private void ShowMaterialComposeDetail()
		{
			Transform transform = composeContent.transform.FindChild("icons/goods/icon");
			transform.GetComponent<UITexture>().mainTexture = weaponVo.basic.goodsIcon();
			transform = composeContent.transform.FindChild("icons/goods/labName");
			transform.GetComponent<UILabel>().text = weaponVo.basic.goods_name;
			materialComposeVO = EquipManager.Instance.GetMaterialComposeVO(weaponVo.basic.goods_id);
			if (materialComposeVO != null)
			{
				transform = composeContent.transform.FindChild("icons/goods/labNum");
				transform.GetComponent<UILabel>().text = weaponVo.num.ToString();
				transform = composeContent.transform.FindChild("icons/goods/labNeedNum");
				transform.GetComponent<UILabel>().text = "X " + materialComposeVO.num;
				// The stepper's upper bound is the held amount divided by the amount per compose;
				// for example, 6 held at 3 each gives 2. A result of 0 is raised to 1 so the range
				// 1..maxNum is never empty.
				maxNum = Mathf.CeilToInt(weaponVo.num / materialComposeVO.num);
				if (maxNum == 0)
				{
					maxNum = 1;
				}
				GoodsBasic basic = GoodsListManage.Instance.getBasicGood(materialComposeVO.compose_goods);
				transform = composeContent.transform.FindChild("icons/targetGoods/icon");
				transform.GetComponent<UITexture>().mainTexture = basic.goodsIcon();
				transform = composeContent.transform.FindChild("icons/targetGoods/labName");
				transform.GetComponent<UILabel>().text = basic.goods_name;
				transform = composeContent.transform.FindChild("gold/labGold");
				// Uses the count already on the label: "1" after a fresh selection, or the
				// previous count after a compose reply.
				int num = materialComposeVO.gold * int.Parse(labNUm.text);
				transform.GetComponent<UILabel>().text = num.ToString();
			}
			else
			{
				transform = composeContent.transform.FindChild("icons/goods/labNum");
				transform.GetComponent<UILabel>().text = "--";
				transform = composeContent.transform.FindChild("icons/targetGoods/icon");
				transform.GetComponent<UITexture>().mainTexture = null;
				transform = composeContent.transform.FindChild("icons/targetGoods/labName");
				transform.GetComponent<UILabel>().text = "--";
				transform = composeContent.transform.FindChild("gold/labGold");
				transform.GetComponent<UILabel>().text = "--";
			}
		}

		private void OnSubmitMaterialCompose(GameObject go)
		{
			// Marks the pending reply as a compose, so OnServerCallBack reopens the compose panel
			// if any of the item is left.
			curMode = CURMODE.COMPOSE;
			CCMD15307 cCMD = new CCMD15307();
			cCMD.id = weaponVo.id;
			// Command 15307 carries the item's instance id and the count taken from the stepper
			// label.
			cCMD.num = int.Parse(labNUm.text);
			SendDataToServer(15307, cCMD);
		}

		private void OnSelectItem()
		{
			if (weaponVo != null)
			{
				// Each new selection starts the count at 1 before the details are drawn, because
				// they read the label for the gold cost.
				labNUm.text = "1";
				ComposePartPanle.SetActive(true);
				equipInfoPanel.gameObject.SetActive(false);
				ShowMaterialComposeDetail();
			}
		}

		private void OnSelNum(int num)
		{
			// Sale request 15306 with type 1, one item id and its count; the reply always returns
			// to the info panel.
			curMode = CURMODE.SALE;
			CCMD15306 cCMD = new CCMD15306();
			cCMD.type = 1;
			cCMD.goodsIdList.Add(weaponVo.id);
			cCMD.goodsNumList.Add(num);
			SendDataToServer(15306, cCMD);
		}

		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
				// Only sale and compose replies are handled; all other commands pass through.
				case 15306:
				case 15307:
					OnServerCallBack(data);
					break;
			}
		}

		/// <summary>
		/// Reloads the item by id so its count reflects the server result, and rebuilds the current
		/// tab. The item stays selected while any of it is left; else the tab's first item is shown.
		/// </summary>
		private void OnServerCallBack(BaseCommand data)
		{
			// Looked up before OnTabClick, which replaces weaponVo with the rebuilt tab's first
			// item. A null result is treated as none of the item being left.
			EquipVO equipVO = EquipManager.Instance.GetEquipById(weaponVo.id);
			GameObject gameObject = curSelTab;
			// Clearing curSelTab makes OnTabClick rebuild the tab instead of returning early.
			curSelTab = null;
			OnTabClick(gameObject);
			if (equipVO != null)
			{
				weaponVo = equipVO;
			}
			if (curMode == CURMODE.SALE || equipVO == null)
			{
				ShowSelectPanle(null);
			}
			else
			{
				ShowMaterialComposeDetail();
			}
		}

		private void CloseHandler()
		{
			// Removes itself so the handler runs only on the first close.
			OnCloseEvent = (BaseWindow.DelegateEvent)Delegate.Remove(OnCloseEvent, new BaseWindow.DelegateEvent(CloseHandler));
		}

		/// <summary>
		/// Formats a bonus as NGUI colour markup: 5 gives "[00cc33] +5[-]", or " [00cc33]+5%[-]" as
		/// a percent. Zero or a negative value gives an empty string.
		/// </summary>
		private string AppendPro(int value, bool isPercent)
		{
			if (value > 0)
			{
				if (!isPercent)
				{
					return "[00cc33] +" + value + "[-]";
				}
				return " [00cc33]+" + value + "%[-]";
			}
			return string.Empty;
		}

		public override void OnClose(GameObject button)
		{
			// Undoes the hide done in OnAwake and drops the server subscription before the base
			// close.
			DelegateBagWindow.Instance.RunShowWin();
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			if (equipInfoPanel != null)
			{
				// The info panel is destroyed separately; Unity's null check also treats an
				// already destroyed panel as null.
				UnityEngine.Object.Destroy(equipInfoPanel.gameObject);
			}
			base.OnClose(button);
		}
	}
}
