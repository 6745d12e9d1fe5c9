/*
 * Shows one equipment item's stats before and after its next strengthening level, plus the
 * materials and money that level needs, and sends the strengthen request. Initialize localizes
 * labels, hides the star and property rows, caches widgets, wires the buttons and subscribes to
 * server data. The caller then passes the item to ShowEquipInfo, which keeps it in _vo for every
 * later redraw. A click sends CMD_15062, and the reply locks both buttons and shows a success or
 * failure effect. About 1.5 seconds later ShowTipInfo redraws, plays a sound, shows a tip and
 * unlocks the buttons, while CloseHandler brings the bag window back when this one closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class StrengthenWindow : BaseWindow
    {

        private UILabel txtTitle;
        private UILabel labUGold1;
        public UILabel labCash;//补充材料的钱
        public GameObject btnStreng1;//强化
        public GameObject btnStreng2;
        private UITexture icon;
        private UITexture materials1;
        private UITexture materials2;
        private UITexture materials3;
        private UILabel txtmaterialsNum1;
        private UILabel txtmaterialsNum2;
        private UILabel txtmaterialsNum3;
        private BrateLix.Scene.VO.BackPack.GoodsBasic basic;
        /// <summary>
        /// Item last passed to ShowEquipInfo; ShowTipInfo and OnFront redraw from it, so
        /// ShowEquipInfo must run before the window comes to the front or the redraw dereferences
        /// null.
        /// </summary>
        private EquipVO _vo;
        /// <summary>
        /// Strengthen table row for the next level, replaced on each ShowEquipInfo; the materials,
        /// cost and new values all come from it.
        /// </summary>
        private StrengthVO strengthVO;

        /// <summary>
        /// Overwritten by each SetItem call, so after a redraw it holds the basic data of the last
        /// material drawn.
        /// </summary>
        private BrateLix.Scene.VO.BackPack.GoodsBasic goodsBasic;

        public UISprite[] StrenProArr;//强化属性列表
        public UISprite[] starArr;//星星列表


        public GameObject btnGetMaterial;

        /// <summary>
        /// Shown only after a successful reply; its sibling below only after a failed one, and both
        /// are hidden again when a new request is sent.
        /// </summary>
        public GameObject qinahuacg_cg;
        public GameObject qinahuacg_sb;

        /// <summary>
        /// Only the value 0 changes behaviour here: OnStart then hides the get-material button.
        /// </summary>
        public int fromType;
        //0：从背包打开1：从个人信息打开
        public override void Initialize()
        {
            transform.FindChild("Anchor/btnStreng1/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_98");
            transform.FindChild("Anchor/btnStreng2/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_98");
            transform.FindChild("Anchor/txtTitle").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_99");
            transform.FindChild("Anchor/bg/leftBg/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_101");
            transform.FindChild("Anchor/bg/rightBg/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_102");
            btnGetMaterial.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("GET_MATERIAL");

            SetEffectRenderQueue(qinahuacg_cg.transform.parent.gameObject);

            qinahuacg_cg.SetActive(false);
            qinahuacg_sb.SetActive(false);

            

            base.Initialize();
            // Every star starts hidden; ShowEquipInfo turns on only the first _vo.star of them.
            foreach (UISprite sp in starArr)
            {
                sp.gameObject.SetActive(false);
            }

            // Property rows start hidden; ShowEquipInfo shows one row for each property it can
            // resolve.
            foreach (UISprite sp in StrenProArr)
            {
                sp.gameObject.SetActive(false);
            }
            // Material icons and counts start empty and stay so until SetItem fills the slots a
            // strengthen row asks for.
            Transform anchor = transForm.FindChild("Anchor");
            txtTitle = anchor.FindChild("txtTitle").GetComponent<UILabel>();
            labUGold1 = anchor.FindChild("labUGold1").GetComponent<UILabel>();
            icon = anchor.FindChild("Icon/icon").GetComponent<UITexture>();
            materials1 = anchor.FindChild("materials1/icon").GetComponent<UITexture>();
            materials1.mainTexture = null;
            materials2 = anchor.FindChild("materials2/icon").GetComponent<UITexture>();
            materials2.mainTexture = null;
            materials3 = anchor.FindChild("materials3/icon").GetComponent<UITexture>();
            materials3.mainTexture = null;
            txtmaterialsNum1 = anchor.FindChild("materials1/txtItem1").GetComponent<UILabel>();
            txtmaterialsNum1.text = string.Empty;
            txtmaterialsNum2 = anchor.FindChild("materials2/txtItem2").GetComponent<UILabel>();
            txtmaterialsNum2.text = string.Empty;
            txtmaterialsNum3 = anchor.FindChild("materials3/txtItem3").GetComponent<UILabel>();
            txtmaterialsNum3.text = string.Empty;

            // Both strengthen buttons share OnClickHandler, which tells them apart by GameObject
            // name; OnStrenBack and ShowTipInfo later fetch these same listeners with GetComponent
            // to unbind and rebind them.
            btnStreng1.AddComponent<UIEventListener>().onClick = OnClickHandler;
            btnStreng2.AddComponent<UIEventListener>().onClick = OnClickHandler;
            btnGetMaterial.AddComponent<UIEventListener>().onClick = OnGetMaterial;

            // Hides the bag window while this window is open; CloseHandler shows it again.
            DelegateClass.DelegateBagWindow.Instance.RunHideWin();
            // CloseHandler removes itself before re-showing the bag window, so each subscription
            // re-shows it once.
            OnCloseEvent += CloseHandler;
            // Removed in OnClose; without that, strengthen replies would keep reaching a closed
            // window.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

           
        }

        public override void OnStart()
        {
            // The cast throws unless the current scene is a HomeScene, so this window can only be
            // opened there.
            HomeScene homeScence = (HomeScene)SceneManager.Instance.CurrentSence;
            homeScence.SetFullScreenWindow(this.transForm);

            if (fromType == 0)
            {
                btnGetMaterial.SetActive(false);
            }
            base.OnStart();
            ShowOnTop();

            NewStepManager.Instance.CheckNewStep();
        }

        private void CloseHandler()
        {
            OnCloseEvent -= CloseHandler;
            DelegateClass.DelegateBagWindow.Instance.RunShowWin();
        }

        /// <summary>
        /// Redraws the whole window for vo and stores it for later redraws. Properties are
        /// initialized before any value is read. If no strengthen row matches, the method returns
        /// before the property, icon, material and cost parts, which keep whatever they last
        /// showed.
        /// </summary>
        public void ShowEquipInfo(EquipVO vo)
        {
            _vo = vo;
            _vo.initProperties();
            basic = vo.basic;
            // starArr needs at least star entries; stars beyond the count are not changed here.
            for (int i = 0; i < _vo.star; i++)
            {
                starArr[i].gameObject.SetActive(true);
            }
            // NGUI colour markup appends the current level in orange, e.g. "name +3"; at level 0
            // only the bare name is shown.
            if (_vo.stren_num > 0)
            {
                txtTitle.text = basic.goods_name + " [ff6600]+" + _vo.stren_num + "[-]";
            }
            else
            {
                txtTitle.text = basic.goods_name;
            }

            // Looks up the next level, capped at MAX_STRAN_LEVEL: with stren_num 3 the key is
            // "type_subtype_4", and once the cap is reached the key stays at the cap level.
            int streng_level = _vo.stren_num + 1;
            if (streng_level > EquipManager.MAX_STRAN_LEVEL)
            {
                streng_level = EquipManager.MAX_STRAN_LEVEL;
            }
            strengthVO = EquipManager.Instance.GetStrengthVO(basic.type + "_" + basic.subtype + "_" + streng_level);

            if (strengthVO == null)
            {
                return;
            }
            EquipPropertyVo propretyVO = null;
            string proper = "0";
            int proIndex = 0;
            // Each known fixed property fills the next free row. The old value is the current one
            // rounded up, and the new one scales it by values[i] in ten-thousandths, e.g. 200 with
            // 1500 gives 200 × 1.15 = 230. An unknown id hides the row at proIndex without
            // advancing it, so the next property reuses that row.
            for (int i = 0; i < strengthVO.properties.Count; i++)
            {
                proper = strengthVO.properties[i];
                Transform trans = StrenProArr[proIndex].transform;
                propretyVO = GoodsListManage.Instance.getEquipProperty(proper);
                if (propretyVO != null)
                {
                    float Bpropertys = _vo.GetPropertyValue(proper);
                    (trans.FindChild("labOPro").GetComponent<UILabel>()).text = propretyVO.CNName + " " + Mathf.CeilToInt((Bpropertys));
                    Bpropertys = Bpropertys * (1 + strengthVO.values[i] / 10000f);
                    (trans.FindChild("labNPro").GetComponent<UILabel>()).text = string.Empty + Mathf.CeilToInt((Bpropertys));
                    trans.gameObject.SetActive(true);
                    proIndex++;
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }

            // Random properties arrive as "id|value" pairs joined by commas and fill the rows
            // after the fixed ones, so StrenProArr must hold enough rows for both kinds together.
            if (_vo.randPro != string.Empty)
            {
                string[] arrRandPro = _vo.randPro.Split(',');
                foreach (string randPro in arrRandPro)
                {
                    string[] idAndValue = randPro.Split('|');
                    Transform trans = StrenProArr[proIndex].transform;
                    EquipPropertyVo randVO = GoodsListManage.Instance.getEquipProperty(idAndValue[0]);
                    if (randVO == null)
                    {
                        continue;
                    }
                    float randValue = float.Parse(idAndValue[1]);
                    (trans.FindChild("labOPro").GetComponent<UILabel>()).text = randVO.CNName + " " + EquipUtils.MakeEquipPropertyValue(Mathf.CeilToInt(randValue), randVO.valueType == 1);
                    // The random bonus is matched by property Name, not by id; with no match, or
                    // an index past rand_values, the new value equals the old one.
                    int randIndex = strengthVO.rand_properties.FindIndex(s => s == randVO.Name);
                    if (randIndex >= 0 && randIndex < strengthVO.rand_values.Count)
                    {
                        randValue = randValue * (1 + strengthVO.rand_values[randIndex] / 10000f);
                    }
                    (trans.FindChild("labNPro").GetComponent<UILabel>()).text = string.Empty + EquipUtils.MakeEquipPropertyValue(Mathf.CeilToInt(randValue), randVO.valueType == 1);
                    trans.gameObject.SetActive(true);
                    proIndex++;
                }
            }

            // The icon button's name carries the goods id, which OnShowGoodsInfo parses back on
            // click; an existing listener is reused rather than a second one added.
            icon.mainTexture = basic.goodsIcon();
            GameObject goodsBtn = icon.transform.parent.gameObject;
            goodsBtn.name = vo.basic.goods_id.ToString();
            UIEventListener btnListener = goodsBtn.GetComponent<UIEventListener>();
            if (btnListener == null)
            {
                btnListener = goodsBtn.AddComponent<UIEventListener>();
            }
            goodsBtn.GetComponent<UIButton>().tweenTarget = icon.gameObject;
            btnListener.onClick = OnShowGoodsInfo;
            // index pairs goodsList with goodsNumList; only the first three materials get a slot,
            // and later entries are counted but not drawn.
            int index = 0;
            // Rebuilt on every redraw; SetItem adds the stack id of each material the player owns.
            materialsList.Clear();

            foreach (int goods_id in strengthVO.goodsList)
            {
                switch (index)
                {
                    case 0: SetItem(materials1, txtmaterialsNum1, goods_id, strengthVO.goodsNumList[index]);
                        break;
                    case 1: SetItem(materials2, txtmaterialsNum2, goods_id, strengthVO.goodsNumList[index]);
                        break;
                    case 2: SetItem(materials3, txtmaterialsNum3, goods_id, strengthVO.goodsNumList[index]);
                        break;
                }
                index++;
            }
            labCash.text = strengthVO.cash.ToString();
            labUGold1.text = strengthVO.gold.ToString();

           
        }

        private string GetPropertyString(string proStr)
        {
            if (proStr != string.Empty)
            {
                string[] arrProt = proStr.Split(',');
                foreach (string pro in arrProt)    // 拆分附加属性
                {
                    string[] idAndValue = pro.Split('|');
                    if (idAndValue.Length > 1)
                    {
                        EquipPropertyVo vo = GoodsListManage.Instance.getEquipProperty(idAndValue[0]);
                        if (vo != null)
                        {
                            if (vo.valueType == 0)
                            {

                            }
                            else
                            {

                            }
                        }
                        else
                        {

                        }
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Draws one material slot and reports whether the player has enough. The label reads
        /// owned/required, e.g. "3/5" in red when short or "0/5" in red when none is owned; white
        /// means enough, and false is returned in both red cases.
        /// </summary>
        private bool SetItem(UITexture texture, UILabel label, int goods_id, int nCount)
        {
            bool ret = true;

            goodsBasic = GoodsListManage.Instance.getBasicGood(goods_id);
            texture.mainTexture = goodsBasic.goodsIcon();
            GameObject goodsBtn = texture.transform.parent.gameObject;
            texture.parent.name = goods_id.ToString();
            BrateLix.Scene.VO.BackPack.GoodsInfo goodsinfo = GoodsListManage.Instance.getOneTypeGoods(goods_id);

            label.color = Color.white;
            if (goodsinfo != null)
            {
                // Records the owned stack's id, not the goods id.
                materialsList.Add(goodsinfo.id);
                if (goodsinfo.num < nCount)
                {
                    label.color = Color.red;
                    ret = false;
                }
                label.text = goodsinfo.num + "/" + nCount.ToString();
            }
            else
            {
                label.text = "0/" + nCount.ToString();
                label.color = Color.red;
                 ret = false;
            }

            // OnShowGoodsInfo parses the clicked object's name as an int, so goodsBtn must be
            // named after a goods id for the click to work.
            UIEventListener btnListener = goodsBtn.GetComponent<UIEventListener>();
            if (btnListener == null)
            {
                btnListener = goodsBtn.AddComponent<UIEventListener>();
            }
            goodsBtn.GetComponent<UIButton>().tweenTarget = texture.gameObject;
            btnListener.onClick = OnShowGoodsInfo;
            return ret;
        }

        /// <summary>
        /// Sends a strengthen request for _vo: btnStreng1 sends type 0 and any other sender type 1.
        /// Both result effects are hidden so the previous outcome does not show while the reply is
        /// pending.
        /// </summary>
        private void OnClickHandler(GameObject go)
        {
            CCMD15062 cmd = new CCMD15062();
            cmd.gid = _vo.id;
    
            if (go.name == "btnStreng1")
            {
                cmd.type = 0;
            }
            else
            {
                cmd.type = 1;
            }
            SendDataToServer(CMD.CMD_15062, cmd);
            qinahuacg_cg.SetActive(false);
            qinahuacg_sb.SetActive(false);
         
        }
        private void OnGetMaterial(GameObject go)
        {
            HomeScene homeScence = (HomeScene)SceneManager.Instance.CurrentSence;
            homeScence.OnShowBagBgWindow(BagWindow.SHOW_DECOMPOSE);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_15062:
                    OnStrenBack((SCMD15062)data);
                    break;
            }
        }

        /// <summary>
        /// Unbinds and disables both buttons so no second request can go out until ShowTipInfo
        /// restores them. A result of 0 counts as failure and any other value as success.
        /// </summary>
        private void OnStrenBack(SCMD15062 data)
        {
            btnStreng1.GetComponent<UIEventListener>().onClick = null;
            btnStreng1.GetComponent<UIButton>().enabled = false;
            btnStreng2.GetComponent<UIEventListener>().onClick = null;
            btnStreng2.GetComponent<UIButton>().enabled = false;

            if (data.result == 0)
            {
                isSuccess = false;
                qinahuacg_cg.SetActive(false);
                qinahuacg_sb.SetActive(true);
            }
            else
            {
                qinahuacg_cg.SetActive(true);
                qinahuacg_sb.SetActive(false);
                isSuccess = true;
            }

            // Invoke finds the method by name, so renaming ShowTipInfo without this string would
            // leave the buttons locked for good.
            Invoke("ShowTipInfo", 1.5f);
        }
        /// <summary>
        /// Written by OnStrenBack and read by ShowTipInfo 1.5 seconds later.
        /// </summary>
        private bool isSuccess;
        /// <summary>
        /// Picks tip text and sound by isSuccess (id 1139 on success, 1140 on failure), redraws
        /// from _vo, shows the tip, then rebinds the listeners that OnStrenBack removed.
        /// </summary>
        private void ShowTipInfo()
        {
            string tipmessage;
            AudioVO vo = null;
            if (!isSuccess)
            {
                tipmessage = LanguageManager.Instance.GetValueByKey("strength_failed");
                vo = SoundsManager.Instance.GetAudioVoById(1140);
           
            }
            else
            {
                tipmessage = LanguageManager.Instance.GetValueByKey("strength_succes");
                vo = SoundsManager.Instance.GetAudioVoById(1139);

            }
            AudioManager.Instance.PlaySound(vo, this.gameObject);
     
            ShowEquipInfo(_vo);
            AlertMessageTip(tipmessage);

            if (isSuccess)
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139), this.gameObject);

            }
            else
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1140), this.gameObject);
            }

            btnStreng1.GetComponent<UIEventListener>().onClick = OnClickHandler;
            btnStreng1.GetComponent<UIButton>().enabled = true;
            btnStreng2.GetComponent<UIEventListener>().onClick = OnClickHandler;
            btnStreng2.GetComponent<UIButton>().enabled = true;
          
        }

        private void GoodsInfoUpdate(int id)
        {

            ShowEquipInfo(_vo);
        }
        /// <summary>
        /// Unsubscribes before the base close so no later reply reaches this window.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }

        /// <summary>
        /// The button name must parse as an int, or int.Parse throws.
        /// </summary>
        public void OnShowGoodsInfo(GameObject button)
        {
            int id = int.Parse(button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(id);
        }

        List<int> materialsList = new List<int>();

        /// <summary>
        /// Redraws from _vo each time the window returns to the front, so owned material counts are
        /// read again from the goods list.
        /// </summary>
        public override void OnFront()
        {
            base.OnFront();
            ShowEquipInfo(_vo);
        }
    }
}
