/*
 * Shows the player's active and defensive skills in two rows of four icon slots, with an upgrade
 * button and a detail panel for the selected skill. OnStart builds the eight slots, asks
 * SkillManager for the equipped skills and draws both rows. Clicking a slot parses the skill id
 * from the slot's object name, which updateMsg set, and fills the panel. Upgrade sends the
 * selected skill's id to the server, and the matching reply redraws both rows, refreshes the
 * panel, plays a sound and shows a tip. OnClose removes the server-data and skill-change handlers
 * that initUI added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Net;
using BralaVio.FightCorpse.HUD.ExtendNGUI;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SkillWindow : BaseWindow
    {
        /// <summary>
        /// Four active-skill slots, created in initUI.
        /// </summary>
        private GameObject[] AcSkillArr = new GameObject[4];//所有技能容器

        /// <summary>
        /// Four defensive-skill slots; AddSkillInfo never shows more skills than a row has slots.
        /// </summary>
        private GameObject[] DeSkillArr = new GameObject[4];


        public UIButton btnUpgrd;

        public UILabel labName;
        public UILabel txtNowLV;
        public UILabel txtNowCD;
        public UILabel labNowDes;
        public UILabel txtNextLV;
        public UILabel txtNextCD;

        public UILabel labNextDes;
        public UILabel txtNeedLV;

        public UILabel txtNeedGold;


        public GameObject aSkill;
        public GameObject dSkill;

        /// <summary>
        /// Set by ShowActSkill or ShowDefSkill just before AddSkillInfo reads it, so each setter
        /// must run right before its draw.
        /// </summary>
        List<int> skillList;//技能列表存放
        List<UITexture> skillIcons;//所有槽位技能图标

        private DelegateSkill delegateskill;

        private SkillDragDropItem dragItem;
        /// <summary>
        /// updateDetail reuses this for the current level and then the next level, so afterwards it
        /// holds the next-level data.
        /// </summary>
        private LevelVo levVO;
        /// <summary>
        /// Non-null only after a slot with a known skill was selected; until then updateSkill sends
        /// nothing.
        /// </summary>
        private SkillVo selSkill;
        /// <summary>
        /// Skill id parsed from the name of the clicked slot.
        /// </summary>
        private int curSelId;

        public override void OnAwake()
        {
            labName.text = LanguageManager.Instance.GetValueByKey("LABLE_281");

            transform.FindChild("Anchor/offset/right/labNow").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_281");
            txtNowLV.text = LanguageManager.Instance.GetValueByKey("LABLE_266");
            txtNowCD.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_267");
            labNowDes.text = LanguageManager.Instance.GetValueByKey("LABLE_269");

            transform.FindChild("Anchor/offset/right/labeNxt").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_270");
            txtNextLV.text = LanguageManager.Instance.GetValueByKey("LABLE_271");
            txtNextCD.text = LanguageManager.Instance.GetValueByKey("LABLE_272");
            labNextDes.text = LanguageManager.Instance.GetValueByKey("LABLE_274");

            transform.FindChild("Anchor/offset/right/labNeedLV").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_275");
            transform.FindChild("Anchor/offset/right/labNeedGold").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_276");

            transform.FindChild("Anchor/offset/right/btnUpgrd/labeNxt").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_277");

            transform.FindChild("Anchor/offset/left/btnDef/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_278");
            transform.FindChild("Anchor/offset/left/btnAct/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_279");

            transform.FindChild("Anchor/offset/left/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_280");

            base.OnAwake();
        }

        public override void OnStart()
        {
            // The base start runs first, and the slots are built before any skill data is drawn
            // into them.
            base.OnStart();
            initUI();
            SkillManager.Instance.GetEquipSkill();
            ShowActSkill();
            ShowDefSkill();
            btnUpgrd.gameObject.AddComponent<UIEventListener>().onClick = updateSkill;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void initUI()
        {
            skillIcons = new List<UITexture>();//所有槽位技能图标

            for (int i = 0;i < AcSkillArr.Length;i++)
            {
                // Each slot starts with empty labels, so slots that receive no skill stay blank.
                GameObject obj = ResourcesManager.Instance.InstantiateHUDObject("SkillIconBox");
                obj.transform.parent = aSkill.transform;
                // NGUITools.SetLayer also sets the layer of every child, so the icon and labels
                // are on the GUI layer too.
                NGUITools.SetLayer(obj, LayerType.LayerGUI);
                obj.transform.localScale = Vector3.one;
                obj.transform.FindChild("labLevel").GetComponent<UILabel>().text = string.Empty;
                obj.transform.FindChild("labName").GetComponent<UILabel>().text = string.Empty;
                AcSkillArr[i] = obj;
            }
            for (int i = 0;i < DeSkillArr.Length;i++)
            {
                GameObject obj = ResourcesManager.Instance.InstantiateHUDObject("SkillIconBox");
                obj.transform.parent = dSkill.transform;
                NGUITools.SetLayer(obj, LayerType.LayerGUI);
                obj.transform.localScale = Vector3.one;
                obj.transform.FindChild("labLevel").GetComponent<UILabel>().text = string.Empty;
                obj.transform.FindChild("labName").GetComponent<UILabel>().text = string.Empty;
                DeSkillArr[i] = obj;
            }
            // These stay blank until a skill is picked, which replaces the localized name set in
            // OnAwake.
            labName.text = string.Empty;
            txtNeedLV.text = string.Empty;
            txtNeedGold.text = string.Empty;
            delegateskill = DelegateSkill.Instance;
            // Added here and removed in OnClose; the net handler below follows the same pairing.
            delegateskill.AddChangeSkillFun(changeSkill);
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // Reply to the request sent by updateSkill; both rows are redrawn so the slots
                // show current levels.
                case CMD.CMD_15303:
                    {
                        ShowActSkill();
                        ShowDefSkill();
                        OnUpdateSkillBack((SCMD15010)data);
                        break;
                    }
            }
        }

        private void OnUpdateSkillBack(SCMD15010 data)
        {
            // curSelId still names the upgraded skill, so the panel shows its new level and the
            // next-level cost.
            updateDetail();
            AlertMessageTip(LanguageManager.Instance.GetValueByKey("SKILL_UPDATE_SUCCESS"));
            AudioVO audio = SoundsManager.Instance.GetAudioVoById(1139);
            AudioManager.Instance.PlaySound(audio, gameObject);
        }


        /// <summary>
        /// 显示出手技能图标
        /// </summary>
        private void ShowActSkill()
        {
            skillList = SkillManager.Instance.skillIds;
            AddSkillInfo(AcSkillArr);
        }

        /// <summary>
        /// 显示防守技能
        /// </summary>
        private void ShowDefSkill()
        {
            skillList = SkillManager.Instance.bdSkillIds;
            AddSkillInfo(DeSkillArr);
        }

        /// <summary>
        /// 添加技能图标
        /// </summary>
        /// <param name="skillObjArr"></param>
        private void AddSkillInfo(GameObject[] skillObjArr)
        {
            // Slots are filled up to the smaller of the skill count and the slot count; e.g. six
            // ids and four slots fill slots 0 to 3 and drop the rest.
            for (int i = 0;i < skillList.Count;i++)
            {
                if (i < skillObjArr.Length)
                {
                    GameObject obj = skillObjArr[i];
                    if (obj != null)
                    {
                        // The listener and collider are added at the first draw only; later
                        // redraws, as after each upgrade reply, keep them.
                        UIEventListener listener = obj.GetComponent<UIEventListener>();
                        if (listener == null)
                        {
                            listener = obj.AddComponent<UIEventListener>();
                            obj.AddComponent<BoxCollider>().size = new Vector2(100, 100);
                        }
                        listener.onClick = this.OnSelSkill;
                        // reset false redraws the slot without changing the current selection.
                        updateMsg(skillObjArr[i], skillList[i], false);
                    }
                }
            }
        }

        private void updateSkill(GameObject obj)
        {
            // With no selection the click is ignored and nothing is sent.
            if (selSkill != null)
            {
                CCMD15303 ccmd = new CCMD15303();
                ccmd.id = selSkill.id;
                SendDataToServer(CMD.CMD_15303, ccmd);
            }
        }

        private void OnSelSkill(GameObject go)
        {
            // The slot name is the skill id that updateMsg wrote; e.g. a slot named 1203 selects
            // skill 1203.
            curSelId = int.Parse(go.transform.name);
            updateDetail();
        }

        private void StartDrag()
        {
            if (dragItem != null)
            {
                dragItem.enabled = true;
            }
        }

        /// <summary>
        /// 更换技能
        /// </summary>
        /// <param name="skillid"></param>
        private void changeSkill(int skillid, Vector3 vec3)
        {
            UITexture itexture = null;
            // An icon matches when the drop point is within 0.2 of it on both x and y, and z is
            // ignored; e.g. a drop at (1.1, 0.5) against an icon at (1.0, 0.6) differs by 0.1 on
            // each axis and matches.
            for (int i = 0;i < (skillIcons.Count);i++)
            {
                itexture = skillIcons[i];
                Vector3 vct = vec3 - itexture.transform.position;
                if (Math.Abs(vct.x) <= 0.2 && Math.Abs(vct.y) <= 0.2)
                {
                    itexture.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_skill_3");
                }
            }
        }

        /// <summary>
        /// 刷新详细
        /// </summary>
        private void updateDetail()
        {
            // If the id names no player skill, the panel keeps its previous contents.
            selSkill = SkillManager.Instance.GetPlayerSkillById(curSelId);//获得选择技能
            if (selSkill != null)
            {
                // Current-level values are shown with blue colour tags, next-level values with
                // green.
                levVO = SkillManager.Instance.GetLevelVo(selSkill, selSkill.level);
                labName.text = selSkill.name;
                txtNowLV.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + "[34a4e0]" + selSkill.level + "[-]";
                txtNowCD.text = levVO != null ? LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_CD_TIME") + "[34a4e0]" + levVO.cd + "[-]" : string.Empty;
                labNowDes.text = levVO != null ? levVO.deatil : string.Empty;

                // When GetLevelVo returns null for nextLevel, the next CD and description are
                // blank and the required level and gold show 0.
                levVO = SkillManager.Instance.GetLevelVo(selSkill, selSkill.nextLevel);

                txtNextLV.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + "[33cc00]" + selSkill.nextLevel + "[-]";
                txtNextCD.text = levVO != null ? LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_CD_TIME") + "[33cc00]" + levVO.cd + "[-]" : string.Empty;
                labNextDes.text = levVO != null ? levVO.deatil : string.Empty;
                txtNeedLV.text = levVO != null ? levVO.playerLevel.ToString() : "0";
                txtNeedGold.text = levVO != null ? levVO.gold.ToString() : "0";

            }
        }

        /// <summary>
        /// 更新相关数据
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="id"></param>
        private void updateMsg(GameObject obj, int id, Boolean reset)
        {
            // An unknown id leaves the slot untouched, including its object name.
            SkillVo vo = SkillManager.Instance.GetPlayerSkillById(id);
            if (vo != null)
            {
                //将图片资源装载到图标上
                UITexture icon = obj.transform.FindChild("Icon").GetComponent<UITexture>();
                icon.mainTexture = ResourcesManager.Instance.LoadSkillIcon(vo.icon);
                obj.transform.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + vo.level;
                obj.transform.FindChild("labName").GetComponent<UILabel>().text = vo.name;
                // The name carries the id that OnSelSkill parses back.
                obj.transform.name = id + string.Empty;
                // With reset true, the slot's skill also becomes the selection and the panel is
                // refreshed.
                if (reset == true)
                {
                    curSelId = id;
                    selSkill = vo;
                    updateDetail();
                }
            }
        }



        /// <summary>
        /// 关闭窗口
        /// </summary>
        public override void OnClose(GameObject button)
        {
            // Both handlers added in initUI are removed; delegateskill is nulled only after its
            // handler is taken off.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            this.delegateskill.RemoveChangeFun(changeSkill);
            delegateskill = null;
            base.OnClose(button);

        }
    }
}
