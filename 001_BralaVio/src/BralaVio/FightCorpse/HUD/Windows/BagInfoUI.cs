/*
 * Backpack grid shared by the bag and weapon-selection screens: it turns the backpack goods
 * dictionary into EquipVO entries, optionally keeping only equipment or only materials, and writes
 * them into a fixed list of slot objects. Each slot keeps its goods id, or -1 when empty, in a
 * label that SelectWeapon reads back to find the entry and pass it to the bag delegate. Paging is
 * horizontal: when a drag ends, the page is worked out from the panel's x offset, clamped, sprung
 * into place, and a marker ball is tweened onto that page's indicator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Resources;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.HUD.DelegateClass;


namespace BralaVio.FightCorpse.HUD.Windows
{
    /*
     * 背包UI封装
     * 给背包界面和武器选择界面使用
     */
	public class BagInfoUI : GameBehaviour {

        public delegate void OnChangeWindowShow(int type);

		private const int ITEMCOUNT = 20;
		/// <summary>
		/// Page count; updatePage clamps nowPage to 0..totalPage-1.
		/// </summary>
		private  int totalPage = 3;
		
		private const int ROW_NUM = 5;
		private const int WIDTH = 500;
		

		private Transform boxTrans;
		private Transform thisTrans;

		public List<EquipVO> goodsList;
		private List<GameObject> uiList;

		private int nowPage;
		private Vector3 viewVet3;
		/// <summary>
		/// x of the page shown last, -530 per page; the next drag is measured against it.
		/// </summary>
		private float oldPX = 0;
		/// <summary>
		/// Toggled by OnDragFinish so that only every other call is handled.
		/// </summary>
		private bool first = true;
		private DelegateBagWindow delegayeBag;
        public OnChangeWindowShow onChangeWindowShow;

        /// <summary>
        /// Filters applied in RefreshData; if both are set, an entry must pass both tests.
        /// </summary>
        public bool showEquipOnly = false;
        public bool showMaterialOnly = false;
		
		// Use this for initialization
		void Start () {
            goodsList = new List<EquipVO>();
			RefreshData();
		}
		
		private void updatePage() {
			// With 3 pages, -1 becomes 0 and 5 becomes 2.
			nowPage = nowPage < 0 ? 0 : nowPage;
			nowPage = nowPage >= totalPage ? totalPage - 1 : nowPage;
			
			StartCoroutine(TwScale());
		}
		
		private IEnumerator TwScale(){
			// Indicator balls are numbered from 1 while nowPage starts at 0.
			Transform ltTrans = thisTrans.FindChild("ltBall"+(nowPage+1));
			Transform bigTrans = thisTrans.FindChild("bigBall");
			
			// The big ball shrinks to half size, moves to the indicator 0.05 s later, then grows
			// back to full size.
			TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(0.5f, 0.5f, 0));
			yield return new WaitForSeconds(0.05f);
			bigTrans.position = ltTrans.position;
			TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(1f, 1f, 0));
		}
		
		private void updateItem(GameObject obj,EquipVO item) {
			Transform trans = obj.transform;
			
			// ShowStar is called for empty slots too, with a null item.
			EquipUtils.ShowStar(trans, item);

			if (item != null)
			{
				//有道具
				trans.FindChild("labID").GetComponent<UILabel>().text = item.id.ToString();
				// A count appears only for stacks larger than one.
				if (item.num > 1)
				{
					trans.FindChild("LabName").GetComponent<UILabel>().text = item.num.ToString();
				}
				else
				{
					trans.FindChild("LabName").GetComponent<UILabel>().text = string.Empty;
				}
				trans.FindChild("icon").GetComponent<UITexture>().mainTexture = item.basic.goodsIcon();
			}
			else
			{
				//没道具
				trans.FindChild("labID").GetComponent<UILabel>().text = "-1";
				// -1 marks an empty slot, which SelectWeapon ignores.
				trans.FindChild("LabName").GetComponent<UILabel>().text = string.Empty;
				trans.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
			}
			
		}
		
		//拖拽结束
		private void OnDragFinish() {
			if ( !first ) {
				first = true; 
				return;
			}
			first = false;
			
			float px = boxTrans.localPosition.x;
			// A drag to px -180 after oldPX 0 gives tp 0, but moved more than 100 left, so nowPage
			// becomes 1.
			int tp = (int) Math.Abs(px / WIDTH);
			if ( (oldPX - px)  > 100  ) {
				nowPage = tp + 1;
			} else {
				nowPage = tp;
			}
					
			updatePage();
			
			// Snaps to the page's exact offset, e.g. page 1 sits at -530.
			oldPX = -( 530 * nowPage );
			viewVet3.x = oldPX;
			
			SpringPanel.Begin(boxTrans.gameObject, viewVet3 , 3f);
		}
		
		/// <summary>
		/// 刷新背包数据
		/// </summary>
		public void RefreshData()
		{
            EquipVO equip = null;

            Dictionary<int,GoodsInfo> infolist = GoodsListManage.Instance.BackPackGoodsList;
		    goodsList.Clear();
	        foreach (GoodsInfo temp in infolist.Values)
	        {
                equip = new EquipVO();
                equip.id = temp.id;
                equip.basicId = temp.goods_id;
			    equip.name= temp.name;
                equip.initProperties();

                // Filtered entries are skipped after initProperties, since isEquip and isMaterial
                // are read from the built entry.
                if ( showEquipOnly && !equip.isEquip() )
                {
                    continue;
                }

                if (showMaterialOnly && !equip.isMaterial())
                {
                    continue;
                }
			    goodsList.Add(equip);
				
	        }
		    ShowGoodsInfo();
		}

        public void ShowGoodsInfo()
        {
            EquipVO item = null;
            int count = goodsList.Count ;
            // Slot j shows entry j; slots past the list end are cleared, and entries beyond the
            // slot count are not shown.
            for (int j = 0; j < uiList.Count; j++)
            {
                item = null;
                if (j < count)
                {
                    item = goodsList[j];
                }
                updateItem(uiList[j], item);
            }
            updatePage();
        }
		
		
		
		private EquipVO GetWeaponById(int id)
		{
			foreach (EquipVO weapon in goodsList)
			{
				if (weapon != null)
				{
					if ( weapon.id == id )
					{
						return weapon;
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// 选择武器
		/// </summary>
		private void SelectWeapon(GameObject go)
		{
			Transform trans = go.transform.FindChild("labID");
			int id = int.Parse(trans.gameObject.GetComponent<UILabel>().text);

			if (id != -1)
			{
				EquipVO item = GetWeaponById(id);

                // item is null when no entry has this id.
                delegayeBag.RunSelInBag(item);
			}
		}
	}

	public class SelGoodsVo {
		public EquipVO equipVO;
		public int num;
	}
}
