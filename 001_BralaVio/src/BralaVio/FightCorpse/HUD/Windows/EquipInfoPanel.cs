/*
 * Fills a reusable item tooltip panel and wires its three buttons to actions that depend on the
 * item's category and the caller's mode. ShowTipMsg stores the EquipVO and resets the panel. It
 * then fills name, icon, quality, price, count and up to four skill slots, and unless viewOnly is
 * set it picks button labels and click handlers. Those handlers read the stored item to equip,
 * unequip, strengthen or open parts, or pass choices to the two public delegate fields. OnAwake
 * must run before ShowTipMsg, since it creates the button listeners and the text builder. Holding
 * a skill slot shows a SkillInfoTip until release.
 */
using UnityEngine;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.Equip;
using System;
using BrateLix.Scene.BackPack;
using BrateLix.HUD;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;
using BrateLix.Resources;
using System.Text;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class EquipInfoPanel : MonoBehaviour
    {
        /// <summary>
        /// Mode codes 0 to 5; ShowTipMsg itself compares its type argument against WeaponTip's
        /// constants.
        /// </summary>
        public static int TYPE_ONBODY = 0;

        public static int TYPE_INBAG = 1;

        public static int TYPE_FOR_SALE = 2;

        public static int TYPE_FOR_DEC = 3;

        public static int TYPE_FOR_COMP = 4;

        public static int TYPE_IN_SHOP = 5;

        public Transform ui;
        public UILabel txtName;
        public UILabel txtLimit;
        public UILabel txtQuality;
        public UITexture icon;
        public GameObject iconBg;

        public GameObject btn1;
        public GameObject btn3;
        public GameObject btn2;

        public UILabel txtMgs;

        public UILabel txtPrice;
        public UILabel txtNum;

        public UISprite spQuality;

        /// <summary>
        /// 强化阶数
        /// </summary>
        public UILabel labQiangHuaLevel;

        /// <summary>
        /// 已佩戴
        /// </summary>
        public UILabel labEquip;

        /// <summary>
        /// Created in OnAwake and used only by append.
        /// </summary>
        private StringBuilder builder;

        private GoodsBasic goodsBasic;

        /// <summary>
        /// Item currently shown; every button handler reads it, so it is always the last item
        /// passed to ShowTipMsg.
        /// </summary>
        private EquipVO weaponVO;

        /// <summary>
        /// Skill slots; each slot needs children named icon (UITexture) and labID (UILabel), which
        /// ShowTipMsg and OnSkillPress look up by name.
        /// </summary>
        public UIButton[] skillArr;

        public GameObject skillBox;

        /// <summary>
        /// 技能面板
        /// </summary>
        private SkillInfoTip skillInfoTip;

        /// <summary>
        /// 选择物品委托事件
        /// </summary>
        public MaterialComposeDelegateEvent OnSelectItemDelegateEvent;

        /// <summary>
        /// 选择物品数量
        /// </summary>
        public SelNumDelegateEvent OnSelGoodsDelegateEvent;

        /// <summary>
        /// 只是显示
        /// </summary>
        public bool viewOnly = false;

        /// <summary>
        /// Adds a UIEventListener to each button so ShowTipMsg can reach it with GetComponent; if
        /// this has not run, those lookups find nothing and setting onClick fails.
        /// </summary>
        public void OnAwake()
        {
            btn1.AddComponent<UIEventListener>();
            btn2.AddComponent<UIEventListener>();
            btn3.AddComponent<UIEventListener>();

            builder = new StringBuilder();
        }

        private void OnEquipGoods(GameObject go)
        {
            BagPackManager.Instance.EquipGoods(weaponVO.id);
        }

        private void OnUnEquipGoods(GameObject go)
        {
            GoodsInfo info = GoodsListManage.Instance.getGoodsInfo(weaponVO.id);
            // Only items whose subtype EquipManager.isweapon rejects are unequipped; for a weapon
            // the click does nothing.
            if (EquipManager.Instance.isweapon(info.subtype) == false)
            {
                BagPackManager.Instance.UnEquipGoods(weaponVO.id);
            }
        }

        private void OnStrengthenGoods(GameObject go)
        {
            //  判断等级是不是满了
            if (weaponVO.level < EquipManager.MAX_STRAN_LEVEL)
            {
                // Below MAX_STRAN_LEVEL the strengthen window opens for this item; at or above it
                // only an alert is shown.
                GameObject Win = HUDManager.Instance.ShowModelWindow("StrengthenWindow");
                StrengthenWindow window = Win.GetComponent<StrengthenWindow>();
                window.ShowEquipInfo(weaponVO);
            }
            else
            {
                SceneManager.Instance.CurrentSence.AlertMessageTip(LanguageManager.Instance.GetValueByKey("REACH_MAX_STRAN_LEVEL"));
            }
        }

        private void OnPartsGoods(GameObject go)
        {
            GameObject Win = HUDManager.Instance.ShowModelWindow("WeaponWindow");
            WeaponWindow window = Win.GetComponent<WeaponWindow>();
            window.ShowWeapon(weaponVO);
        }

        private void OnUseGoods(GameObject go)
        {

        }

        

        /// <summary>
        /// 出售物品
        /// </summary>
        /// <param name="go"></param>
        private void OnSaleOrDecom(GameObject go)
        {
            // A stack of more than one opens InPutNumWin, whose OK callback passes the chosen
            // count to OnSelNum; a single item passes 1 directly.
            if (weaponVO.num > 1)
            {
                GameObject window = HUDManager.Instance.ShowModelWindow("InPutNumWin");
                InPutNumWin ipWindow = window.GetComponent<InPutNumWin>();

                ipWindow.ShowData(weaponVO);

                ipWindow.OnOKEvent = OnSelNum;

            }
            else
            {
                OnSelNum(1);
            }
        }

        private void OnSelectItem(GameObject go)
        {
            // Both forwarding handlers do nothing when their delegate field is unset.
            if (OnSelectItemDelegateEvent != null)
            {
                OnSelectItemDelegateEvent();
            }
        }

        private void OnSelNum(int num)
        {
            if (OnSelGoodsDelegateEvent != null)
            {
                OnSelGoodsDelegateEvent(num);
            }
        }

        public void ShowTipMsg(EquipVO item,int type)
        {            
            weaponVO = item;

            // A null item is stored and the method returns before any reset, so the panel keeps
            // its old display while its handlers now see a null item.
            if (weaponVO == null)
            {
                return;
            }

            weaponVO.initProperties();
         
            this.goodsBasic = item.basic;
             txtName.text = weaponVO.NameString;
             icon.mainTexture = goodsBasic.goodsIcon();

             // The E marker appears only for items whose location is Equiping.
             if (weaponVO.location == GoodsLocation.Equiping)
             {
                 labEquip.text = "E";
             }
             else
             {
                 labEquip.text = string.Empty;
             }

             // The panel is reused, so the previous state is reset first: level label hidden,
             // quality shown, price and count hidden, stars cleared, all buttons hidden and text at
             // its default position. The branches below turn back on what applies.
             labQiangHuaLevel.gameObject.SetActive(false);
             spQuality.gameObject.SetActive(true);
             txtQuality.gameObject.SetActive(true);
             txtPrice.gameObject.SetActive(false);
             txtNum.gameObject.SetActive(false);

            // 强化星星显示
            EquipUtils.ShowStar(iconBg.transform, null);

             btn1.SetActive(false);
             btn2.SetActive(false);
             btn3.SetActive(false);

             txtMgs.transform.localPosition = new Vector3(-148f, 70, 0);
             // Used when the skill box is shown: the text moves from y 70 to y 20, 50 units lower.
             Vector3 skillWeaponPos = new Vector3(-148f, 20, 0);

             Transform skillTrans = null;

            // The skill box follows isEquip here; the button section below may turn it on again.
            if (weaponVO.isEquip())
            {
                skillBox.SetActive(true);
            }
            else
            {
                skillBox.SetActive(false);
            }

            int skillSize = 0;

            // 武器的话，有4个技能格子，其他的东西就1个格子
            if (weaponVO.isWeapon())
            {
                // Slots whose index is above skillSize are hidden: 3 keeps slots 0 to 3 for a
                // weapon, while 0 keeps only slot 0 for anything else.
                skillSize = 3;
            }

            for (int i = 0; i < skillArr.Length; i++)
            {
                if (i > skillSize)
                {
                    skillArr[i].gameObject.SetActive(false);
                }
                else
                {
                    skillArr[i].gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < skillArr.Length; i++)
            {
                skillTrans = skillArr[i].transform;
                // Slots are filled from skillList by index, hidden ones included; a slot beyond
                // the list is cleared and loses its press handler.
                if (i < weaponVO.skillList.Count)
                {
                    SkillVo skillVo = weaponVO.skillList[i];
                    skillTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
                    // The skill id is stored as label text so OnSkillPress can read it back from
                    // the pressed slot.
                    skillTrans.FindChild("labID").GetComponent<UILabel>().text = "" + skillVo.id;
                    // An existing listener is reused, so repeated calls don't stack components on
                    // the slot.
                    UIEventListener listener = skillTrans.gameObject.GetComponent<UIEventListener>();
                    if (listener == null)
                    {
                        listener = skillTrans.gameObject.AddComponent<UIEventListener>();
                    }
                    listener.onPress = OnSkillPress;
                }
                else
                {
                    skillTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
                    skillTrans.FindChild("labID").GetComponent<UILabel>().text = string.Empty;
                    UIEventListener listener = skillTrans.gameObject.GetComponent<UIEventListener>();
                    if (listener == null)
                    {
                        listener = skillTrans.gameObject.AddComponent<UIEventListener>();
                    }
                    listener.onPress = null;
                }

            }
            string endStr = string.Empty;
            // Equipment and fashion both show LABEL2 when type is WeaponTip.TYPE_ONBODY and LABEL3
            // otherwise.
            if (weaponVO.isEquip())
            {
                if (type == WeaponTip.TYPE_ONBODY)
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL2");
                }
                else
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL3");
                }

                // The sprite name is built from quality, e.g. quality 3 gives assembq03.
                spQuality.spriteName = "assembq0" + weaponVO.quality;
                txtQuality.text = weaponVO.QualityString;

                if (weaponVO.isWeapon())
                {
                    endStr = LanguageManager.Instance.GetValueByKey("LABEL4");
                    // The # in the LABEL4 template becomes the strengthen count, e.g. stren_num 4
                    // puts 4 in place of #.
                    endStr = endStr.Replace("#", weaponVO.stren_num.ToString());
                    labQiangHuaLevel.text = endStr;
                    labQiangHuaLevel.gameObject.SetActive(true);
                }

                // 强化星星显示
                EquipUtils.ShowStar(iconBg.transform, weaponVO);
                txtMgs.text = weaponVO.getProperyString();

            }
            else if (weaponVO.isFasion())
            {
                if (type == WeaponTip.TYPE_ONBODY)
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL2");
                }
                else
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL3");
                }
                txtMgs.text = weaponVO.getProperyString();
            }
            else if (weaponVO.isMaterial())
            {
                // Materials show their intro text, hide quality, and show sell price and stack
                // count, each filled into the # of its template.
                txtMgs.text = weaponVO.basic.intro;
                spQuality.gameObject.SetActive(false);
                txtQuality.gameObject.SetActive(false);
                txtPrice.gameObject.SetActive(true);
                endStr = LanguageManager.Instance.GetValueByKey("LABEL5");
                endStr = endStr.Replace("#",goodsBasic.sell_price.ToString());
                txtPrice.text = endStr;
                txtNum.gameObject.SetActive(true);
                endStr = LanguageManager.Instance.GetValueByKey("LABEL6");
                endStr = endStr.Replace("#", weaponVO.num.ToString());
                txtNum.text = endStr;
            }


            // View-only mode stops here, so all three buttons stay hidden from the reset above.
            if (viewOnly)
            {
                return;
            }

            // Only one category branch runs, checked in this order. A weapon on the body gets
            // strengthen and parts; anywhere else it gets equip, strengthen and parts.
            if (weaponVO.isWeapon())
            {
                skillBox.SetActive(true);
                txtMgs.transform.localPosition = skillWeaponPos;
                if (type == WeaponTip.TYPE_ONBODY)
                {
                    btn1.SetActive(true);
                    btn3.SetActive(true);
                    btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                    btn1.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
                    btn3.GetComponent<UIEventListener>().onClick = OnPartsGoods;
                }
                else
                {
                    btn1.SetActive(true);
                    btn2.SetActive(true);
                    btn3.SetActive(true);
                    btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9");
                    btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                    btn1.GetComponent<UIEventListener>().onClick = OnEquipGoods;
                    btn2.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
                    btn3.GetComponent<UIEventListener>().onClick = OnPartsGoods;
                }
            }
            else if (weaponVO.isDefEquip() || weaponVO.isFasion())
            {

                // Only isDefEquip items reopen the skill box and move the text; fashion items keep
                // the earlier state.
                if (weaponVO.isDefEquip())
                {
                    skillBox.SetActive(true);
                    txtMgs.transform.localPosition = skillWeaponPos;
                }
                btn1.SetActive(true);
                btn3.SetActive(true);

                btn3.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                btn3.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;

                // On the body the first button unequips (LABEL8); elsewhere it equips (LABEL9).
                if (type == WeaponTip.TYPE_ONBODY)
                {
                    btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL8");
                    btn1.GetComponent<UIEventListener>().onClick = OnUnEquipGoods;
                }
               else
                {
                    btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9");
                    btn1.GetComponent<UIEventListener>().onClick = OnEquipGoods;
                }

            }
            else if (weaponVO.isPart())
            {
                txtMgs.transform.localPosition = skillWeaponPos;
                btn2.SetActive(true);

                btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                btn2.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
            }
            else if (weaponVO.isMaterial())
            {

                // For a material, the first button fires OnSelectItemDelegateEvent and the third
                // starts the count selection through OnSaleOrDecom.
                btn2.SetActive(false);
                btn1.SetActive(true);
                btn3.SetActive(true);
                btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL10");
                btn1.GetComponent<UIEventListener>().onClick = OnSelectItem;

                btn3.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL11");
                btn3.GetComponent<UIEventListener>().onClick = OnSaleOrDecom;
            }

            // Runs after the category branch and overrides it for these three modes: only the
            // middle button stays, labelled per mode, and it fires OnSelectItemDelegateEvent.
            if (type == WeaponTip.TYPE_IN_PATR || type == WeaponTip.TYPE_FOR_POLISH || type == WeaponTip.TYPE_FOR_STREN)
            {
                btn1.SetActive(false);
                btn3.SetActive(false);
                btn2.SetActive(true);
                if (type == WeaponTip.TYPE_IN_PATR)
                {
                    btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL12");
                }
                else if (type == WeaponTip.TYPE_FOR_POLISH)
                {
                    btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL13");
                }
                else if (type == WeaponTip.TYPE_FOR_STREN)
                {
                    btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                }
                btn2.GetComponent<UIEventListener>().onClick = OnSelectItem;
            }
        }

        public void OnSkillPress(GameObject go, bool isPressed)
        {
            // A press replaces any open tip with one for this slot's skill; the release closes it,
            // so the tip is visible only while the slot is held.
            if (isPressed)
            {
                if (skillInfoTip != null)
                {
                    skillInfoTip.OnClose(null);
                    skillInfoTip = null;
                }

                string idStr = go.transform.FindChild("labID").GetComponent<UILabel>().text;
                // int.Parse would throw on an empty labID, which only slots without a skill have,
                // and those slots have no press handler.
                int id = int.Parse(idStr);
                SkillVo skillVo = SkillManager.Instance.GetPlayerSkillById(id);
                GameObject skillTipGo = BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("SkillInfoTip");
                skillInfoTip = skillTipGo.GetComponent<SkillInfoTip>();
                skillInfoTip.SetData(skillVo);
                NGUITools.BringForward(skillTipGo);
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

        public void Destory()
        {
            // The panel is pushed back in draw order before ResourcesManager destroys it.
            NGUITools.PushBack(this.gameObject);
            ResourcesManager.Instance.DestoryGameObject(this.gameObject);
        }

        private string jobLimit
        {
            get
            {
                if (goodsBasic != null)
                {
                    switch (goodsBasic.career)
                    {
                        case 1:
                            return "";
                        case 2:
                            return "";
                        case 3:
                            return "";
                        case 4:
                            return "";
                        case 5:
                            return "";
                        case 6:
                            return "";
                    }
                }
                return "";
            }
        }

        private void append(string name, int num)
        {
            // Adds a line of the form name : num only for positive values, so zero or negative
            // counts add nothing; e.g. a name with 12 appends name : 12 and a newline.
            if (num > 0)
            {
                builder.Append(name);
                builder.Append(" : ");
                builder.Append(num);
                builder.Append("\n");
            }
        }
    }
}
