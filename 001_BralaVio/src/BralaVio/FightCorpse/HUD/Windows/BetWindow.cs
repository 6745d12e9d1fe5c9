/*
 * Runs a box-draw screen. The player picks one of three box kinds (BetType GOLD, CASH or LOVE),
 * sees the costs from BetGoodsConfig and how many of a ticket material they own, and sends command
 * 15300 with a draw count and a cost type. The reply arrives through NetManager's
 * OnReceiveServerData event. OnBetResult keeps the items of type 1 or 3, plays an opening effect
 * and, after a delay, reveals them either one at a time (ShowGoodsInfo → ShowStart → MoveGun →
 * ShowPropeties, advanced by a click) or as a grid of WeaponItem objects added every 0.3 s.
 * betType, betNum and material_id are set when a box is chosen and a draw is sent, and are read
 * when the reply and the reveal run; goodsList is consumed from its front. OnClose removes the
 * network handler only when the window really closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BrateLix;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Net.Command;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Skill;
using BrateLix.Net;
using BrateLix.HUD;
using BrateLix.Resources;
using BrateLix.Scene.VO.Skill;

using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Configs.Weapon;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.NewStep;


namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Window state moves from selContent (pick a box) to betContent (draw), then through the
    /// reveal, and back to betContent via ShowBet.
    /// </summary>
    public class BetWindow : BaseWindow
    {
        /// <summary>
        /// Cost1 of each box kind, shown on the three selection buttons; filled in OnStart.
        /// </summary>
        public UILabel labGold;
        public UILabel labCash;
        public UILabel labLove;
      
        /// <summary>
        /// OnSelBetType switches on these buttons' GameObject names ("btnGold", "btnCash",
        /// "btnLove"), so renaming them in the prefab changes behaviour.
        /// </summary>
        public UIButton btnGold;
        public UIButton btnCash;
        public UIButton btnLove;

        /// <summary>
        /// Only one of these two panels is shown at a time; OnClose reads selContent's active state
        /// to choose between going back and closing.
        /// </summary>
        public GameObject selContent;
        public GameObject betContent; 

        public UISprite typeIcon;
        /// <summary>
        /// OnDoBet switches on the GameObject names "betOneBtn", "betTenBtn" and "betMaterialBtn",
        /// not on these field names.
        /// </summary>
        public UIButton betOneBtn;
        public UIButton betTenBtn;
        public UIButton betMaterailBtn;
        public UISprite costIcon1;
        public UISprite costIcon2;
        /// <summary>
        /// labGold1 and labGold2 show cost1 and cost2; labGold3 shows the ticket count as
        /// "owned/1", in red when fewer than one is owned.
        /// </summary>
        public UILabel labGold1;
        public UILabel labGold2;
        public UILabel labGold3;
        public UITexture materailIcon;
        /// <summary>
        /// Shown only from OnBetResult until the reveal starts.
        /// </summary>
        public GameObject btnSkip;

        /// <summary>
        /// goodsContent holds the grid of WeaponItem objects; goodsContentbg is its screen-sized
        /// click catcher, which gets a handler only once the grid is full.
        /// </summary>
        public GameObject goodsContent;
        public GameObject goodsContentbg;

        /// <summary>
        /// Holds one of the BetType constants; it is sent in the command and read again when the
        /// reply arrives.
        /// </summary>
        private int betType = 0;//0:kim 1:cash 2:love

		/// <summary>
		/// Items of the last result with type 1 or 3. ShowGoodsInfo and ShowGoodsList each remove
		/// the first entry as they show it.
		/// </summary>
		private List<GoodsInfo> goodsList;

        /// <summary>
        /// Panel for the single-item reveal. Its click handler is cleared while an item animates
        /// and restored in ShowPropeties.
        /// </summary>
        public Transform gunInfo;
        public UILabel labTitle;
        public GameObject skillInfo;

        /// <summary>
        /// Stat rows. Type 1 items fill rows 0 to 4; ShowPropeties spreads the shown rows downward.
        /// </summary>
        public UISprite[] gunProArr;//属性
        public GameObject starContent;
        /// <summary>
        /// These sprites are only hidden; the visible stars are effect objects created under
        /// newStarCotent.
        /// </summary>
        public UISprite[] starArr;//星星

        /// <summary>
        /// 3D model of the item being revealed; it is destroyed before the next one is built.
        /// </summary>
        private GameObject equipObject;
        /// <summary>
        /// Parent of the star effects. ShowStart creates it lazily; it is destroyed on a new
        /// result, on the next item, on skip and on close.
        /// </summary>
        private GameObject newStarCotent;
        /// <summary>
        /// Opening effect from OnBetResult, destroyed on the next item, on skip and on close.
        /// </summary>
        private GameObject jinxiangzi;

        /// <summary>
        /// Last box button pressed; a 30007 message replays OnSelBetType with it.
        /// </summary>
        private GameObject curButton;

        /// <summary>
        /// Item currently being revealed, shared by ShowStart, MoveGun and ShowPropeties.
        /// OnSelBetType and OnBetResult declare locals of the same name that hide this field.
        /// </summary>
        private GoodsInfo goodsInfo;

        /// <summary>
        /// Stars shown so far for the current item; reset to 0 per item.
        /// </summary>
        private int curStarIndex = 0;
        /// <summary>
        /// WeaponItem objects made by ShowGoodsList; ShowBet destroys them and empties the list.
        /// </summary>
        private List<GameObject> goList = new List<GameObject>();
        private HomeScene homeScene;

        /// <summary>
        /// Draw count of the last request: 1 selects the single-item reveal, any other value
        /// selects the grid.
        /// </summary>
        private int betNum = 0;
        /// <summary>
        /// Ticket item id, 10007 for CASH and 10006 for the other kinds; used for the owned count,
        /// its icon and its tips.
        /// </summary>
        private int material_id = 0;

        /// <summary>
        /// Set by OnSkip and cleared by each new result; shortens the first star delay in
        /// ShowGoodsInfo.
        /// </summary>
        private bool isSkip;
        /// <summary>
        /// Items shown in the current reveal. In single mode, 0 means the first item, which gets
        /// the longer delay; in the grid it picks the row and column.
        /// </summary>
        private int curGoodsIndex=0;

        public override void OnAwake()
        {
            // Localized captions are set by hierarchy path. FindChild returns null for a missing
            // path, so a renamed prefab node throws here.
            this.transform.FindChild("SelTypeAnchor/offset/SelContent/btnGold/Background/Label_1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_18");
            this.transform.FindChild("SelTypeAnchor/offset/SelContent/btnGold/Background/Label_2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_19");
            this.transform.FindChild("SelTypeAnchor/offset/SelContent/btnCash/Background/Label_1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_20");
            this.transform.FindChild("SelTypeAnchor/offset/SelContent/btnCash/Background/Label_2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_21");
            this.transform.FindChild("SelTypeAnchor/offset/SelContent/btnLove/Background/Label_1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_22");
            this.transform.FindChild("SelTypeAnchor/offset/SelContent/btnLove/Background/Label_2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_23");

            this.transform.FindChild("SelTypeAnchor/offset/BetContent/betMaterialBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_24");
            this.transform.FindChild("SelTypeAnchor/offset/BetContent/betOneBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_24");
            this.transform.FindChild("SelTypeAnchor/offset/BetContent/betTenBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_25");

            base.OnAwake();

            // The cast throws InvalidCastException if the current scene is not a HomeScene;
            // OnBetResult and ShowBet need this reference.
            homeScene = (HomeScene)SceneManager.Instance.CurrentSence;

            // Initial state: the selection panel is shown, and the bet panel, reveal panel and
            // skip button are hidden.
            selContent.SetActive(true);
            betContent.SetActive(false);
            gunInfo.gameObject.SetActive(false);
            btnSkip.SetActive(false);


            // AddComponent attaches a new listener to each button. All three share OnSelBetType,
            // which tells them apart by name.
            btnGold.gameObject.AddComponent<UIEventListener>().onClick = OnSelBetType;
            btnCash.gameObject.AddComponent<UIEventListener>().onClick = OnSelBetType;
            btnLove.gameObject.AddComponent<UIEventListener>().onClick = OnSelBetType;

            // All three draw buttons share OnDoBet, which tells them apart by name.
            betMaterailBtn.gameObject.AddComponent<UIEventListener>().onClick = OnDoBet;
            betOneBtn.gameObject.AddComponent<UIEventListener>().onClick = OnDoBet;
            betTenBtn.gameObject.AddComponent<UIEventListener>().onClick = OnDoBet;

            // A click on the reveal panel moves to the next item.
            gunInfo.gameObject.AddComponent<UIEventListener>().onClick = OnShowNextGoods;
            btnSkip.AddComponent<UIEventListener>().onClick = OnSkip;



            // Receives every server message. It is removed in OnClose only when the window
            // actually closes.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            // Replaces the inherited mTitleInfo entries with the Gold, Cash and Love title types.
            mTitleInfo.Clear();
            mTitleInfo.Add(TitleType.Gold);
            mTitleInfo.Add(TitleType.Cash);
            mTitleInfo.Add(TitleType.Love);
        }

        public override void OnStart()
        {
            // Assumes a config exists for each of the three kinds; cost1 of each goes onto its
            // selection button.
            BralaVio.FightCorpse.VO.BetGoodsConfigVo config = BralaVio.FightCorpse.Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(BetType.GOLD);
            labGold.text = config.cost1.ToString();
            config = BralaVio.FightCorpse.Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(BetType.CASH);
            labCash.text = config.cost1.ToString();
            config = BralaVio.FightCorpse.Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(BetType.LOVE);
            labLove.text = config.cost1.ToString();
            NewStepManager.Instance.CheckNewStep();
            base.OnStart();
        }

        public override void OnShowAnimationEnd()
        {
            // iTween fades the camera overlay to 0.8 over 0.1 s once the window is shown; OnClose
            // resets it to 0.
            iTween.CameraFadeTo(0.8f,0.1f);
            base.OnShowAnimationEnd();
        }

        /// <summary>
        /// Sets up the bet panel for the pressed box. A name that matches no case leaves betType
        /// and the icons as they were, and the rest of the setup still runs with the old kind.
        /// </summary>
        public void OnSelBetType(GameObject button)
        {
            gunInfo.gameObject.SetActive(false);
            BralaVio.FightCorpse.VO.BetGoodsConfigVo config = null;
            curButton = button;
            switch (button.name)
            {
                case "btnGold":
                    typeIcon.spriteName = "labbox01";
                    costIcon1.spriteName = "gold";
                    costIcon2.spriteName = "gold";
					// Each currency icon has its own pixel size, set on both cost icons.
					costIcon1.width = 50;
					costIcon1.height = 50;
					costIcon2.width = 50;
					costIcon2.height = 50;
                    betType = BetType.GOLD;
                    break;
                case "btnCash":
                    typeIcon.spriteName = "labbox02";
                    costIcon1.spriteName = "cash";
                    costIcon2.spriteName = "cash";
					costIcon1.width = 57;
					costIcon1.height = 44;
					costIcon2.width = 57;
					costIcon2.height = 44;
                    betType = BetType.CASH;
                    break;
                case "btnLove":
                    typeIcon.spriteName = "labbox03";
                    costIcon1.spriteName = "love";
                    costIcon2.spriteName = "love";
					costIcon1.width = 45;
					costIcon1.height = 45;
					costIcon2.width = 45;
					costIcon2.height = 45;
                    betType = BetType.LOVE;
                    break;
            }

            // CASH boxes use ticket 10007; GOLD and LOVE use 10006.
            if (betType == BetType.CASH)
            {
                material_id = 10007;
            }
            else
            {
                material_id = 10006;
            }

            // No stack of the ticket counts as 0. For example, 3 owned gives "3/1" in white, and 0
            // owned gives "0/1" in red.
            GoodsInfo goodsInfo = GoodsListManage.Instance.getOneTypeGoods(material_id);
            int materialCount = 0;
            if (goodsInfo != null)
            {
                materialCount = goodsInfo.num;
            }

            if (materialCount < 1)
            {
                labGold3.color = Color.red;
            }
            else
            {
                labGold3.color = Color.white;
            }

            labGold3.text = materialCount + "/" + 1;

            GoodsBasic basic = GoodsListManage.Instance.getBasicGood(material_id);
            // Assumes the ticket id has a basic goods entry.
            materailIcon.mainTexture = basic.goodsIcon();

            // GetComponent finds an existing listener on the icon's parent; the handler is set
            // there without adding one.
            materailIcon.transform.parent.GetComponent<UIEventListener>().onClick = OnShowMaterailInfo;


            // If no config is found, the cost labels keep their previous text.
            config = BralaVio.FightCorpse.Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(betType);

            if (config != null)
            {
                labGold1.text = config.cost1.ToString();
                labGold2.text = config.cost2.ToString();
            }
            selContent.SetActive(false);
            betContent.SetActive(true);
        }


        public void OnShowMaterailInfo(GameObject button)
        {
            EquipUtils.ShowGoodsTipsByGoodsId(material_id);
        }

        //执行赌场操作
        public void OnDoBet(GameObject button)
        { 
            // costtype 0 is used for the two currency buttons. The material button sets costtype
            // 1.
            CCMD15300 cmd = new CCMD15300();
            cmd.type = betType;
            cmd.costtype = 0;
            switch (button.name)
            {
                case "betOneBtn":
                    cmd.num = 1;
                    break;
                case "betTenBtn":
                    // The ten-draw button sends num 2; any num other than 1 later sends the result
                    // to the grid reveal.
                    cmd.num = 2;

                    break;
                case "betMaterialBtn":
                    cmd.costtype = 1;
                    cmd.num = 1;
                    break;
            }
            // Stored so that OnBetResult, OnShowNextGoods and OnSkip can choose single or grid
            // mode when the reply comes.
            betNum = cmd.num;
            SendDataToServer((ushort)15300, cmd);
        }


        /// <summary>
        /// Every server message passes through here; only 15300 and 30007 are handled, and the rest
        /// are ignored.
        /// </summary>
        void OnReceiveServerData(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            switch (cmd)
            {
                case 15300:
                    // The 15300 reply is cast to SCMD15010; a different payload type throws
                    // InvalidCastException.
                    OnBetResult((SCMD15010)data);
                    break;
                case 30007:
                    {
                        // A 30007 message reruns the box setup for the last box chosen, so costs
                        // and ticket counts update; before any box was chosen there is none to rerun.
                        if (curButton != null)
                        {
                            OnSelBetType(curButton);
                        }
                    }
                    break;
            }
        }

        public void OnBetResult(SCMD15010 data)
        {
            // Hides the main info window for the reveal; ShowBet shows it again.
            homeScene.ShowMainInfoWindow(false);
            switch (betType)
            {
                case BetType.GOLD:
                    typeIcon.spriteName = "labbox01";
                    break;
                case BetType.CASH:
                    typeIcon.spriteName = "labbox02";
                    break;
                case BetType.LOVE:
                    typeIcon.spriteName = "labbox03";
                    break;
            }

            // The ticket count is read again here, so the label reflects the draw that was just
            // paid for.
            GoodsInfo goodsInfo = GoodsListManage.Instance.getOneTypeGoods(material_id);
            int materialCount = 0;
            if (goodsInfo != null)
            {
                materialCount = goodsInfo.num;
            }

            if (materialCount < 1)
            {
                labGold3.color = Color.red;
            }
            else
            {
                labGold3.color = Color.white;
            }

            labGold3.text = materialCount + "/" + 1;

            // Only the skip button stays usable; all bet controls are hidden until ShowBet.
            btnSkip.SetActive(true);
            
            betMaterailBtn.gameObject.SetActive(false);
            betOneBtn.gameObject.SetActive(false);
            betTenBtn.gameObject.SetActive(false);
            costIcon1.gameObject.SetActive(false);
            costIcon2.gameObject.SetActive(false);
            materailIcon.transform.parent.gameObject.SetActive(false);
            labGold1.gameObject.SetActive(false);
            labGold2.gameObject.SetActive(false);

            typeIcon.gameObject.SetActive(false);

            labGold3.gameObject.SetActive(false);

            // Builds a fresh reveal queue. For example, a result whose items have types 1, 2 and 3
            // queues two items.
            goodsList = new List<GoodsInfo>();
            foreach (GoodsInfo item in data.goodsList)          
            {
                if (item.type == 1 || item.type == 3)
                {
                    goodsList.Add(item);
                }
            }

         	// The opening sound is played on the effect object.
         	jinxiangzi = AddUIEffect("jinxiangzi");
			AudioVO vo = SoundsManager.Instance.GetAudioVoById(1174);
			AudioManager.Instance.PlaySound(vo, jinxiangzi);
			// Resets the reveal state for this result.
			curGoodsIndex = 0;
            isSkip = false;

            // Removes stars left over from a previous result.
            if (newStarCotent != null)
            {
                Destroy(newStarCotent);
                newStarCotent = null;
            }

            // The reveal starts after the opening effect: 6.5 s for a single draw, 7.5 s
            // otherwise. OnSkip cancels these calls by name, so the strings must match the method
            // names.
            if(betNum == 1){
                Invoke("ShowGoodsInfo", 6.5f);
			}else{
				Invoke("ShowGoodsList",7.5f);
			}
        }

        /// <summary>
        /// Shows the next queued item, or ends the reveal when the queue is empty. It is called by
        /// the delayed start, by OnSkip and by clicks through OnShowNextGoods.
        /// </summary>
        private void ShowGoodsInfo()
        {


            btnSkip.SetActive(false);

            curStarIndex = 0;

            // Clicks are ignored while the item animates; ShowPropeties restores the handler.
            gunInfo.gameObject.GetComponent<UIEventListener>().onClick = null;

            // An empty queue returns to the bet panel. For CASH during a NewStep step, it goes
            // back to box selection instead.
            if (goodsList.Count < 1)
            {
				
                //正常押注
                ShowBet();
                switch (betType)
                {
                    case BetType.GOLD:
                        typeIcon.spriteName = "labbox01";
                        break;
                    case BetType.CASH:
                        typeIcon.spriteName = "labbox02";
                        if (NewStepManager.Instance.IsNewStep())
                        {
                            selContent.SetActive(true);
                            betContent.SetActive(false);
                            gunInfo.gameObject.SetActive(false);                          
                        }
                        break;
                    case BetType.LOVE:
                        typeIcon.spriteName = "labbox03";
                        break;
                }


                NewStepManager.Instance.CheckNewStep();

                return;
            }
            if (equipObject != null)
            {
                Destroy(equipObject);
            }

            // Takes the first item and removes it, so each call moves one item forward.
            goodsInfo = goodsList[0];
            EquipVO vo = EquipManager.Instance.GetEquipById(goodsInfo.id);

            // Empty holder for the model, on the UI effect layer so the effect camera renders it.
            equipObject = new GameObject();
            Transform weaponTransform = equipObject.transform;

            NGUITools.SetLayer(equipObject, LayerType.LayerUIEffect);
            goodsList.RemoveAt(0);

            BrateLix.Scene.VO.BackPack.GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goodsInfo.goods_id);

            labTitle.text = basic.goods_name;

            // The skill panel, star sprites and stat rows start hidden; ShowPropeties reveals
            // them.
            skillInfo.SetActive(false);

            foreach (UISprite item in starArr)
            {
                item.gameObject.SetActive(false);
            }

            foreach (UISprite item in gunProArr)
            {
                item.gameObject.SetActive(false);
            }

            //武器星星设置
            starContent.transform.localPosition = new Vector3(-85f, 165f, 0f);

            // The title stays hidden until ShowPropeties slides it in.
            labTitle.gameObject.SetActive(false);
            // Type 1 fills rows 0 to 4 in a fixed order (attack, hit, weapon_speed, bullet_num,
            // crit) as plain numbers, even when a value is 0.
            if (goodsInfo.type == 1)
            {
                for (int i = 0; i < 5; i++)
                {
                    UISprite tempSp = gunProArr[i];
                   
                    UILabel tempProName = tempSp.transform.FindChild("Label").GetComponent<UILabel>();
                    UILabel tempProVal = tempSp.transform.FindChild("LabValue").GetComponent<UILabel>();
                    switch (i)
                    {
                        case 0:
                            tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES1");
                            tempProVal.text = goodsInfo.attack.ToString();
                            break;
                        case 1:
                            tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES2");
                            tempProVal.text = goodsInfo.hit.ToString();
                            break;
                        case 2:
                            tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES3");
                            tempProVal.text = goodsInfo.weapon_speed.ToString();
                            break;
                        case 3:
                            tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES4");
                            tempProVal.text = goodsInfo.bullet_num.ToString();
                            break;
                        case 4:
                            tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES5");
                            tempProVal.text = goodsInfo.crit.ToString();
                            break;
                        case 5:
                            tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES6");
                            tempProVal.text = goodsInfo.speed.ToString();
                            break;
                    }

                    //设置坐标
                    tempSp.transform.localPosition = new Vector3(304f,  87f, 0f);
                }


                WeaponUtils.GetWeaponByVO(vo, weaponTransform);
            }
            else
            {
                
                // index moves only when a stat is above 0, so nonzero stats fill consecutive rows.
                // For example, attack 0, hit 5 and penetration 3 put hit in row 0 and penetration
                // in row 1. Penetration is formatted with the true flag.
                int index = 0;
                for (int i = 0; i < 6; i++)
                {                   
                    UISprite tempSp = gunProArr[index];
                    UILabel tempProName = tempSp.transform.FindChild("Label").GetComponent<UILabel>();
                    UILabel tempProVal = tempSp.transform.FindChild("LabValue").GetComponent<UILabel>();

                    // Each row touched stays hidden here; for these items, ShowPropeties shows
                    // only rows 0 and 1.
                    tempSp.gameObject.SetActive(false);
                    switch (i)
                    {
                        case 0:
                            if (goodsInfo.attack > 0)
                            {
                                tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES1");

                                tempProVal.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.attack, false);
                                index++;
                            }
                            break;
                        case 1:
                            if (goodsInfo.hit > 0)
                            {
                                tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES2");
                                tempProVal.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.hit, false);
                                index++;
                            }
                            break;
                        case 2:
                            if (goodsInfo.penetration > 0)
                            {
                                tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES7");
                                tempProVal.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.penetration, true);
                                index++;
                            }
                            break;
                        case 3:
                            if (goodsInfo.bullet_num > 0)
                            {
                                tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES4");
                                tempProVal.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.bullet_num, false);
                                index++;
                            }
                            break;
                        case 4:
                            if (goodsInfo.crit > 0)
                            {
                                tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES5");
                                tempProVal.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.crit, false);
                                index++;
                            }
                            break;
                        case 5:
                            if (goodsInfo.speed > 0)
                            {
                                tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES6");
                                tempProVal.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.speed, false);
                                index++;
                            }
                            break;
                        case 6:
                            if (goodsInfo.crit_hurt > 0)
                            {
                                tempProName.text = LanguageManager.Instance.GetValueByKey("EQUIP_PROPETIES8");
                                tempProVal.text = EquipUtils.MakeEquipPropertyValue(goodsInfo.crit_hurt, true);
                                index++;
                            }
                            break;
                    }

                    //设置坐标
                    tempSp.transform.localPosition = new Vector3(304f, 87f, 0f);
                }

                // Non-type-1 items build their model with MakePart from the basic goods id, not
                // with GetWeaponByVO.
                WeaponUtils.MakePart(vo.basic.goods_id, weaponTransform);

                // When the player has no skill with this id, the skill panel stays hidden.
                SkillVo skillVo = SkillManager.Instance.GetPlayerSkillById(goodsInfo.skillId);
                if (skillVo != null)
                {
                    skillInfo.transform.FindChild("labName").GetComponent<UILabel>().text = skillVo.name;
                    UITexture icon = skillInfo.transform.FindChild( "Icon/Icon").GetComponent<UITexture>();
                    icon.mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
                }
                else
                {
                    skillInfo.SetActive(false);
                }
            }

            // Parents the model under the reveal panel and moves all its children to the UI effect
            // layer, so they render with it.
            weaponTransform.parent = gunInfo.transform;

            //改变所有子节点组件的layer
            NGUITools.SetChildLayer(weaponTransform.transform, LayerType.LayerUIEffect);

            // Turns the model 180° on Y, places it at z = -320 and scales it by 500 to match UI
            // units.
            weaponTransform.Rotate(0f, 180f, 0f);
            weaponTransform.localPosition = new Vector3(0f, 0f, -320f);
            weaponTransform.localScale = new Vector3(500f, 500f, 500f);

            float width = Screen.currentResolution.width;
            float height = Screen.currentResolution.height;
            // The collider is sized to the screen resolution, so a click anywhere advances the
            // reveal.
            gunInfo.GetComponent<BoxCollider>().size = new Vector3(width, height, 0);
            gunInfo.gameObject.SetActive(true);
            // The panel grows from zero to full size over 0.35 s.
            gunInfo.transform.localScale = Vector3.zero;
            TweenScale.Begin(gunInfo.gameObject, 0.35f, Vector3.one);

			// The first item of a non-skipped reveal waits 1.8 s before its stars; later items,
			// and any item after a skip, wait 0.5 s.
			if(curGoodsIndex == 0 && !isSkip){
				Invoke("ShowStart", 1.8f);
			}else{
				Invoke("ShowStart", 0.5f);
			}

			curGoodsIndex++;
        }

        /// <summary>
        /// Runs after the last star: the model slides to (-110, -25, -320), and the stars shrink to
        /// 0.8 and move aside.
        /// </summary>
        private void MoveGun()
        {
            TweenPosition.Begin(equipObject, 0.3f, new Vector3(-110f, -25f, -320f));
            TweenScale.Begin(newStarCotent, 0.3f, Vector3.one * 0.8f);
            // Target x = -0.8 + 0.125*(5 - star). For example, 3 stars give -0.55, and 5 stars
            // give -0.8.
            TweenPosition.Begin(newStarCotent, 0.3f, new Vector3(-0.8f + 0.125f * (5 - goodsInfo.star), 0.1f, 0f));

            // The stat rows and the title follow 0.1 s later.
            Invoke("ShowPropeties", 0.1f);
        }

        /// <summary>
        /// Adds one star per call and reschedules itself every 0.3 s until curStarIndex reaches
        /// goodsInfo.star, then calls MoveGun. With 0 stars it goes straight to MoveGun.
        /// </summary>
        private void ShowStart()
        {
            if (newStarCotent == null)
            {
                newStarCotent = new GameObject();
                NGUITools.SetLayer(newStarCotent, LayerType.LayerUIEffect);
            }
            // Offset x = -0.125*(star - 1). For example, 5 stars give -0.5, with the stars placed
            // at x = 0, 0.27, …, 1.08 inside the container.
            newStarCotent.transform.localPosition = new Vector3(-0.125f * (goodsInfo.star - 1), 0f, 0f);

            
            if (curStarIndex < goodsInfo.star)
            {
                curStarIndex++;                 
                GameObject star = ResourcesManager.Instance.InstantiateEffect("QHxingxing", Vector3.zero);
                NGUITools.SetLayer(star, LayerType.LayerUIEffect);
                NGUITools.SetChildLayer(star.transform, LayerType.LayerUIEffect);
                
                star.transform.parent = newStarCotent.transform;
                star.transform.localScale = Vector3.one;
                star.transform.localPosition = new Vector3(0.27f * (curStarIndex - 1), 0.5f, 0f);
                
                // Each star shakes both the HUD camera and the effect camera by 0.04 for 0.2 s.
                iTween.ShakePosition(HUDManager.mHUDCamera.gameObject, new Vector3(0.04f,0.04f,0f), 0.2f);
                iTween.ShakePosition(uIEffectCamera, new Vector3(0.04f,0.04f,0f), 0.2f);
                
                Invoke("ShowStart", 0.3f);
                AudioVO vo = SoundsManager.Instance.GetAudioVoById(1138);
                AudioManager.Instance.PlaySound(vo, star);
            }
            else
            {
                Invoke("MoveGun", 0.3f);
            }
        }


        /// <summary>
        /// 显示武器属性结束，显示名字
        /// </summary>
        void ShowPropeties()
        {
            // Type 1 shows five stat rows. Other items show two stat rows, plus the skill panel when
            // they carry a skill of the player's.
            int arrCount = 2;
            if (goodsInfo.type == 1)
            {
                arrCount = 5;
            }
            else if (SkillManager.Instance.GetPlayerSkillById(goodsInfo.skillId) != null)
            {
                skillInfo.SetActive(true);
            }
            // Rows slide from their shared start point to y = 87 - i*47 over 0.3 s.
            for (int i = 0; i < arrCount; i++)
            {
                UISprite proSp = gunProArr[i];
                proSp.gameObject.SetActive(true);
                TweenPosition.Begin(proSp.gameObject, 0.3f, new Vector3(304f, 87f - i * 47, 0f));
            }


            labTitle.gameObject.SetActive(true);
            TweenPosition.Begin(labTitle.gameObject, 0.3f, new Vector3(166f, 154f, 0f));

            // The next click on the panel calls OnShowNextGoods.
            gunInfo.gameObject.GetComponent<UIEventListener>().onClick = OnShowNextGoods;
        }

        /// <summary>
        /// Handles a click on the reveal panel or on the full grid. It clears the stars and the
        /// opening effect, then shows the next single item (which returns to the bet panel once the
        /// queue is empty) or, in grid mode, returns to the bet panel.
        /// </summary>
        public void OnShowNextGoods(GameObject button)
        {
            if (newStarCotent != null)
            {
                Destroy(newStarCotent);
                newStarCotent = null;
            }
            if (jinxiangzi != null)
            {
                Destroy(jinxiangzi);
                jinxiangzi = null;
            }

            if(betNum == 1){
                ShowGoodsInfo();
			}else{
				ShowBet();
			}
        }

        /// <summary>
        /// Ends a reveal. It destroys the grid items, hides the grid and the reveal panel, shows
        /// every bet control again and brings back the main info window.
        /// </summary>
        private void ShowBet()
        {
            foreach (GameObject item in goList)
            {
                Destroy(item);
            }
            goList.Clear();

            goodsContentbg.SetActive(false);
            goodsContent.SetActive(false);


            gunInfo.gameObject.SetActive(false);
            betMaterailBtn.gameObject.SetActive(true);
            typeIcon.gameObject.SetActive(true);
            betOneBtn.gameObject.SetActive(true);
            betTenBtn.gameObject.SetActive(true);
            costIcon1.gameObject.SetActive(true);
            costIcon2.gameObject.SetActive(true);
            materailIcon.transform.parent.gameObject.SetActive(true);
            labGold1.gameObject.SetActive(true);
            labGold2.gameObject.SetActive(true);
            labGold3.gameObject.SetActive(true);

            // Reset so the next single reveal gets the longer first delay.
            curGoodsIndex = 0;
            homeScene.ShowMainInfoWindow(true);
        }

        public override void OnClose(GameObject button)
        {

            // The stars and the opening effect are removed on both close paths.
            if (newStarCotent != null)
            {
                Destroy(newStarCotent);
                newStarCotent = null;
            }
            if (jinxiangzi != null)
            {
                Destroy(jinxiangzi);
                jinxiangzi = null;
            }

            // The close button in the bet screen first goes back to box selection; a close by
            // code (Back, the scene's end) closes the window.
            if (selContent.activeInHierarchy || button == null)
            {
                // The handler is removed only on a real close; going back to selection keeps the
                // window listening, including for 30007 refreshes.
                NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
                // Undoes the camera fade set in OnShowAnimationEnd.
                iTween.CameraFadeTo(0f, 0f);
                base.OnClose(button);
            }
            else
            {
                selContent.SetActive(true);
                betContent.SetActive(false);
            }
        }

        //跳过全部
        private void OnSkip(GameObject button)
        {
            if (newStarCotent != null)
            {
                Destroy(newStarCotent);
                newStarCotent = null;
            }
            if (jinxiangzi != null)
            {
                Destroy(jinxiangzi);
                jinxiangzi = null;
            }

            // Cancels the delayed reveal start by name and begins it at once. In grid mode,
            // ShowGoodsList still adds items 0.3 s apart.
            CancelInvoke("ShowGoodsInfo");
            CancelInvoke("ShowGoodsList");
            isSkip = true;
            if(betNum == 1){
               ShowGoodsInfo();
			}else{
				ShowGoodsList();
			}
        }

        /// <summary>
        /// Adds one queued item to the grid per call and calls itself again after 0.3 s. When the
        /// queue is empty, a click on the background goes to OnShowNextGoods, which returns to the
        /// bet panel.
        /// </summary>
        private void ShowGoodsList(){
            if (goodsList.Count < 1)
            {
				goodsContentbg.GetComponent<UIEventListener>().onClick = OnShowNextGoods;
                return;
            }
			// The background's collider is sized to the screen, and its click is disabled while
			// items are still being added.
			goodsContentbg.SetActive(true);
			goodsContent.SetActive(true);
			
			float width = Screen.currentResolution.width;
			float height = Screen.currentResolution.height;
			goodsContentbg.GetComponent<BoxCollider>().size = new Vector3(width, height, 0);
			
			goodsContentbg.GetComponent<UIEventListener>().onClick = null;
			



             btnSkip.SetActive(false);

			// Takes the first queued item and removes it.
			goodsInfo = goodsList[0];
            goodsList.RemoveAt(0);

			// Counted before positioning, so grid positions start at 1.
			curGoodsIndex++;

			WeaponItem item = null;

			// The item starts at the grid origin at 5× scale, then tweens to its slot and to
			// normal size over 0.2 s.
			item = InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
			item.transform.parent = goodsContent.transform;
			NGUITools.SetLayer(item.gameObject, goodsContent.layer);			
			
			NGUITools.SetChildLayer(item.transform, goodsContent.layer);
			
			item.transform.localScale = Vector3.one * 5f;
            
            EquipVO vo = EquipManager.Instance.GetEquipById(goodsInfo.id);

			item.SetData(vo);
			item.ClickItemDelegateEvent = OnItemClick;


			Vector3 tempPos = Vector3.zero;
           	item.transform.localPosition =  new Vector3(0f, 0f, 0f);  
                 // Items 1 to 5 go to x = 100 to 500 on the first row; from item 6 on they go to x
                 // = (index - 5)*100 at y = -100. For example, item 7 goes to (200, -100).
                 if(curGoodsIndex < 6)
                 {
                     tempPos = new Vector3(curGoodsIndex * 100f, 0f, 0f);
                 }
                 else
                 {
                     tempPos = new Vector3((curGoodsIndex - 5) * 100f, -100f, 0f);
                 }


			AudioVO vo2 = SoundsManager.Instance.GetAudioVoById(1138);
			AudioManager.Instance.PlaySound(vo2, item.gameObject);
			// Tracked so that ShowBet can destroy it.
			goList.Add(item.gameObject);
			TweenPosition.Begin(item.gameObject, 0.2f, tempPos);
			TweenScale.Begin(item.gameObject,0.2f,Vector3.one);

			Invoke("ShowGoodsList", 0.3f);
        }

		private void OnItemClick(EquipVO item){
			// A grid item click shows that item's tips.
			EquipUtils.ShowGoodsTips(item);
		}
    }
}
