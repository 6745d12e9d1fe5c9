/*
 * Builds one reward row for a star-threshold award. SetData stores the award and fills itemsList
 * with one WeaponItem per positive currency field and per entry in the goods string. It then
 * either greys out the claim button or wires it to raise OnGetAwardDelegateEvent with the stored
 * award. Every item gets a UIDragScrollView bound to the passed scroll view, so dragging an item
 * scrolls the list. Currency entries show a loaded icon and a count. Goods entries are turned into
 * EquipVO objects and open a tips popup when clicked.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Utils;
using LitJson;
using  BrateLix.Scene.VO.map;
using  BrateLix.Scene.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class FubenAwardItem : MonoBehaviour
	{
		public UISprite spBg;
		public UILabel labStar;
		public GameObject btnAward;

		public GameObject itemsList;
		private UIScrollView listView;
		
		public delegate void GetAwardDelegateEvent(FuBenAwardVO vo);
		/// <summary>
		/// Raised by OnGetAward with the award given to SetData; it may stay unassigned because
		/// OnGetAward checks for null.
		/// </summary>
		public GetAwardDelegateEvent OnGetAwardDelegateEvent;

		private FuBenAwardVO fuBenAwardVO;


		public void SetData (CityVO cityVO,FuBenAwardVO vo, UIScrollView view)
		{
			fuBenAwardVO = vo;

			btnAward.transform.FindChild ("Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("FUBEN_GET_AWARD");
			
			// Must be set before any AddItem call, since each created item binds its
			// UIDragScrollView to listView.
			listView = view;
			labStar.text = "X" + vo.star.ToString ();
			
			// Each field adds an entry only when positive, and its id picks the "icon_<id>"
			// texture in AddItem; for example, gold 500 adds icon_1 with the label "X500".
			if (vo.exp > 0) {
				AddItem (ItemType.OTHER, 5, vo.exp);
			}
			
			if (vo.gold > 0) {
				AddItem (ItemType.OTHER, 1, vo.gold);
			}
			
			if (vo.cash > 0) {
				AddItem (ItemType.OTHER, 2, vo.cash);
			}
			
			if (vo.energy > 0) {
				AddItem (ItemType.OTHER, 3, vo.energy);
			}
			
			if (vo.love > 0) {
				AddItem (ItemType.OTHER, 4, vo.love);
			}
			
			// Entries are comma-separated and each is "id|star|count", so "1001|3|2" adds goods
			// type 1001 at star 3 with count 2; int.Parse throws on a malformed or short entry.
			if (vo.goods != string.Empty) {
				string[] goodsData = vo.goods.Split (new char[]{','});
				foreach (string str in goodsData) {
					string[] strArr = str.Split (new char[]{'|'});
					AddItem (ItemType.GOODS, int.Parse (strArr [0]), int.Parse (strArr [1]), int.Parse (strArr [2]));
				}
			}
			
			// The award is claimable only once the city's current stars reach vo.star; below that
			// the button is disabled and restyled, and no click listener is attached.
			if (cityVO.curStar < vo.star) {
				spBg.spriteName = "tanchuangmb02";
				btnAward.GetComponent<UIButton> ().enabled = false;
				btnAward.transform.FindChild ("Background").GetComponent<UISprite> ().spriteName = "hsanniu01";
				btnAward.transform.FindChild ("Label").GetComponent<UILabel> ().gradientTop = new Color (0.8666667f, 0.8745098f, 0.8862745f);
				btnAward.transform.FindChild ("Label").GetComponent<UILabel> ().gradientBottom = new Color (0.42745098f, 0.42745098f, 0.42745098f);

			} 
			else {
				btnAward.AddComponent<UIEventListener> ().onClick = OnGetAward;
			}
		}
		
		private enum ItemType
		{
			OTHER = 0,
			GOODS = 1
		}
		/// <summary>
		/// Overload for currency entries, which have no star, so 0 is passed.
		/// </summary>
		private void AddItem (ItemType type, int id, int num)
		{
			AddItem (type, id, 0, num);
		}
		
		private void AddItem (ItemType type, int id, int star, int num)
		{
			var item = ResourcesManager.Instance.InstantiateHUDObject ("WeaponItem").GetComponent<WeaponItem> ();
			item.width = 88;
			item.height = 88;
			// The icon is inset 10 units from the 88-unit item, giving 78 by 78.
			item.icon.width = item.width - 10;
			item.icon.height = item.height - 10;
			Transform t = item.transform;
			t.parent = itemsList.transform;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			
			item.gameObject.AddComponent<UIDragScrollView> ().scrollView = listView;
			
			if (type == ItemType.OTHER) {
				// SetData(null) clears the item before the icon texture and the count label, moved
				// to the bottom-right, are set by hand.
				item.SetData (null);
				item.icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon ("icon_" + id.ToString ());
				item.labCount.transform.localPosition = new Vector3 (33, -27, 0);
				item.labCount.text = "X" + num.ToString ();
			} else {
				GoodsInfo goodsInfo = GoodsListManage.Instance.MakeGoodsInfoByTypeId (id);
				EquipVO equip = EquipManager.Instance.GetEquipByGoodsInfo (goodsInfo);
				// The star from the goods string overrides whatever star the looked-up equip
				// carries.
				equip.star = star;
				
				if (equip.isMaterial () || equip.isMedicinal ()) {
					// For materials and medicinals, equip.num comes from the backpack stack of
					// this type when one exists, while the label still shows the award count.
					goodsInfo = GoodsListManage.Instance.getOneTypeGoods (id);
					if (goodsInfo != null) {
						equip.num = goodsInfo.num;
					}
					item.showNum = true;
					item.SetData (equip);
					item.labCount.transform.localPosition = new Vector3 (33, -27, 0);
					item.labCount.text = "X" + num.ToString ();
				} else {
					item.SetData (equip);
				}
				
				// Clicking a goods entry opens its tips through OnShowGoodsInfo; currency entries
				// get no click handler.
				item.ClickItemDelegateEvent = OnShowGoodsInfo;
			}
		}
		
		public void OnShowGoodsInfo (EquipVO item)
		{
			EquipUtils.ShowGoodsTips (item);
		}
		
		private void OnGetAward (GameObject go)
		{
			if (OnGetAwardDelegateEvent != null) {
				OnGetAwardDelegateEvent (fuBenAwardVO);
			}
		}
		

	}

}
