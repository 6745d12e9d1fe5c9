/*
 * Drives a weapon popup. It lists the player's weapons from the goods manager and lets one be
 * picked through an info panel. It then shows that weapon's level, experience, stars, part holes,
 * stats and skills next to a draggable preview. Clicking an open hole either opens a tip for the
 * part already in it or builds a list of fitting parts from the backpack. Equip, unload and
 * replace fill the shared cCMD15301 request, which is sent as CMD_15301 (after a confirm where
 * needed), and the server reply redraws the weapon. weaponVo holds the current weapon and
 * curSelHoleIndex the clicked hole, so OnClickHole has to run before OnPartEquip reads that index.
 */
using UnityEngine;
using System.Collections.Generic; 
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Resources;
using BrateLix;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep; 
using BralaVio.FightCorpse.HUD.Components;
using BralaVio.FightCorpse.VO.Goods;
using BrateLix.Scene.BackPack;

/// <summary>
/// 装备 POP UI 窗口
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Swaps between two views: the pick view (SelectPanle plus equipInfoPanel) and the parts view
    /// (WeaponPartPanle). Inside the parts view, the part list is shown by moving partsList onto
    /// the screen and hidden by moving it far off screen.
    /// </summary>
    public class WeaponWindow : BaseWindow
    {
        /// <summary>
        /// Panel with the chosen weapon's holes, stats and skills; OnSelectItem activates it and
        /// ShowSelectPanle deactivates it.
        /// </summary>
        public GameObject WeaponPartPanle;
        /// <summary>
        /// partsList is never hidden by deactivation here: HidePartList parks it two screen widths
        /// away, and property is turned back on whenever that happens.
        /// </summary>
        public GameObject partsList;
        public GameObject property;
        /// <summary>
        /// Weapon pick view; OnStart deactivates it and parks it off screen, and ShowSelectPanle
        /// brings it back to the origin.
        /// </summary>
        public GameObject SelectPanle;
        // 更换武器
        public UIButton btnSelWeapon;
        
        // top info
        public Transform topInfo;
        // goodlist
        public GoodsListView goodsListView;

        /// <summary>
        /// Of these, ShowWeapon fills lab_level, labExp and lab_name for the current weapon.
        /// </summary>
        public UILabel labGold, labCash, lab_level, labExp, lab_name, lab_status;

        // parts
        public UIScrollView scroll;
        /// <summary>
        /// Shows the no-parts text when ShowPartList finds the part list empty.
        /// </summary>
        public UILabel  labMsg;
        /// <summary>
        /// Parent of the part item objects that ShowList creates; setting repositionNow lays them
        /// out.
        /// </summary>
        public UITable  table;
        /// <summary>
        /// weaponBox receives a BoxCollider and the WeaponShow preview component in OnAwake.
        /// </summary>
        public GameObject joinObj, weaponBox;
        /// <summary>
        /// Drags on this background are forwarded to the preview through OnWeaponDrag.
        /// </summary>
        public GameObject Weaponbg;
        /// <summary>
        /// Scroll view and table for the weapon rows built by ShowWeaponList.
        /// </summary>
        public UIScrollView WeaponScroll;
        public UITable ListContent;
        /// <summary>
        /// All stars are hidden in OnAwake until ShowWeapon draws them through EquipUtils.ShowStar.
        /// </summary>
        public UISprite[] starArr;
        /// <summary>
        /// Each hole object is renamed to its index by ShowWeapon so that OnClickHole can parse the
        /// index back from the name.
        /// </summary>
        public GameObject[] HolesArr;
        /// <summary>
        /// ShowWeapon writes indices 0 to 5, so this array needs at least six labels.
        /// </summary>
        public UILabel[] proArr;
        public UISlider proExp;
        /// <summary>
        /// Skill buttons; each keeps its skill id in a child labID label that OnSkillPress parses.
        /// </summary>
        public UIButton[] skillArr;
        /// <summary>
        /// The skill tip that is currently open, if any; it is closed before a new one opens and
        /// when the press is released.
        /// </summary>
        private SkillInfoTip skillInfoTip;

        /// <summary>
        /// Parts offered for the clicked hole, rebuilt by LoadPartList or OnReplacePart and drawn
        /// by ShowList.
        /// </summary>
        private List<WeaponItemVO> list;
        /// <summary>
        /// Part objects created by ShowList, all destroyed at the start of the next ShowList call.
        /// </summary>
        private List<GameObject> items;
        private WeaponShow weaponShowBox;
        /// <summary>
        /// The weapon shown and acted on. It is set when a drawn row is marked equipping, when a
        /// row is selected, and by ShowWeapon.
        /// </summary>
        private EquipVO weaponVo;
        // 当前选中空洞索引
        private int emptyHoleIndex = 0;
        // 开启空洞数量
        private int openHoleNum = 0; 

        /// <summary>
        /// A single request object reused for every part action; OnPartEquip and OnUnloadPart each
        /// set all four fields before DoPartAction sends it.
        /// </summary>
        private CCMD15301 cCMD15301 = new CCMD15301();

        /// <summary>
        /// One EquipVO per weapon row, rebuilt by ShowWeaponList and searched by id in
        /// GetWeaponById.
        /// </summary>
        private List<EquipVO> goodsList = new List<EquipVO>();
		public EquipInfoPanel equipInfoPanel;
        /// <summary>
        /// Highlight sprite of the selected weapon row; the new row fades to alpha 1 and the old
        /// one drops to alpha 0.
        /// </summary>
        private UISprite selectItem = null;
		
		/// <summary>
		/// Index of the last clicked hole, parsed from the hole's name; it stays -1 until a hole is
		/// clicked.
		/// </summary>
		private int curSelHoleIndex = -1;
		
        /// <summary>
        /// Localizes fixed child paths first, then calls base.OnAwake and wires input, the preview,
        /// the lists, the hidden bag and the network subscription that OnClose removes. Every path
        /// has to exist, because FindChild returns null for a missing child and calling
        /// GetComponent on that null throws.
        /// </summary>
        public override void OnAwake()
        {
            transform.FindChild("WeaponPartPanle/Parts/PartsList/bg/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_103");	
            transform.FindChild("WeaponPartPanle/Parts/PartsList/labMsg").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_104");

            
            transform.FindChild("WeaponPartPanle/Weapon/Holes/item_1/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_105");
            transform.FindChild("WeaponPartPanle/Weapon/Holes/item_1/add/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_106");
            transform.FindChild("WeaponPartPanle/Weapon/Holes/item_2/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_107");
            transform.FindChild("WeaponPartPanle/Weapon/Holes/item_2/add/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_108");
            transform.FindChild("WeaponPartPanle/Weapon/Holes/item_3/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_109");
            transform.FindChild("WeaponPartPanle/Weapon/Holes/item_3/add/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_110");
            transform.FindChild("WeaponPartPanle/Weapon/Holes/item_4/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_111");
            transform.FindChild("WeaponPartPanle/Weapon/Holes/item_4/add/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_112");
            transform.FindChild("WeaponPartPanle/Weapon/bottom/skill/Sprite/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_113");
            transform.FindChild("WeaponPartPanle/Weapon/bottom/btnSelWeapon/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_114");
    
             
            transform.FindChild("SelectPanle/offset/goodsList/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_115");


            transform.FindChild("EquipInfoPanel/offset/labPrice").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_116");
            transform.FindChild("EquipInfoPanel/offset/buttons/btnParts/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_117");
            transform.FindChild("EquipInfoPanel/offset/buttons/btnEquip/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_118");
            transform.FindChild("EquipInfoPanel/offset/buttons/btnStrengthen/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_119");
            transform.FindChild("EquipInfoPanel/offset/Quality/labQuality").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_120");
            transform.FindChild("EquipInfoPanel/offset/labQiangHuaLevel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_121");


            base.OnAwake();

            // A click on the window's own object closes any open part list.
            gameObject.AddComponent<UIEventListener>().onClick = OnClickWinSpace;

            // Gives weaponBox a 600 by 200 hit area centred at (250, 40) in its local space.
            BoxCollider collider = weaponBox.AddComponent<BoxCollider>();
            collider.size = new Vector3(600, 200, 0);
            collider.center = new Vector3(250, 40, 0);

            list = new List<WeaponItemVO>();
            items = new List<GameObject>();
            // The preview is added here and used later by ShowWeapon, OnShowPartTip and
            // OnWeaponDrag.
            weaponShowBox = weaponBox.AddComponent<WeaponShow>();
            // 隐藏背包
			DelegateBagWindow.Instance.RunHideWin();
			
			// CloseHandler only removes itself; the real cleanup is in OnClose.
			OnCloseEvent += CloseHandler;	
	        foreach (UISprite star in starArr)
            {
                star.gameObject.SetActive(false);
            }

            // Parks the part list off screen on all axes; with a screen width of 1280 the local
            // position becomes (2560, 2560, 2560).
            partsList.transform.localPosition = Vector3.one * 2 * Screen.width;
            property.SetActive(true);
            // From here until OnClose, every server command reaches OnReceiveServerData.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            // The change-weapon button returns to the pick view and reopens the info panel for the
            // current weapon.
            btnSelWeapon.gameObject.AddComponent<UIEventListener>().onClick = ShowSelectPanle;
            // Weaponbg must already carry a UIEventListener, since GetComponent is used here
            // rather than AddComponent.
            Weaponbg.GetComponent<UIEventListener>().onDrag =  OnWeaponDrag;

            WeaponScroll.ResetPosition();
        }
		
		private void OnClickWinSpace(GameObject go)
        {
            // Any click on the window background closes the part list and brings back the property
            // panel.
            HidePartList();
        }
		
		#region 选择
		
		/// <summary>
		/// Order matters here. At the first ShowSelectPanle weaponVo is still null, so the call
		/// only hides the parts view. ShowWeaponList then sets weaponVo if some weapon is marked
		/// equipping, and OnSelectItem opens the parts view for that weapon. When no weapon is
		/// equipping, OnSelectItem does nothing.
		/// </summary>
		public override void OnStart()
        {
            SelectPanle.SetActive(false);
            SelectPanle.transform.localPosition = Vector3.one * 2 * Screen.width;
			ShowSelectPanle(null);
			ShowWeaponList();
			OnSelectItem();
            base.OnStart();
            NewStepManager.Instance.CheckNewStep();
        }
		
        /// <summary>
        /// 显示武器列表
        /// </summary>
        private void ShowWeaponList()
        {
            // Builds an EquipVO and a WeaponListItem row under ListContent for each weapon from
            // GoodsListManage. Each EquipVO gets its properties initialised before updateItem
            // reads its basic data.
            EquipVO item = null;
            goodsList.Clear();
            List<GoodsInfo> goodsIds = GoodsListManage.Instance.getWeaponGoodsArr();
            int i = 0;
            foreach (GoodsInfo good in goodsIds){
                item = new EquipVO();
                item.id = good.id;
                item.basicId = good.goods_id;
                item.name = good.name;
                item.initProperties();
                goodsList.Add(item);
                GameObject itemObj = ResourcesManager.Instance.InstantiateHUDObject("WeaponListItem");
                Transform trans = itemObj.transform;
			    itemObj.AddComponent<UIDragScrollView>().scrollView = this.WeaponScroll;
                trans.parent = ListContent.transform;
                trans.localPosition = new Vector3(0, 0, 0);
                trans.localScale = Vector3.one;
                updateItem(itemObj, item);
                //默认选中第一个武器
                if (i == 0) {
                    selectItem = trans.FindChild("selectbg").GetComponent<UISprite>();
                    TweenAlpha.Begin(selectItem.gameObject, 0.4f, 1f);
                }
                i++;
            }
            // Asks the table to lay out the new rows, then resets the scroll view to its start.
            ListContent.repositionNow = true;
            WeaponScroll.ResetPosition();
        }
        /// <summary>
        /// Blanks a row's labels, icon, click handler and button first, so a null item leaves an
        /// empty row that does nothing when clicked. Otherwise it fills the id, icon, name, an "E"
        /// mark for the equipping weapon and a strengthen count, then enables clicks into
        /// SelectWeapon.
        /// </summary>
        private void updateItem(GameObject obj, EquipVO item)
        {
			Transform trans = obj.transform;
            EquipUtils.ShowStar(trans, item);
            UITexture icon = null;
            UILabel labelName = null, labelID = null, labelEquip = null, labelStrenNum = null;
            UIButton btnSelect = null;
            GameObject btnPlus = null;
            btnSelect = trans.GetComponent<UIButton>();
            icon = trans.FindChild("icon").GetComponent<UITexture>();
            labelName = trans.FindChild("labName").GetComponent<UILabel>();
            labelEquip = trans.FindChild("labEquip").GetComponent<UILabel>();
            labelStrenNum = trans.FindChild("labStrenNum").GetComponent<UILabel>();
            labelID = trans.FindChild("labID").GetComponent<UILabel>();

            // The plus button is optional in the row prefab and is always hidden when present.
            Transform tPlus = trans.FindChild("btnPluse");
            if (tPlus != null)
            {
                btnPlus = tPlus.gameObject;
                btnPlus.SetActive(false);
            }
            labelID.text = string.Empty;
            labelName.text = string.Empty;
            labelEquip.text = string.Empty;
            icon.mainTexture = null;
            trans.GetComponent<UIEventListener>().onClick = null;
            btnSelect.enabled = false;
            if (item == null)
            {
                return;
            }
            labelID.text = item.id.ToString();
            icon.mainTexture = item.basic.goodsIcon();
            labelName.text = item.basic.goods_name;

            // The equipping weapon also becomes weaponVo; if several rows were marked equipping,
            // the last one drawn would win.
            if (item.location == GoodsLocation.Equiping)
            {
                labelEquip.text = "E";
                weaponVo = item;
            }

            // The strengthen count is written only for items that can be strengthened and have a
            // count above zero.
            if (item.CanStren())
            {
                if (item.stren_num > 0)
                {
                    labelStrenNum.text = item.stren_num.ToString();
                }
            }

            

            btnSelect.enabled = true;
            btnSelect.tweenTarget = icon.gameObject;
            btnSelect.defaultColor = Color.white;
            // SelectWeapon later reads back the id written into labID above.
            trans.GetComponent<UIEventListener>().onClick = SelectWeapon;
        }
        /// <summary>
        /// Linear search of goodsList by id that skips null entries and returns null when nothing
        /// matches.
        /// </summary>
        private EquipVO GetWeaponById(int id)
        {
            foreach (EquipVO equip in this.goodsList)
            {
                if (equip != null)
                {
                    if (equip.id == id)
                    {
                        return equip;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Reads the weapon id back from the row's labID text, moves the highlight from the old row
        /// (instantly to alpha 0) to this one (over 0.4 seconds to alpha 1), then opens the info
        /// panel. int.Parse throws on empty text, but blank rows never get this handler.
        /// </summary>
        public void SelectWeapon(GameObject go)
        {
            EquipVO item = null;
            Transform tID = go.transform.FindChild("labID");
            int id = int.Parse(tID.gameObject.GetComponent<UILabel>().text);
            if (id != -1)
            {
                if (this.selectItem != null)
                {
                    TweenAlpha.Begin(selectItem.gameObject, 0f, 0f);
                }
                selectItem = go.transform.FindChild("selectbg").GetComponent<UISprite>();
                TweenAlpha.Begin(selectItem.gameObject, 0.4f, 1f);
                item = GetWeaponById(id);
                OnSelGoods(item, true);
            }
        }

		/// <summary>
		/// Makes the item current and shows the pick view with its info panel in TYPE_IN_PATR mode.
		/// The panel's select callback is OnSelectItem, so confirming there switches to the parts
		/// view.
		/// </summary>
		public void OnSelGoods(EquipVO item, bool isSel)
        {
            weaponVo = item;
            SelectPanle.SetActive(true);
            equipInfoPanel.gameObject.SetActive(true);
            equipInfoPanel.ShowTipMsg(weaponVo, WeaponTip.TYPE_IN_PATR);
            equipInfoPanel.OnSelectItemDelegateEvent = OnSelectItem;
        }
		

        #endregion
		
        private void ShowSelectPanle(GameObject go)
        {
            WeaponPartPanle.SetActive(false);
            // Brings the pick view to the origin; it becomes active only through OnSelGoods when a
            // current weapon exists.
            SelectPanle.transform.localPosition = Vector3.zero;
			if(weaponVo != null)
			{
				OnSelGoods(weaponVo, true);
			}
        }

        /// <summary>
        /// Switches from the pick view to the parts view and redraws the current weapon; it does
        /// nothing while weaponVo is null.
        /// </summary>
        private void OnSelectItem()
        {
            if(weaponVo != null)
			{
				WeaponPartPanle.SetActive(true);
				SelectPanle.SetActive(false);
                equipInfoPanel.gameObject.SetActive(false);
				ShowWeapon(weaponVo);
			}
        }

		#region net
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Only CMD_15301 is handled; every other command passes through unused.
            switch (cmd)
            {
                case CMD.CMD_15301:
                    OnPartBack((SCMD15010)data);
                    break;
            }
        }

        /// <summary>
        /// The reply's contents are not read. The current weapon is redrawn from weaponVo, the part
        /// list is closed, and sound 1141 is played on this object.
        /// </summary>
        private void OnPartBack(SCMD15010 data) {
            ShowWeapon(weaponVo);
            HidePartList();
            Audio.AudioManager.Instance.PlaySound(Audio.SoundsManager.Instance.GetAudioVoById(1141), gameObject);
        }
		#endregion

		#region close
		/// <summary>
		/// Detaches itself from OnCloseEvent after the first close.
		/// </summary>
		private void CloseHandler()
		{
			OnCloseEvent -= CloseHandler;
		}
		#endregion
		
        /// <summary>
        /// Makes vo current and rebuilds the parts view from it: top info, each hole's state, six
        /// stat rows with part bonuses, skill buttons, and finally the preview.
        /// </summary>
        public void ShowWeapon(EquipVO vo)
        {
            weaponVo = vo;
            // Properties are recomputed before any label reads level, exp, stats or skills.
            weaponVo.initProperties();
            //输出信息
            lab_level.text = "Lv" + weaponVo.level.ToString();
            labExp.text = weaponVo.exp + "/" + weaponVo.maxExp;
            // The cast forces float division, so exp 30 of maxExp 120 gives 0.25 instead of the 0
            // that integer division would give.
            proExp.value = (float)weaponVo.exp / weaponVo.maxExp;
            lab_name.text = weaponVo.basic.goods_name;

            EquipUtils.ShowStar(topInfo, weaponVo);

            // Reset on every redraw: emptyHoleIndex ends as the first open empty hole (or -1), and
            // openHoleNum as the count of unlocked holes.
            emptyHoleIndex = -1;
            openHoleNum = 0;

            Transform holeItem = null;
            // Running totals of the bonuses from every filled hole, shown in green after the
            // weapon's own values.
            int attack = 0;
            int hit = 0;
            int crit = 0;
            int bullet_num = 0;
            int penetration = 0;
            int crit_hurt = 0;

            // The star row key joins goods id and star, so goods 3001 at star 2 looks up "3001_2";
            // its hole field is how many slots that star allows.
            EquiStarVO equipStar = EquipManager.Instance.GetEquiStarVO(weaponVo.basic.goods_id + "_" + weaponVo.star);
            for (int i = 0; i < HolesArr.Length; i++)
            {
                holeItem = HolesArr[i].transform;
                // The name is what OnClickHole parses; hole 0 is named "0".
                holeItem.name = i.ToString();
                holeItem.FindChild("add").gameObject.SetActive(false);
                // Hole configs are one-based, so slot index i reads config i + 1 for its required
                // level.
                EquipHoleVO holeVO = EquipManager.Instance.GetEquipHoleVO(i + 1);
                EquipUtils.ShowStar(holeItem, null);
                UITexture icon = holeItem.FindChild("icon").GetComponent<UITexture>();
                UILabel labStrenNum = holeItem.FindChild("labStrenNum").GetComponent<UILabel>();

                icon.mainTexture = null;
                labStrenNum.text = string.Empty;
                // A locked slot takes no click; an open one gets OnClickHole again below.
                UIEventListener lockListener = holeItem.GetComponent<UIEventListener>();
                if (lockListener != null)
                {
                    lockListener.onClick = null;
                }

                // A slot beyond the star's hole count is locked and shows no text.
                if (equipStar.hole < i + 1)
                {
                    holeItem.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
                    holeItem.FindChild("btnUnload").gameObject.SetActive(false);
                    holeItem.FindChild("Label").gameObject.SetActive(true);
                    holeItem.FindChild("lock").gameObject.SetActive(true);
                    icon.gameObject.SetActive(false);
                }
                else
                {
                    // A slot the star allows but the weapon's level has not reached is locked, and
                    // LABEL50 gets "#" replaced by the required level, for example 20.
                    if (weaponVo.level < holeVO.level)
                    {
                        string name = LanguageManager.Instance.GetValueByKey("LABEL50");
                        name = name.Replace("#", holeVO.level.ToString());
                        holeItem.FindChild("Label").GetComponent<UILabel>().text = name;
                        holeItem.FindChild("btnUnload").gameObject.SetActive(false);
                        holeItem.FindChild("Label").gameObject.SetActive(true);
                        holeItem.FindChild("lock").gameObject.SetActive(true);
                        icon.gameObject.SetActive(false);
                    }
                    else
                    {
                        //计数
                        openHoleNum++;
                        holeItem.FindChild("lock").gameObject.SetActive(false);
                        holeItem.FindChild("btnUnload").gameObject.SetActive(false);
                        icon.gameObject.SetActive(true);
                        UIEventListener holeListener = holeItem.GetComponent<UIEventListener>();
                        if (holeListener == null)
                        {
                            holeListener = holeItem.gameObject.AddComponent<UIEventListener>();
                        }
                        // A filled hole shows the part's icon at 106 by 106, its stars and
                        // strengthen count, and adds its stats to the bonus totals.
                        if (weaponVo.holes[i] != null)
                        {
                            holeItem.FindChild("Label").GetComponent<UILabel>().text = string.Empty;

                            GoodsBasic basic = GoodsListManage.Instance.getBasicGood(weaponVo.holes[i].goods_id);
                            icon.mainTexture = basic.goodsIcon();
                            icon.transform.localPosition = new Vector3(0, 0, 0);
                            icon.width = 106;
                            icon.height = 106;

                            EquipVO equip = EquipManager.Instance.GetEquipById(weaponVo.holes[i].id);
                            EquipUtils.ShowStar(holeItem, equip);
                            holeListener.onClick = OnClickHole;

                            attack += weaponVo.holes[i].attack;
                            hit += weaponVo.holes[i].hit;
                            crit += weaponVo.holes[i].crit;
                            bullet_num += weaponVo.holes[i].bullet_num;
                            penetration += weaponVo.holes[i].penetration;
                            crit_hurt += weaponVo.holes[i].crit_hurt;

                            labStrenNum.gameObject.SetActive(true);
                            if (equip.stren_num > 0)
                            {
                                labStrenNum.text = equip.stren_num.ToString();
                            }
                            else
                            {
                                labStrenNum.text = string.Empty;
                            }
                        }
                        else
                        {
                            holeListener.onClick = OnClickHole;
                            holeItem.FindChild("add").gameObject.SetActive(true);
                            holeItem.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
                            if (emptyHoleIndex == -1)
                            {
                                emptyHoleIndex = i;
                            }
                        }
                    }
                }         
            }
            
            // Fills the six stat rows in a fixed order: attack, hit, crit, bullet count,
            // penetration and crit damage.
            for (int i = 0; i < 6; i++)
            {
                switch (i)
                {
                    case 0:
                        proArr[i].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_1") + weaponVo.attack + AppendPro(attack,false);
                        break;
                    case 1:
                        proArr[i].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_2") + weaponVo.hit + AppendPro(hit,false);
                        break;
                    case 2:
                        proArr[i].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_3") + weaponVo.crit + AppendPro(crit,false);
                        break;
                    case 3:
                        proArr[i].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_4") + weaponVo.bullet_num + AppendPro(bullet_num,false);
                        break;
                    case 4:
                        // Penetration is shown as a percent with the same scale on both sides, for
                        // example 250 gives (100 * 250) / 10000 = 2.5%.
                        proArr[i].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_5") + ((100*weaponVo.penetration)/10000f) + "%" + AppendPro((100*penetration)/10000f,true);
                        break;
                    case 5:
                        // Crit damage is stored scaled like penetration, and the weapon's value
                        // and the part bonus both show as percents. For example, 500 is +5%.
                        proArr[i].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_6") + ((100*weaponVo.crit_hurt)/10000f) + "%" + AppendPro((100*crit_hurt)/10000f,true);
                        break;
                }
            }

            Transform skillItem = null;
            // Buttons beyond the weapon's skill count get no icon and no press handler. Each
            // button needs its own UIEventListener already in place.
            for (int i = 0; i < skillArr.Length; i++)
            {
                skillItem = skillArr[i].transform;
                if (i < weaponVo.skillList.Count)
                {
                    BrateLix.Scene.VO.Skill.SkillVo skillVo = weaponVo.skillList[i];
                    skillItem.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
                    // The skill id is kept as text so OnSkillPress can parse it back.
                    skillItem.FindChild("labID").GetComponent<UILabel>().text = string.Empty + skillVo.id;
                    skillItem.gameObject.GetComponent<UIEventListener>().onPress = OnSkillPress;
                }
                else
                {
                    skillItem.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
                    skillItem.gameObject.GetComponent<UIEventListener>().onPress = null;
                }
            }

            // The preview is updated last, after all labels and holes have been drawn.
            weaponShowBox.ShowWeapon(weaponVo);
        }

        /// <summary>
        /// Wraps a positive bonus in the NGUI green color tag; zero or below returns empty text.
        /// For example 12 gives "[00cc33] +12[-]".
        /// </summary>
        private string AppendPro(int value,bool isPercent){
            if (value > 0)
            {
                if (!isPercent)
                {
                    return "[00cc33] +" + value + "[-]";
                }
                else
                {
                    return " [00cc33]+" + value + "%[-]";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Float overload used by the percent rows; for example 2.5 with isPercent gives "
        /// [00cc33]+2.5%[-]", and the leading space separates it from the "%" before it.
        /// </summary>
        private string AppendPro(float value,bool isPercent){
            if (value > 0)
            {
                if (!isPercent)
                {
                    return "[00cc33] +" + value + "[-]";
                }
                else
                {
                    return " [00cc33]+" + value + "%[-]";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The hole index comes from the object's name set in ShowWeapon. A filled hole opens the
        /// part tip in unload mode; an empty hole builds and shows the list of parts that fit.
        /// </summary>
        public void OnClickHole(GameObject go)
        {
            curSelHoleIndex = int.Parse(go.name);
            if (weaponVo.holes[curSelHoleIndex] != null)
            {
                EquipVO equip = EquipManager.Instance.GetEquipById(weaponVo.holes[curSelHoleIndex].id);
                OnShowPartTip(equip, WeaponTip.TYPE_FOR_UNPATR);
            }
            else
            {
                LoadPartList();
                ShowPartList();
            }
        }
        
        /// <summary>
        /// Turns the preview, opens a WeaponTip window on top, and routes its equip, unload and
        /// replace callbacks back into this window before showing the item.
        /// </summary>
        private void OnShowPartTip(EquipVO item, int type)
        {
            weaponShowBox.RotateWeapon();
            GameObject go = ShowWindow("WeaponTip");
            WeaponTip partTip = go.GetComponent<WeaponTip>();
			partTip.ShowOnTop();
			
            partTip.OnPartEquipDelegateEvent = OnPartEquip;
            partTip.OnUnPartEquipDelegateEvent = OnUnloadPart;
            partTip.OnReplacePartEquipDelegateEvent = OnReplacePart;
            partTip.ShowTipMsg(item, type);
        }
		
        /// <summary>
        /// Hides the property panel and moves the part list to a fixed spot in view, showing the
        /// no-parts message when the list is empty.
        /// </summary>
        private void ShowPartList()
        {
            property.SetActive(false);
            partsList.SetActive(true);
            partsList.transform.localPosition = new Vector3(-68.58316f, 298f, 0f);
            if (list.Count < 1)
            {
                labMsg.text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_NO_PARTS");
                labMsg.gameObject.SetActive(true);
            }
            else
            {
                labMsg.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Parks the list two screen widths away instead of deactivating it, and shows the property
        /// panel again.
        /// </summary>
        private void HidePartList()
        {
            partsList.transform.localPosition = Vector3.one * 2 * Screen.width;
            property.SetActive(true);
        }

        /// <summary>
        /// Pressing opens a tip for the button's skill at a fixed position and brings it forward,
        /// after closing any tip still open; releasing closes it. Only one tip exists at a time.
        /// </summary>
        public void OnSkillPress(GameObject go, bool isPressed)
        {
            if (isPressed)
            {
                if (skillInfoTip != null)
                {
                    skillInfoTip.OnClose(null);
                    skillInfoTip = null;
                }
                string strSkillId = go.transform.FindChild("labID").GetComponent<UILabel>().text;
                int skillId = int.Parse(strSkillId);
                BrateLix.Scene.VO.Skill.SkillVo vo = BrateLix.Scene.Skill.SkillManager.Instance.GetPlayerSkillById(skillId);
                GameObject win = ShowWindow("SkillInfoTip");
                skillInfoTip = win.GetComponent<SkillInfoTip>();
                skillInfoTip.SetData(vo);
                skillInfoTip.transform.localPosition = new Vector3(50, -220, -500);
                NGUITools.BringForward(win);
            }
            else
            {
                if (skillInfoTip != null)
                {
                    skillInfoTip.OnClose(null);
                    skillInfoTip = null;
                }
            }
        }
		
        /// <summary> 加载部件列表
        /// </summary>
        private void LoadPartList()
        {
            list.Clear();
            WeaponItemVO item = null;
            Dictionary<int, BrateLix.Scene.VO.BackPack.GoodsInfo> dict = GoodsListManage.Instance.BackPackGoodsList;
            List<GoodsInfo> tmplist = new List<GoodsInfo>();
            foreach (BrateLix.Scene.VO.BackPack.GoodsInfo goods in dict.Values)
            {
                if (goods.type == (int)GoodsListManage.GOODS_TYPE.XPART)
                {
                    // 供选武器弹出孔检查
                    bool isUsed = false;
                    for (int i = 0; i < weaponVo.holes.Length; i++)
                    {
                        BrateLix.Scene.VO.BackPack.GoodsInfo hole = weaponVo.holes[i];
                        if (hole != null)
                        {
                            if (hole.subtype == goods.subtype)
                            {
                                isUsed = true;
                                break;
                            }
                        }
                    }
                    if (!isUsed)
                    {
                        foreach (PartVO part in weaponVo.basic.parts)
                        {
                            if (part.goods_id == goods.goods_id)
                            {
                                tmplist.Add(goods);
                            }
                        }
                    }
                }
            }


            // Copies each fitting goods item into a WeaponItemVO for ShowList, which later looks
            // the part up again by id.
            for (int i = 0; i < tmplist.Count; i++)
            {
                item = new WeaponItemVO();
                item.id = tmplist[i].id;
                item.goods_id = tmplist[i].goods_id;
                item.type = tmplist[i].type;
                item.subtype = tmplist[i].subtype;
                item.name = "name" + i;
                item.subtype = i % 5;
                list.Add(item);
            }
           
            ShowList();
        }

        /// <summary>显示部件列表
        /// </summary>
        private void ShowList()
        {
            for (int i = 0; i < items.Count; i++)
            {
                Destroy(items[i]);
            }
            items.Clear();
            WeaponItemVO item = null;
            GameObject itemObj = null;
            WeaponItem weaponItem = null;
            for (int i = 0; i < list.Count; i++)
            {
                item = list[i];
                if (item != null)
                {
                    itemObj = InstantiateHUDObject("WeaponItem");
                    weaponItem = itemObj.GetComponent<WeaponItem>();
                    weaponItem.width = weaponItem.height = 115;
                    itemObj.AddComponent<UIDragScrollView>().scrollView = scroll;
                    itemObj.name = i + string.Empty;
                    itemObj.transform.parent = table.transform;
                    itemObj.transform.localPosition = Vector3.zero;
                    itemObj.transform.localScale = Vector3.one;
                    // Puts the new items on this window's layer so they are drawn and hit-tested
                    // with it.
                    NGUITools.SetChildLayer(table.transform, this.gameObject.layer);

                    Transform trans = weaponItem.transform.FindChild("Star");
                    trans.localPosition = new Vector3(-47, -39, 0);
                    trans.localScale = Vector3.one * 0.85f;

                    trans = weaponItem.transform.FindChild("labStrenNum");
                    trans.localPosition = new Vector3(44, 40, 0);

                    EquipVO vo = EquipManager.Instance.GetEquipById(item.id);
                    weaponItem.SetData(vo);
                    weaponItem.ClickItemDelegateEvent = OnClickPartInList;
                    items.Add(itemObj);
                }
            }
            table.repositionNow = true;
            scroll.ResetPosition();
            ShowPartList();
        }

        /// <summary>
        /// A part chosen from the list opens the tip in equip mode.
        /// </summary>
        public void OnClickPartInList(EquipVO item)
        {
            OnShowPartTip(item, WeaponTip.TYPE_FOR_PATR);
        }

        #region operate
        /// <summary>
        /// Prepares an equip request (type 1) of this part into the clicked hole. If that hole is
        /// already filled, a replace confirmation comes first and the request is sent only through
        /// its callback.
        /// </summary>
        private void OnPartEquip(EquipVO vo)
        {
            this.cCMD15301.gid = weaponVo.id;
            this.cCMD15301.pid = vo.id;
            this.cCMD15301.hole_num = curSelHoleIndex;
            this.cCMD15301.type = 1;
            if (weaponVo.holes[curSelHoleIndex] != null)
            {
                AlertConfirm(LanguageManager.Instance.GetValueByKey("WEAPON_PART_REPLACE"), DoPartAction);
            }
            else
            {
                this.DoPartAction();
            }


        }

        /// <summary>
        /// Finds which hole holds this part by id and prepares an unload request (type 2) for that
        /// index. The confirm text shows the cost from GetWeaponUnloadCost for the part's star,
        /// with "#" replaced by that cost. If no hole holds the part, nothing is prepared or sent.
        /// </summary>
        private void OnUnloadPart(EquipVO vo)
        {
            int indexHole = 0;
            foreach (BrateLix.Scene.VO.BackPack.GoodsInfo holeItem in weaponVo.holes)
            {
                if (holeItem != null)
                {
                    if (holeItem.id == vo.id)
                    {
                        this.cCMD15301.gid = weaponVo.id;
                        this.cCMD15301.pid = vo.id;
                        this.cCMD15301.hole_num = indexHole;
                        this.cCMD15301.type = 2;
                        int costValue = EquipManager.Instance.GetWeaponUnloadCost(vo.star);
                        string alertMsg = LanguageManager.Instance.GetValueByKey("WEAPON_PART_UNLOAD_MSG");
                        alertMsg = alertMsg.Replace("#", costValue.ToString());
                        AlertConfirm(alertMsg, DoPartAction);
                        break;
                    }
                }
                indexHole++;
            }
        }

        /// <summary>
        /// Lists backpack parts of the same subtype as the part being replaced that the weapon
        /// accepts, without the used-subtype check that LoadPartList applies. curSelHoleIndex still
        /// points at the filled hole, so a later equip goes through the replace confirmation.
        /// </summary>
        private void OnReplacePart(EquipVO vo)
        {
            list.Clear();
            WeaponItemVO item = null;
            Dictionary<int, BrateLix.Scene.VO.BackPack.GoodsInfo> dict = GoodsListManage.Instance.BackPackGoodsList;
            List<GoodsInfo> tmplist = new List<GoodsInfo>();
            foreach (GoodsInfo goods in dict.Values)
            {
                if (goods.type == (int)GoodsListManage.GOODS_TYPE.XPART)
                {
                    if (vo.subtype == goods.subtype)
                    {
                        foreach (PartVO part in weaponVo.basic.parts)
                        {
                            if (part.goods_id == goods.goods_id)
                            {
                                tmplist.Add(goods);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < tmplist.Count; i++)
            {
                item = new WeaponItemVO();
                item.id = tmplist[i].id;
                item.goods_id = tmplist[i].goods_id;
                item.type = tmplist[i].type;
                item.subtype = tmplist[i].subtype;
                item.name = "name" + i;
                item.subtype = i % 5;
                list.Add(item);
            }
            ShowList();
        }
        #endregion

        /// <summary>
        /// Sends whatever the shared request holds at this moment, so the fields have to be filled
        /// before this call or its confirm callback runs.
        /// </summary>
        private void DoPartAction()
        {
            SendDataToServer(CMD.CMD_15301, this.cCMD15301);
        }

        /// <summary>
        /// Forwards drag deltas to the preview; the Unity object check skips the call if the
        /// component is gone.
        /// </summary>
        private void OnWeaponDrag(GameObject go, Vector2 delta)
        {
            if (weaponShowBox)
            {
                weaponShowBox.OnDrag(delta);
            }
        }

        /// <summary>
        /// Undoes what OnAwake set up: it shows the bag again and stops receiving server data. It
        /// also destroys the info panel if one is still there, before base.OnClose.
        /// </summary>
        public override void OnClose(GameObject button)
        {
			DelegateBagWindow.Instance.RunShowWin();
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            if (equipInfoPanel != null)
            {
                GameObject.Destroy(equipInfoPanel.gameObject);
            }
            base.OnClose(button);
        }
    }
}
