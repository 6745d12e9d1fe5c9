/*
 * Shows the bag's equipment-type goods in a horizontally paged grid that snaps page by page.
 * OnAwake builds the grid once through initUI and then fills it with RefreshData; the grid holds
 * totalPage pages of ITEMCOUNT slots, collected in uiList in page order. Each slot stores its
 * goods id as label text, which SelectWeapon reads back on click to find the EquipVO and hand it
 * to DelegateBagWindow. After a drag ends, OnDragFinish picks a page, updatePage clamps it and
 * moves the page marker, and SpringPanel slides the box to that page.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Collections;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Resources;
using BrateLix.HUD;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class PolishEquipListUI:GameBehaviour
	{
		/// <summary>
		/// With ROW_NUM 9, each page's 18 slots form two rows of nine; ROW_NUM is the count of
		/// slots per row.
		/// </summary>
		private const int ITEMCOUNT = 18;
		private const int ROW_NUM = 9;
		/// <summary>
		/// Horizontal distance between pages, used both to lay the pages out and to snap the view.
		/// </summary>
		private const int WIDTH = 890;
		
		private static Dictionary<string,int> dr;
		
		private Transform boxTrans;
		private Transform thisTrans;
		
		private List<EquipVO> goodsList;
		
		private List<GameObject> uiList;
		
		private int nowPage;
		private int totalPage = 3;

		private UIScrollView view;
		private UIPanel panel;
		
		private Vector3 viewVet3;
		private float oldPX;
		
		private DelegateBagWindow delegayeBag;
		/// <summary>
		/// OnDragFinish acts only when this is true and flips it on each call, so starting from
		/// true it handles the first, third and fifth calls, and so on.
		/// </summary>
		private bool first = true;
		
		
		public override void OnAwake ()
		{
			base.OnAwake ();
			// initUI runs first because RefreshData fills the slots it creates in uiList;
			// goodsList must also exist before RefreshData clears it.
			initUI();
			
			goodsList = new List<EquipVO>();
			
			RefreshData();
		}
		
		public void ReLoadBagData(){
		}

		private void updatePage(){
			// Clamps nowPage to 0..totalPage-1, e.g. 3 becomes 2 and -1 becomes 0.
			nowPage = nowPage < 0 ? 0 : nowPage;
			nowPage = nowPage >= totalPage ? totalPage-1 : nowPage;
			
			StartCoroutine(TwScale());
		}
		
		private IEnumerator TwScale(){
			Transform ltTrans = thisTrans.FindChild("ltBall"+(nowPage+1));
			Transform bigTrans = thisTrans.FindChild("bigBall");
			// The marker shrinks to half size, jumps to the small ball for the current page part
			// way through, then grows back to full size.
			TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(0.5f,0.5f,0f));
			yield return new WaitForSeconds(0.05f);
			bigTrans.position = ltTrans.position;
			TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(1f,1f,0f));
		}
		
		private void updateItem(GameObject obj, EquipVO item){
			Transform thisTrans = obj.transform;
			if(item != null){
				thisTrans.FindChild("labID").GetComponent<UILabel>().text = item.id.ToString();
				thisTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = item.basic.goodsIcon();
			}else{
				// Empty slots hold -1, the value SelectWeapon treats as no item.
				thisTrans.FindChild("labID").GetComponent<UILabel>().text = "-1";
				thisTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
			}
		}
		
		private void initUI(){
			
			thisTrans = transform;
			boxTrans = thisTrans.FindChild("weaponBox");
			
			viewVet3 = boxTrans.localPosition;
			oldPX = viewVet3.x;
			
			uiList = new List<GameObject>();
			delegayeBag = DelegateBagWindow.Instance;

			int lw = 657;
			view = boxTrans.gameObject.AddComponent<UIScrollView>();
			view.onDragFinished = OnDragFinish;
			panel = view.panel;
			panel.clipping = UIDrawCall.Clipping.SoftClip;
			panel.baseClipRegion = new Vector4(40f, 39f,862f, 272f);
			panel.clipSoftness = Vector2.one;
			panel.depth = 230;
			Transform lt = boxTrans.FindChild("DragItembg");
			// The drag background carries a UIDragScrollView, so dragging empty space also scrolls
			// the view.
			lt.localPosition = new Vector3(lw, 15, 0);
			lt.gameObject.AddComponent<UIDragScrollView>().scrollView = view;
			thisTrans.FindChild("btnDsty").gameObject.AddComponent<UIEventListener>().onClick = OnClickHandler;
			
			
			GameObject obj = null;
			Transform tf = null;
			Vector3 vt3 = Vector3.one;
			int col = 0;
			int row = 0;
			
			for(int i=0;i<totalPage;i++){
				GameObject lo = new GameObject();
				lo.name = "weaponList"+i;
				Transform lotf = lo.transform;
				lotf.parent = boxTrans;
				// Page i starts at i*890-290, so the three pages sit at x -290, 600 and 1490.
				lotf.localPosition =  new Vector3(i*WIDTH-290 , 0,0);
			
			for (int e = 0; e < ITEMCOUNT; ++e) {
				obj = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
				tf = obj.transform;
				
				var bg = tf.FindChild("bg");
				bg.GetComponent<UISprite>().spriteName = "eqb01";
				
				obj.AddComponent<UIDragScrollView>().scrollView = view;
				obj.AddComponent<UIEventListener>().onClick = SelectWeapon;
				tf.parent = lotf;
				col = e%ROW_NUM;
				row = e/ROW_NUM;
				// Slot e sits at column e%9 and row e/9: e = 10 gives column 1, row 1 and position
				// (45, -1).
				tf.localPosition = new Vector3(95*col-50,100-row*101, 0f);
				
				tf.localScale = vt3; 
				uiList.Add(obj);
			}
			}
    	}
		
		private void OnClickHandler(GameObject go){
			switch(go.name){
			case "btnSort":
				break;
			case "btnSell":
				
				break;
			case "btnDsty":
				// 分解: the bag in its decompose mode
				HUDManager.Instance.ShowModelWindow("BagBgWindow").GetComponent<BagWindow>().beginShowType = BagWindow.SHOW_DECOMPOSE;
				break;
			}
		}
		
		private void OnDragFinish(){
			if(!first){
				first = true;
			}else{
				first = false;
				float oY = boxTrans.localPosition.x;
				// The page under the view is taken from its x offset divided by WIDTH. A drag left
				// of more than WIDTH/5 (178 units) moves on to the next page, one right as far back
				// to the page under the view; a shorter one stays on the page.
				int nY = (int)(Mathf.Abs(oY) / WIDTH);
				// E.g. with oldPX 0 and the box at x -300, the drag is 300 > 178 to the left and
				// nY is 0, so nowPage becomes 1 and the snap target is -890.
				if((oldPX-oY)>(WIDTH/5)){
					nowPage = nY+1;	
				}else if((oY-oldPX)>(WIDTH/5)){
					nowPage = nY;
				}
				// updatePage clamps nowPage before oldPX is derived from it, so a left drag past
				// the last page still snaps to x -1780.
				updatePage();
				
				// The snap target steps by WIDTH, the layout's step between pages.
				oldPX = -(WIDTH*nowPage);
				viewVet3.x = oldPX;
				SpringPanel.Begin(boxTrans.gameObject, viewVet3, 3);
				
			}
		}
		
		public void RefreshData()
		{

			EquipVO item = null;
            //获得背包的道具
            Dictionary<int,GoodsInfo> goods = GoodsListManage.Instance.GoodsList;

            List<GoodsInfo> goodsTemp = new List<GoodsInfo>();
            // Only WEAPON, EQUIP, CHARIOT, RING and WING goods are kept, and slot order follows
            // the dictionary's enumeration order.
            foreach (GoodsInfo goodsInfo in goods.Values)
            {
                if (goodsInfo.type == (int)GoodsListManage.GOODS_TYPE.WEAPON || goodsInfo.type == (int)GoodsListManage.GOODS_TYPE.EQUIP
                    || goodsInfo.type == (int)GoodsListManage.GOODS_TYPE.CHARIOT || goodsInfo.type == (int)GoodsListManage.GOODS_TYPE.RING
                    || goodsInfo.type == (int)GoodsListManage.GOODS_TYPE.WING)
                {
                    goodsTemp.Add(goodsInfo);
                }
            }
            goodsList.Clear();
            foreach (GoodsInfo goodsInfo in goodsTemp)
            {
                item = new EquipVO();
                item.id = goodsInfo.id;
                item.basicId = goodsInfo.goods_id;
                item.name = goodsInfo.name;
                // Each EquipVO is rebuilt from the goods id, base id and name, and then
                // initProperties runs on it.
                item.initProperties();
                goodsList.Add(item);
            }

			int len = goodsList.Count;
			
			// Slots past the goods count get a null item; only the first uiList.Count goods, 54
			// with three pages, are shown.
			for(int i=0;i<uiList.Count;i++){
				item = null;
				if(i<len){
					item = goodsList[i];
				}
				updateItem(uiList[i],item);
			}

			updatePage();
		}
		
		private EquipVO GetWeaponById(int id){
			foreach(EquipVO item in goodsList){
				if(item!=null && item.id == id)
					return item;
			}
			return null;
		}
		
		private void SelectWeapon( GameObject go){
			EquipVO item = null;
			Transform tf = go.transform.FindChild("labID");
			// The id is read back from the slot's label text; -1 marks an empty slot and is
			// ignored.
			int num = int.Parse(tf.gameObject.GetComponent<UILabel>().text);
			if(num!=-1){
				item = GetWeaponById(num);
				delegayeBag.RunSelInBag(item);
			}
			
			
		}

	}
}
