/*
 * Lists equipment the player can strengthen and lets them open the strengthen window for one item.
 * OnStart builds the rows, first from the equipped-goods dictionary and then from the backpack
 * dictionary, turns each matching GoodsInfo into an EquipVO kept in goodsList, and selects the
 * first row. Each row's labID label holds the equipment id. SelectEquip parses that id back, finds
 * the EquipVO with GetWeaponById, and hands it to equipInfoPanel along with OnSelectItem as the
 * panel's callback. weaponVo is the state that the selection and that callback share.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows {
public class SelEquipStrenWindow : BaseWindow {
	public EquipInfoPanel equipInfoPanel;
	public UIScrollView WeaponScroll;
	public UITable ListContent;
	
	/// <summary>
	/// Set by SelectEquip and read by OnSelectItem; it is null until a row is selected, or when no
	/// entry in goodsList matches the row's id.
	/// </summary>
	private EquipVO weaponVo;
	/// <summary>
	/// The highlighted row's background sprite; SelectEquip fades the old one out instantly, then
	/// fades the new one in over 0.4 seconds.
	/// </summary>
	private UISprite selectItem;
	private List<EquipVO> goodsList = new List<EquipVO>();
		
	public override void OnAwake()
	{
		
		transform.FindChild("SelectPanle/offset/goodsList/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_115");
		transform.FindChild("EquipInfoPanel/offset/labPrice").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_116");
		transform.FindChild("EquipInfoPanel/offset/btnParts/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_117");
		transform.FindChild("EquipInfoPanel/offset/btnEquip/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_118");
		transform.FindChild("EquipInfoPanel/offset/btnStrengthen/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_119");
		transform.FindChild("EquipInfoPanel/offset/Quality/labQuality").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_120");
		transform.FindChild("EquipInfoPanel/offset/labQiangHuaLevel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_121");

		base.OnAwake();
	}
	
	public override void OnStart()
	{
		ShowWeaponList();

		base.OnStart();
		
		NewStepManager.Instance.CheckNewStep();
	}
	
	public override void OnShowAnimationEnd ()
	{
		base.OnShowAnimationEnd ();
		// The scroll position is reset again once the show animation has finished, in addition to
		// the reset at the end of ShowWeaponList.
		WeaponScroll.ResetPosition();
	}
	
	private void ShowWeaponList()
	{
		EquipVO equipvo = null;
		List<GoodsInfo> cur_goods_list = new List<GoodsInfo>();
		Dictionary<int,GoodsInfo> GoodsList = GoodsListManage.Instance.CurEquipGoodsList;
		foreach(GoodsInfo info in GoodsList.Values)
		{
			// Equipped items are kept when they are weapons, equipment, chariots, rings or wings;
			// XPART is accepted only from the backpack below.
			if(info.type == (int)GoodsListManage.GOODS_TYPE.WEAPON || info.type == (int)GoodsListManage.GOODS_TYPE.EQUIP
				||info.type == (int)GoodsListManage.GOODS_TYPE.CHARIOT || info.type == (int)GoodsListManage.GOODS_TYPE.RING || info.type == (int)GoodsListManage.GOODS_TYPE.WING){
				cur_goods_list.Add(info);
			}
		}
		// Backpack rows follow the equipped rows, so the first row, which gets selected, is an
		// equipped item whenever anything equipped matches.
		GoodsList = GoodsListManage.Instance.BackPackGoodsList;
		foreach(GoodsInfo info in GoodsList.Values)
		{
			if(info.type == (int)GoodsListManage.GOODS_TYPE.WEAPON || info.type == (int)GoodsListManage.GOODS_TYPE.XPART || info.type == (int)GoodsListManage.GOODS_TYPE.EQUIP
				||info.type == (int)GoodsListManage.GOODS_TYPE.CHARIOT || info.type == (int)GoodsListManage.GOODS_TYPE.RING || info.type == (int)GoodsListManage.GOODS_TYPE.WING){
				cur_goods_list.Add(info);
			}
		}
		goodsList.Clear();
		foreach(GoodsInfo g_info in cur_goods_list)
		{
			equipvo = new EquipVO();
			equipvo.id = g_info.id;
			equipvo.basicId = g_info.goods_id;
			equipvo.name = g_info.name;
			equipvo.initProperties();
			goodsList.Add(equipvo);
		}
		
		int index = 0;
		foreach(GoodsInfo g_info in cur_goods_list)
		{
			equipvo = new EquipVO();
			equipvo.id = g_info.id;
			equipvo.basicId = g_info.goods_id;
			equipvo.name = g_info.name;
			equipvo.initProperties();
			goodsList.Add(equipvo);
				
			// Each row is parented under ListContent at the origin; the UITable lays the rows out
			// once repositionNow is set after the loop, and UIDragScrollView lets dragging a row
			// scroll WeaponScroll.
			GameObject goTabItem = ResourcesManager.Instance.InstantiateHUDObject("WeaponListItem");
			Transform trans = goTabItem.transform;
			UIDragScrollView dragScrollView = goTabItem.AddComponent< UIDragScrollView > ();
			dragScrollView.scrollView = WeaponScroll;
			trans.parent = ListContent.transform;
			trans.localPosition = new Vector3(0, 0, 0);
			trans.localScale = Vector3.one;
			updateItem(goTabItem, equipvo);
			// The first row is highlighted and passed to SelectEquip, so the info panel shows an
			// item as soon as the window opens; with no matching goods nothing is selected.
			if(index == 0){
				selectItem = goTabItem.transform.FindChild("selectbg").GetComponent<UISprite>();
				TweenAlpha.Begin(selectItem.gameObject,0.4f, 1f);
				SelectEquip(goTabItem);
			}
			index++;
		}
		ListContent.repositionNow = true;
		WeaponScroll.ResetPosition();
	}
	
	private void updateItem(GameObject obj, EquipVO item)
	{
		Transform trans = obj.transform;
		EquipUtils.ShowStar(trans, item);

		UITexture icon = null;
		UILabel labName = null;
		UILabel labID = null;
		UILabel labEquip = null;
		UILabel labStrenNUM = null;
		UIButton button = null;

		GameObject btnPluse;

		button = trans.GetComponent<UIButton>();
		icon = trans.FindChild("icon").GetComponent<UITexture>();
		labName = trans.FindChild("labName").GetComponent<UILabel>();
		labEquip = trans.FindChild("labEquip").GetComponent<UILabel>();
		labStrenNUM  = trans.FindChild("labStrenNum").GetComponent<UILabel>();
		labID = trans.FindChild("labID").GetComponent<UILabel > ();

		// btnPluse is optional in the row prefab; when it is present it is always hidden here.
		Transform pluse = trans.FindChild("btnPluse");
		if(pluse != null){
			btnPluse = pluse.gameObject;
			btnPluse.SetActive(false);
		}
		// Labels, icon and click handler are cleared and the button disabled before filling, so a
		// null item leaves an empty, unclickable row.
		labID.text = string.Empty;
		labName.text = string.Empty;
		labEquip.text = string.Empty;
		icon.mainTexture = null;
		trans.GetComponent<UIEventListener>().onClick = null;

		button.enabled = false;
		if(item != null){
			labID.text = item.id.ToString();
			icon.mainTexture = item.basic.goodsIcon();
			labName.text = item.basic.goods_name;
			// An equipped item shows the marker E; the strengthen count appears only when the item
			// can be strengthened and its count is above zero, e.g. a count of 3 shows 3 while 0
			// leaves the label unchanged.
			if (item.location == GoodsLocation.Equiping) {
				labEquip.text = "E";
			}
			if(item.CanStren() && item.stren_num > 0){
				labStrenNUM.text = item.stren_num.ToString();
			}
			
			button.enabled = true;
			button.tweenTarget = icon.gameObject;
			button.defaultColor = Color.white;
			// Clicking the row sends its GameObject to SelectEquip, which reads the id back from
			// labID.
			trans.GetComponent<UIEventListener>().onClick = SelectEquip;
		}
	}
	
	/// <summary>
	/// Linear search that returns the first non-null entry whose id matches, or null when none
	/// does.
	/// </summary>
	private EquipVO GetWeaponById(int id){
		foreach(EquipVO equip in goodsList){
			if(equip != null){
				if(equip.id == id){
					return equip;
				}
			}
		}
		return null;
	}
	
	public void SelectEquip(GameObject go)
	{
		Transform itemTf = go.transform.FindChild("labID");
		// The id makes a round trip through the label text set by updateItem; a row showing -1 is
		// ignored by the check below.
		int id = int.Parse(itemTf.gameObject.GetComponent<UILabel>().text);

		if(id != -1){
			if(selectItem != null){
				TweenAlpha.Begin(selectItem.gameObject,0, 0f);
			}


			selectItem = go.transform.FindChild("selectbg").GetComponent<UISprite>();
			TweenAlpha.Begin(selectItem.gameObject,0.4f, 1f);

			weaponVo = GetWeaponById(id);

			// The panel callback is reassigned on every selection; OnSelectItem reads weaponVo at
			// click time, so it acts on the latest selection.
			equipInfoPanel.ShowTipMsg(weaponVo,WeaponTip.TYPE_FOR_STREN);

			equipInfoPanel.OnSelectItemDelegateEvent = OnSelectItem;
		}
	}
	
	private void OnSelectItem()
	{
		if(weaponVo != null)
		{
			// The strengthen window opens only below EquipManager.MAX_STRAN_LEVEL; at or above
			// that level a localized alert is shown instead.
			if(weaponVo.level < EquipManager.MAX_STRAN_LEVEL) {
				StrengthenWindow win = ShowWindow("StrengthenWindow").GetComponent<StrengthenWindow>();

				// fromType is set before ShowEquipInfo is called on the new window.
				win.fromType = 1;
				win.ShowEquipInfo(weaponVo);
			} else {
				AlertMessageTip(LanguageManager.Instance.GetValueByKey("REACH_MAX_STRAN_LEVEL"));
			}
		}
	}

}
}
