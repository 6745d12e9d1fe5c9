/*
 * Lays out a paged grid of goods cells inside an NGUI scroll view and fills the cells from a goods
 * list. Each public Show method rebuilds goodsList from GoodsListManage data and then calls
 * ShowGoodsList. ShowGoodsList calls ShowItemInfo, which computes the page count, builds the cells
 * through initUI on its first call, blanks every cell, and writes goods into cells in list order.
 * Goods whose owned count minus selected count is not positive are skipped. Update reads the
 * scroll offset each frame to find the current page, and updatePage moves the enlarged page marker
 * onto that page's button. Cells are filled through OnUpdateItemDelegateEvent when it is set;
 * otherwise their WeaponItem component is filled and given this view's click, press and select
 * delegates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Utils;
namespace BralaVio.FightCorpse.HUD.Windows
{
		public class GoodsListView : MonoBehaviour
		{
				/// <summary>
				/// ShowData passes goodsType and goodsSubType to GoodsListManage.GetGoodsIds as
				/// they are, including the -1 defaults.
				/// </summary>
				[HideInInspector]public int goodsType = - 1;
				[HideInInspector]public int goodsSubType = - 1;
				/// <summary>
				/// When this is set, updateItem hands each cell and its EquipVO (null for an empty
				/// cell) to it and skips the WeaponItem path, so the displayed count is not passed
				/// on.
				/// </summary>
				[HideInInspector]public UpdateItemDelegateEvent OnUpdateItemDelegateEvent;
				/// <summary>
				/// PAGE_NUM is the number of cells per page and ROW_ITEM_NUM the number per row.
				/// With 9 and 3, cell j goes to column j % 3 and row j / 3, so cell 7 lands in
				/// column 1, row 2.
				/// </summary>
				public int PAGE_NUM = 9;
				public int ROW_ITEM_NUM = 3;
				public int WIDTH = 400;
				public int HEIGTH = 400;
				/// <summary>
				/// When positive, this alone sets the page count in place of goodsList.Count. For
				/// example, 20 with PAGE_NUM 9 gives 3 pages even if fewer goods exist.
				/// </summary>
				public int emptyItemNum = 0;
				public int CELL_WIDTH = 116;
				public int CELL_HEIGTH = 116;
				public int CELL_SPACE = 7;
				public int BORDER_SPACE = 20;
				public bool showEquipOnly = false;
				public bool showMaterialOnly = false;

				/// <summary>
				/// Resource name instantiated once for every cell when NEED_INIT_CELL_ITEM is true.
				/// </summary>
				public string itemPrefabName = "UpPowerGoodsItem";
				
				//页号标题高度
				public float pageTitleHeight = 0f;
				/// <summary>
				/// When true, initUI builds the scroll view, pages and cells from prefabs. When
				/// false, it collects the existing WeaponItem cells under
				/// weaponBox/GoodsListView/ScrollView.
				/// </summary>
				public bool NEED_INIT_CELL_ITEM = true;
				//是否显示装备个数
				public bool ShowEquipNum = false;
				/// <summary>
				/// Copied onto each WeaponItem in updateItem.
				/// </summary>
				[HideInInspector]public bool showChecked = false;
				/// <summary>
				/// These delegates are handed to each WeaponItem on every updateItem call, so
				/// changes made here reach the cells at the next refresh.
				/// </summary>
				public ItemDelegateEvent ClickItemDelegateEvent;
				public ItemDelegateEvent LongPressItemDelegateEvent;
				public ItemDelegateEvent UnLongPressItemDelegateEvent;
				public ItemSelectDelegateEvent ItemSelectDelegateEvent;
				/// <summary>
				/// Called once in Start with the first good, and only if a Show method filled
				/// goodsList before Start ran.
				/// </summary>
				public ItemDelegateEvent OnGoodsListLoaded;

				//武器列表
				[HideInInspector]public List<EquipVO> goodsList = new List<EquipVO> ();
		
				//武器列表容器
				private Transform pageGrid;
				/// <summary>
				/// Update reads its local x offset to work out which page is in view.
				/// </summary>
				private UIScrollView scrollView;
				private Transform boxTrans;
				private Transform thisTrans;
				/// <summary>
				/// Stays null until initUI runs, and an empty list is what triggers initUI. When
				/// built from prefabs, page i holds indices i*PAGE_NUM through
				/// i*PAGE_NUM+PAGE_NUM-1, so filling by a running index flows across pages.
				/// </summary>
				private List<GameObject> uiList;
				//选中的武器列表
				[HideInInspector]public List<SelGoodsVo> selGoodsList = new List<SelGoodsVo> ();
		
				//武器列表的页号标题List
				public List<GameObject> pageTitleList = new List<GameObject> ();
				//翻页按钮
				public GameObject bigPageButton;
				/// <summary>
				/// Extra vertical gap between the bottom of the grid and the page buttons.
				/// </summary>
				public float pageButtonOffset = 15;
				public List<GameObject> pageBtnList = new List<GameObject> ();
				//总页数
				private int totalPage = 3;
				private int curPageIndex = 0;
				/// <summary>
				/// Set at the end of initUI; Update does nothing before then, because scrollView is
				/// still unassigned.
				/// </summary>
				private bool isInit = false;
		
				// Use this for initialization
				void Start ()
				{
						// Reports the first entry only when goodsList already holds data at Start.
						if (OnGoodsListLoaded != null && goodsList.Count > 0) {
								OnGoodsListLoaded (goodsList [0]);
						}
				}
		
				/// <summary>
				/// 初始化武器显示界面
				/// </summary>
				void initUI ()
				{
						// A child named weaponBox must exist, because both branches below read
						// from it.
						thisTrans = this.transform;
						boxTrans = thisTrans.FindChild ("weaponBox");
						uiList = new List<GameObject> ();
						if (NEED_INIT_CELL_ITEM) {
								// Raised by half the title height so the title strip and the grid
								// together sit centred in the clip region below.
								GameObject goodsListView = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject ("GoodsListView");
								Transform windowTransform = goodsListView.transform;
								windowTransform.parent = boxTrans.transform;
								windowTransform.localPosition = new Vector3 (0, pageTitleHeight / 2, 0);
								windowTransform.localRotation = Quaternion.identity;
								windowTransform.localScale = Vector3.one;
								goodsListView.layer = boxTrans.gameObject.layer;
								
								scrollView = goodsListView.transform.Find ("ScrollView").GetComponent<UIScrollView> ();
								//设置剪切板容器大小                
								UIPanel pl = scrollView.panel;
								pl.clipping = UIDrawCall.Clipping.SoftClip;
								// The clip region is WIDTH wide and HEIGTH plus the title height
								// tall, centred on the panel origin.
								pl.baseClipRegion = new Vector4 (0, 0, this.WIDTH, HEIGTH + pageTitleHeight);
								pl.clipSoftness = Vector2.one;
                                pl.depth = 230;
								//武器列表容器
								pageGrid = goodsListView.transform.Find ("ScrollView/PageGrid");
								// Puts the grid origin at the top-left corner. With WIDTH 400 and
								// CELL_SPACE 7 this is x = -200 + 14 = -186 and y = 200; -WIDTH /
								// 2 is integer division.
								pageGrid.transform.localPosition = new Vector3 (-WIDTH / 2 + 2 * this.CELL_SPACE, HEIGTH / 2, 0);
								UITable pageTable = pageGrid.gameObject.AddComponent<UITable> ();
								pageTable.keepWithinPanel = true;
								//设置页间距
								pageTable.columns = totalPage;
								pageTable.padding = new Vector2 (this.CELL_SPACE * 1.5f, 0);
		
								UISprite panelSprite = goodsListView.transform.FindChild ("dragbg").GetComponent<UISprite> ();
								// The drag collider matches the clip size so that dragging
								// anywhere in the window scrolls it.
								panelSprite.gameObject.GetComponent<BoxCollider> ().size = new Vector3 (WIDTH, HEIGTH + pageTitleHeight, 0);
								panelSprite.width = WIDTH;
								// A part row counts as a row: 10 cells of 3 a row give 4 rows.
								int rowTotal = Mathf.CeilToInt (PAGE_NUM / (float)ROW_ITEM_NUM);
								// With 3 rows of 116 and spacing 7, the height is 3 × 116 + 2 × 7
								// = 362.
								panelSprite.height = rowTotal * CELL_HEIGTH + (rowTotal - 1) * CELL_SPACE;
		
								GameObject listItem = null;
								Transform itemTransform = null;
								GameObject weaponList = null;
								Transform weaponListTransform = null;
								GameObject pageButtonContent = null;
								// totalPage is the one ShowItemInfo computed before it calls
								// initUI. The number of pages and page buttons built here is fixed
								// at that first value.
								for (int i = 0; i < totalPage; i++) {
										// Page buttons are built only when there is more than one
										// page, so with a single page pageBtnList stays as it was
										// and no marker is created.
										if (totalPage > 1) {
												if (pageButtonContent == null) {
														// Clearing the list makes index i in pageBtnList
														// always refer to page i's button built below.
														pageBtnList.Clear ();
														pageButtonContent = new GameObject ();
														pageButtonContent.transform.parent = goodsListView.transform;
														// Buttons sit at x = i × 30, and this container
														// shifts left by 15 × (totalPage − 1) to centre
														// them. For 3 pages the container is at −30, giving
														// buttons at −30, 0 and 30.
														pageButtonContent.transform.localPosition = new Vector3 (-15 * (totalPage - 1), -HEIGTH / 2 - pageButtonOffset - pageTitleHeight / 2, 0);
														pageButtonContent.transform.localScale = Vector3.one;
														pageButtonContent.layer = this.gameObject.layer;
														pageButtonContent.name = "pageButtonContent";

														// A separate PageButton instance serves as the
														// current-page marker, enlarged to 1.5 and later
														// moved by TwScale.
														bigPageButton = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject ("PageButton");
														bigPageButton.name = "bigPageButton";
														Transform bigPageButtonTransform = bigPageButton.transform;
														bigPageButtonTransform.parent = pageButtonContent.transform;
														bigPageButtonTransform.localPosition = new Vector3 (0, 0, 0);
														bigPageButtonTransform.localScale = Vector3.one;
														bigPageButton.layer = pageButtonContent.gameObject.layer;

														// A zero-length alpha tween shows the marker at full
														// opacity at once.
														TweenAlpha.Begin (bigPageButton, 0, 1);
														TweenScale.Begin (bigPageButton, 0.2f, Vector3.one * 1.5f);
												}
										
												GameObject pageButton = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject ("PageButton");
												pageButton.name = "PageButton" + i;
												Transform pageButtonTransform = pageButton.transform;
												pageButtonTransform.parent = pageButtonContent.transform;
												pageButtonTransform.localPosition = new Vector3 (i * 30, 0, 0);
												pageButtonTransform.localScale = Vector3.one;
												pageButton.layer = pageButtonContent.gameObject.layer;
												pageBtnList.Add (pageButton);
										}
										
										
										// One container per page under pageGrid. Each starts at
										// zero and is placed side by side when the UITable
										// repositions.
										weaponList = new GameObject ();
										weaponList.name = "weaponList" + i;
										weaponListTransform = weaponList.transform;
										weaponListTransform.parent = pageGrid;
										weaponListTransform.localPosition = Vector3.zero;
										weaponListTransform.localScale = Vector3.one;
										weaponList.layer = pageGrid.gameObject.layer;
										Transform parentTransform = weaponListTransform;
										// When page i has a title object, it is moved under the
										// page and the cells go under the title, so they follow
										// its transform. Titles beyond totalPage are left
										// untouched.
										if (i < pageTitleList.Count) {
												parentTransform = pageTitleList [i].transform;
												parentTransform.parent = weaponListTransform;
												parentTransform.localPosition = new Vector3 (0, 0, 0);
												parentTransform.localScale = Vector3.one;
												pageTitleList [i].layer = pageGrid.gameObject.layer;
												pageTitleList [i].SetActive (true);
										}
										for (int j = 0; j < PAGE_NUM; j++) {
												listItem = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject (itemPrefabName);
												listItem.layer = weaponListTransform.gameObject.layer;
												listItem.name = j.ToString ();
												itemTransform = listItem.transform;
												// UIDragScrollView lets a drag that starts on a cell
												// scroll the list. A UIEventListener is added only
												// if the prefab lacks one.
												listItem.AddComponent<UIDragScrollView> ().scrollView = this.scrollView;
					
												if (listItem.GetComponent<UIEventListener> () == null) {
														listItem.AddComponent<UIEventListener> ();
												}
					
												itemTransform.parent = parentTransform;
												int index_x = j % ROW_ITEM_NUM;
												int index_y = j / ROW_ITEM_NUM;
												// With CELL_WIDTH 116, CELL_SPACE 7, WIDTH 400,
												// BORDER_SPACE 20 and no title, cell 4 (column 1,
												// row 1) gets x = 123 − 200 + 58 + 20 = 1 and y = 0
												// × 123 − 116 = −116. Row 0 gets y = 7 and row 2
												// gets y = −239.
												itemTransform.localPosition = new Vector3 ((this.CELL_WIDTH + this.CELL_SPACE) * index_x - WIDTH / 2 + this.CELL_WIDTH / 2 + this.BORDER_SPACE, (1 - index_y) * (this.CELL_HEIGTH + this.CELL_SPACE) - this.CELL_HEIGTH - pageTitleHeight, 0);
												itemTransform.localScale = Vector3.one;
												// Each new cell starts empty, and its star display
												// is cleared with null.
												updateItem (listItem, null, 0);
					
												//添加到按钮列表
												this.uiList.Add (listItem);
												EquipUtils.ShowStar (itemTransform, null);
										}
								}
						
								//排序显示
								pageTable.repositionNow = true;
								// Centres right away and again 0.1 s later, once the table has had
								// time to reposition. The delayed call is scheduled only while the
								// object is active in the hierarchy.
								this.Recenter ();
								if (this.gameObject.activeInHierarchy) {
										this.Invoke ("Recenter", 0.1f);
								}
						} else {
								//查找场景中的装备列表，把列表中的控件添加到uiList 中
								scrollView = boxTrans.transform.Find ("GoodsListView/ScrollView").GetComponent<UIScrollView> ();
								// Only children that carry a WeaponItem become cells, in
								// GetComponentsInChildren order.
								WeaponItem[] weaponArray = scrollView.GetComponentsInChildren<WeaponItem> ();
								foreach (WeaponItem weapon in weaponArray) {
										this.uiList.Add (weapon.gameObject);
								}
						}
						this.isInit = true;
				}
		
		
				/// <summary>
				/// 初始化武器列表项
				/// </summary>
				void initCellItem ()
				{
				}
		
				/// <summary>
				/// 使列表内容居中
				/// </summary>
				void Recenter ()
				{
						// Needs a UICenterOnChild on pageGrid from the prefab. The high spring
						// makes this recentre almost instant, and 8 is restored so later drags
						// settle to a page gently.
						UICenterOnChild centerOnChild = pageGrid.gameObject.GetComponent<UICenterOnChild> ();
						centerOnChild.springStrength = 8000f;
						centerOnChild.Recenter ();
						centerOnChild.springStrength = 8f;
				}
		
				//更新翻页
				void updatePage ()
				{
						// Clamps the index into 0..totalPage−1; with 3 pages, an index of 5
						// becomes 2.
						curPageIndex = (curPageIndex < 0) ? 0 : curPageIndex;
						curPageIndex = (curPageIndex >= this.totalPage) ? totalPage - 1 : curPageIndex;
						// A coroutine cannot start on an inactive object, so the marker stays
						// where it is until the next page change while active.
						if (this.gameObject.activeInHierarchy) {
								StartCoroutine (TwScale ());
						}
				}
		
				IEnumerator TwScale ()
				{
						// Shrinks the marker to 1, waits 0.05 s, jumps it to the current button's
						// world position, then grows it back to 1.5. With no page buttons the
						// marker is not touched.
						if (curPageIndex > -1 && pageBtnList.Count > curPageIndex) {
								TweenScale.Begin (bigPageButton, 0.2f, Vector3.one);
								yield return new WaitForSeconds (0.05f);
								bigPageButton.transform.position = pageBtnList [curPageIndex].transform.position;
								TweenScale.Begin (bigPageButton, 0.2f, Vector3.one * 1.5f);
						} else {
								yield return 0;
						}
				}
		
				void Update ()
				{
						if (isInit) {
								// With 3 cells of 116 plus spacing 7, a page is 369 wide. A scroll
								// x of −400 gives floor(400 / 369) = 1, so page 1 is current.
								float pageWidth = ROW_ITEM_NUM * (CELL_WIDTH + CELL_SPACE);
								int pageIndex = Mathf.FloorToInt (Math.Abs (scrollView.transform.localPosition.x) / pageWidth);
								// updatePage runs only when the computed page changes, not every
								// frame.
								if (pageIndex != curPageIndex) {
										curPageIndex = pageIndex;
										this.updatePage ();
								}
						}
				}
		
				//获得武器对象
				private EquipVO GetWeaponById (int id)
				{
						// A linear scan that returns the first entry with a matching id, or null
						// when none matches.
						foreach (EquipVO vo in this.goodsList) {
								if (vo != null && vo.id == id) {
										return vo;
								}
						}
						return null;
				}

				/// <summary>
				///  反选武器，把武器从已选的列表中移除，现在已选的武器列表中
				/// </summary>
				/// <param name="btn">武器按钮</param>
				private void UnSelectWeapon (GameObject btn)
				{
						// The id is read from a sibling label named labID under the button's
						// parent. int.Parse throws if that text is not a whole number.
						Transform parent = btn.transform.parent;//武器背景型
						Transform labObj = parent.FindChild ("labID");
						int weaponId = int.Parse (labObj.gameObject.GetComponent <UILabel> ().text);   
						// −1 marks an empty slot. Otherwise the button is hidden, its press
						// handler removed, and the matching EquipVO (null if not in goodsList)
						// reported through ClickItemDelegateEvent.
						if (weaponId != - 1) {
								btn.GetComponent<UIEventListener> ().onPress = null;
								btn.SetActive (false);
								EquipVO weaponVo = GetWeaponById (weaponId);
								if (ClickItemDelegateEvent != null) {
										ClickItemDelegateEvent (weaponVo);
								}
						}                                                       
				}

				public void ShowData ()
				{
						EquipVO vo = null;
						// Entries are kept in the order GetGoodsIds returns them. initProperties
						// runs after id, basicId and name are set.
						List<GoodsInfo> goodsIds = GoodsListManage.Instance.GetGoodsIds (goodsType, goodsSubType);
						this.goodsList.Clear ();
						foreach (GoodsInfo info in goodsIds) {
								vo = new EquipVO ();
								vo.id = info.id;
								vo.basicId = info.goods_id;
								vo.name = info.name;
								vo.initProperties ();
								this.goodsList.Add (vo);
						}

						ShowGoodsList ();
				}
		
		
				public void ShowPolishEquip ()
				{
						EquipVO vo = null;
						// Reads the full GoodsListManage.GoodsList rather than the backpack and
						// keeps the five equip-like types, in dictionary enumeration order.
						Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.GoodsList;
						List<GoodsInfo> infoList = new List<GoodsInfo> ();
						//保证每种类型都至少会显示一个
						foreach (GoodsInfo info in list.Values) {
								if (info.type == (int)GoodsListManage.GOODS_TYPE.EQUIP 
										|| info.type == (int)GoodsListManage.GOODS_TYPE.WEAPON	
										|| info.type == (int)GoodsListManage.GOODS_TYPE.CHARIOT 
										|| info.type == (int)GoodsListManage.GOODS_TYPE.RING 
										|| info.type == (int)GoodsListManage.GOODS_TYPE.WING) {
										
										
										infoList.Add (info);
								}
						}
						this.goodsList.Clear ();
						foreach (GoodsInfo info in infoList) {
								vo = new EquipVO ();
								vo.id = info.id;
								vo.basicId = info.goods_id;
								vo.name = info.name;
								vo.initProperties ();
								this.goodsList.Add (vo);
						}
				
						ShowGoodsList ();
				}
				
				
				public void ShowAllBackPackGoods ()
				{
						EquipVO vo = null;
						Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.BackPackGoodsList;
						this.goodsList.Clear ();
						foreach (GoodsInfo info in list.Values) {
								vo = new EquipVO ();
								vo.id = info.id;
								vo.basicId = info.goods_id;
								vo.name = info.name;
								vo.initProperties ();
								// The filters run after initProperties because isEquip and
								// isMaterial are asked of the built EquipVO. Materials are always
								// dropped, and showEquipOnly further limits the list to equips.
								if (showEquipOnly && !vo.isEquip ()) {
										continue;
								}
								if (vo.isMaterial ())
										continue;  
								this.goodsList.Add (vo);
						}
				
						ShowGoodsList ();
				}
				
				public void ShowBackPackWeapon ()
				{
						EquipVO vo = null;
						Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.BackPackGoodsList;
						this.goodsList.Clear ();
						foreach (GoodsInfo info in list.Values) {
								// Only WEAPON-type backpack entries are considered here.
								if (info.type == (int)GoodsListManage.GOODS_TYPE.WEAPON) {
										
										vo = new EquipVO ();
										vo.id = info.id;
										vo.basicId = info.goods_id;
										vo.name = info.name;
										vo.initProperties ();
										if (showEquipOnly) {
												continue;
										}
										this.goodsList.Add (vo);
								}
						}
						ShowGoodsList ();
				}
				
				public void ShowBackPackParts ()
				{
						EquipVO vo = null;
						Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.BackPackGoodsList;
						this.goodsList.Clear ();
						foreach (GoodsInfo info in list.Values) {
								// Only XPART-type backpack entries are considered here.
								if (info.type == (int)GoodsListManage.GOODS_TYPE.XPART) {
										vo = new EquipVO ();
										vo.id = info.id;
										vo.basicId = info.goods_id;
										vo.name = info.name;
										vo.initProperties ();
										
										if (showEquipOnly) {
												continue;
										}
										this.goodsList.Add (vo);
								}
						}
						ShowGoodsList ();
				}
				
				public void ShowBackPackEquip ()
				{
						EquipVO vo = null;
						Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.BackPackGoodsList;
						this.goodsList.Clear ();
						foreach (GoodsInfo info in list.Values) {
								// The four equip-like types except WEAPON are kept, and
								// showEquipOnly is not checked.
								if (info.type == (int)GoodsListManage.GOODS_TYPE.EQUIP || info.type == (int)GoodsListManage.GOODS_TYPE.CHARIOT
										|| info.type == (int)GoodsListManage.GOODS_TYPE.RING || info.type == (int)GoodsListManage.GOODS_TYPE.WING) {
										vo = new EquipVO ();
										vo.id = info.id;
										vo.basicId = info.goods_id;
										vo.name = info.name;
										vo.initProperties ();
										this.goodsList.Add (vo);
								}
						}
						ShowGoodsList ();
				}
				
				public void ShowBackPackOther ()
				{
						EquipVO vo = null;
						Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.BackPackGoodsList;
						this.goodsList.Clear ();
						foreach (GoodsInfo info in list.Values) {
								// Keeps NORMAL goods whose subtype is OTHER.
								if (info.type == (int)GoodsListManage.GOODS_TYPE.NORMAL && info.subtype == (int)GoodsListManage.NORMAL_SUBTYPE.OTHER) {
										vo = new EquipVO ();
										vo.id = info.id;
										vo.basicId = info.goods_id;
										vo.name = info.name;
										vo.initProperties ();
										if (showEquipOnly) {
												continue;
										}
										this.goodsList.Add (vo);
								}
						}
						ShowGoodsList ();
				}
				
				
				public void ShowMaterialGoods ()
				{
						EquipVO vo = null;
						Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.BackPackGoodsList;
						this.goodsList.Clear ();
						foreach (GoodsInfo info in list.Values) {
								vo = new EquipVO ();
								vo.id = info.id;
								vo.basicId = info.goods_id;
								vo.name = info.name;
								vo.initProperties ();
								
								// The reverse of ShowAllBackPackGoods: only materials are kept.
								if (vo.isMaterial ()) {
										this.goodsList.Add (vo);
								}
						}
						ShowGoodsList ();
				}
				
				public void ShowGoodsList ()
				{
						if (this.isInit) {
								ShowItemInfo ();
						} else {
								// ShowItemInfo builds the cells once it knows the page count.
								ShowItemInfo ();
						}
				}
		
				private void ShowItemInfo ()
				{
						if (emptyItemNum > 0) {
								// With 20 goods and PAGE_NUM 9, ceil(2.22) gives 3 pages. An empty
								// list gives 0, which is raised to 1 below so one empty page is
								// built.
								this.totalPage = Mathf.CeilToInt (emptyItemNum / (float)PAGE_NUM);
						} else {
								this.totalPage = Mathf.CeilToInt (goodsList.Count / (float)PAGE_NUM);
						}
			
						if (totalPage < 1) {
								totalPage = 1;
						}
						//本来显示总个数页数不应该为0，在UI制作的时候应该保证有一个在界面上
						if (this.uiList == null || this.uiList.Count < 1) {
								this.initUI ();
						}
						
						// Every cell is blanked first, so cells left over from a longer previous
						// list end up empty.
						for (int i = 0; i < uiList.Count; i++) {
								updateItem (uiList [i], null, 0);
						}
						int k = 0;
						int num = 0;
						foreach (EquipVO weapon in this.goodsList) {
								// The shown count is the owned count minus the selected count; 5
								// owned with 2 selected shows 3. A result of 0 or less skips the
								// good without using a cell, so later goods move forward.
								num = weapon.num - this.GetSelGoodsNum (weapon.id);
								if (num > 0 && uiList.Count > k) {
										updateItem (uiList [k], weapon, num);
										k++;
								}
						}
						this.updatePage ();
				}
		
		
				//获得对应界面武器对应选择的数字
				private int GetSelGoodsNum (int id)
				{
						// Returns the count of the first selection whose EquipVO id matches, or 0
						// when the good is not selected.
						foreach (SelGoodsVo vo in selGoodsList) {
								if (id == vo.equipVO.id) {
										return vo.num;
								}
						}
						return 0;
				}

				private void updateItem (GameObject obj, EquipVO item, int num)
				{       
						if (OnUpdateItemDelegateEvent != null) {
								OnUpdateItemDelegateEvent (obj, item);
								return;
						}
                  
						WeaponItem weapon = obj.GetComponent<WeaponItem> ();
						weapon.showChecked = showChecked;
						// Medicinal goods always show their count; other goods, and empty cells,
						// follow ShowEquipNum.
						if (item != null && item.isMedicinal ()) {
								weapon.showNum = true;
						} else {
								weapon.showNum = this.ShowEquipNum;
						}
						weapon.SetData (item, num);   
			
						weapon.ClickItemDelegateEvent = this.ClickItemDelegateEvent;
						weapon.LongPressItemDelegateEvent = this.LongPressItemDelegateEvent;
						weapon.UnLongPressItemDelegateEvent = this.UnLongPressItemDelegateEvent;
						weapon.ItemSelectDelegateEvent = this.ItemSelectDelegateEvent;
				}
		
				public void ReSetListView ()
				{
						WeaponItem weaponItem;
						GameObject weapon;
						// Every cell in uiList must carry a WeaponItem, and initUI must have run
						// so that uiList is not null.
						for (int i = 0; i < uiList.Count; i++) {
								weapon = uiList [i];
								weaponItem = weapon.GetComponent<WeaponItem> ();
								weaponItem.SetSelect (false);
						}
				}
		}
}
