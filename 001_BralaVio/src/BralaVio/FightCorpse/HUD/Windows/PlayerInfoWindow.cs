/*
 * Fills a player info window from the main role's data and keeps it current. OnStart subscribes
 * ReFreshData to RoleManager's main-role update event and runs it once, and OnClose removes that
 * subscription. ReFreshData passes RoleManager's roleBaseInfo to ShowData. ShowData sets the name,
 * ID, level and experience bar, then builds one multi-line stat text in a shared StringBuilder.
 * Each stat line is written by an append overload followed by an appendAddtion overload, which
 * adds the attributeVo bonus in green when it is positive and ends the line.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class PlayerInfoWindow : BaseWindow
	{   
		public UILabel labName;
		public UILabel labID;
		public UILabel labLevel;
		public UILabel labVip;
		public UILabel labMsg;
		public UISlider expro;   
		public UILabel txtProg;
		
		public Transform clickBG;

		/// <summary>
		/// When true, OnStart stretches clickBG's box collider to the screen resolution, so it must
		/// be set before OnStart runs.
		/// </summary>
		public bool isTip = true;
		
		/// <summary>
		/// Reused across refreshes; ShowData clears it before each rebuild, so the stat text never
		/// accumulates.
		/// </summary>
		StringBuilder builder = new StringBuilder();

        public override void OnAwake()
        {
            // Static captions are looked up in LanguageManager by key before base.OnAwake runs.
            transform.FindChild("Anchor_TOP/btnStrengthen/Label").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_282");
            transform.FindChild("Anchor_TOP/msgBox/txtMgs").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_283");
          
            transform.FindChild("Anchor_TOP/msgBox/expPro/labShuLianDu").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_284");

            transform.FindChild("Anchor_TOP/msgBox/labName").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_285");
            transform.FindChild("Anchor_TOP/msgBox/labLevel").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_286");

            transform.FindChild("Anchor_TOP/Label").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_287");
            base.OnAwake();
        }

 
		private void ShowData(PlayerBaseVo userInfo)
		{
            labName.text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL19") + userInfo.name;
			labID.text ="ID：" + userInfo.id;
            labLevel.text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL20") + userInfo.level;
			labVip.text = string.Empty;
			// Fraction of the level's experience, e.g. exp 30 of maxExp 120 gives a bar value of
			// 0.25; both are cast to float so this is not integer division.
			expro.value = (float)userInfo.exp / (float)userInfo.maxExp;   //设置进度  
			txtProg.text = userInfo.exp+"/"+userInfo.maxExp;
			// Emptying the builder keeps earlier refreshes out of the text, since the update event
			// can call ShowData many times while the window is open.
			builder.Remove(0, builder.Length);
            // Each pair below writes one line: the localized label and value from userInfo, then
            // the matching attributeVo bonus. Which append and appendAddtion overloads run depends
            // on the types of those fields.
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL21"), userInfo.attack);
			appendAddtion(userInfo.attributeVo.attack);
            // This line's value is hp with attributeVo.hp subtracted, so with hp 1200 and a bonus
            // of 200 it reads 1000 followed by the green (+200 ).
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL22"), userInfo.hp - userInfo.attributeVo.hp);
			appendAddtion(userInfo.attributeVo.hp);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL23"), userInfo.def);
			appendAddtion(userInfo.attributeVo.def);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL24"), userInfo.hit);
			appendAddtion(userInfo.attributeVo.hit);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL25"), userInfo.dodge);
			appendAddtion(userInfo.attributeVo.dodge);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL26"), userInfo.crit);
			appendAddtion(userInfo.attributeVo.crit);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL27"), userInfo.ten);
			appendAddtion(userInfo.attributeVo.ten);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL28"), userInfo.penetration);
			appendAddtion(userInfo.attributeVo.penetration);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL29"), userInfo.ant_penetration);
			appendAddtion(userInfo.attributeVo.ant_penetration);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL30"), userInfo.bullet_num);
			appendAddtion(userInfo.attributeVo.bullet_num);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL32"), userInfo.crit_hurt);
			appendAddtion(userInfo.attributeVo.crit_hurt);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL33"), userInfo.exp_get);
			appendAddtion(userInfo.attributeVo.exp_get);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL34"), userInfo.euip_drop);
			appendAddtion(userInfo.attributeVo.euip_drop);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL35"), userInfo.glod_get);
			appendAddtion(userInfo.attributeVo.glod_get);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL40"), userInfo.tjbq_anti);
			appendAddtion(userInfo.attributeVo.tjbq_anti);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL41"), userInfo.wxcfq_anti);
			appendAddtion(userInfo.attributeVo.wxcfq_anti);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL42"), userInfo.sdq_anti);
			appendAddtion(userInfo.attributeVo.sdq_anti);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL43"), userInfo.jjbq_anti);
			appendAddtion(userInfo.attributeVo.jjbq_anti);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL44"), userInfo.cfq_anti);
			appendAddtion(userInfo.attributeVo.cfq_anti);
            append(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABEL45"), userInfo.qjq_anti);
			appendAddtion(userInfo.attributeVo.qjq_anti);
			labMsg.text = builder.ToString();
		}

        public override void OnStart()
        {
            // Subscribed before the first ReFreshData call, so any later main-role update also
            // redraws the window; OnClose removes the handler.
            BrateLix.Scene.Characters.RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += ReFreshData;
            ReFreshData();
            base.OnStart();
            
            if (isTip)
            {
                // Screen.currentResolution is the display's resolution; the collider takes its
                // width and height with a depth of zero.
                float x = Screen.currentResolution.width;
                float y = Screen.currentResolution.height;
				clickBG.GetComponent<BoxCollider>().size = new Vector3(x, y, 0);
			}
        }

		private void ReFreshData()
		{
			ShowData(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo);
		}
		
		/// <summary>
		/// Integer stat: writes the label, " : " and the raw number, e.g. "label : 35", with no
		/// line break, because appendAddtion ends the line.
		/// </summary>
		private void append(string name, int num){
			builder.Append(name);
			builder.Append(" : ");
			builder.Append(num);
		}
		
		/// <summary>
		/// Float stat, read as a fraction: writes 100 times the value plus a percent sign, so 0.15
		/// appears as 15%.
		/// </summary>
		private void append(string name, float num){
			builder.Append(name);
			builder.Append(" : ");
			builder.Append(100 * num + "%");
		}
		
		/// <summary>
		/// A positive bonus is appended in NGUI colour markup, e.g. 5 gives " [66ff00](+5 )[-]";
		/// zero or negative bonuses add nothing. The newline is added either way, so every stat
		/// ends its own line.
		/// </summary>
		private void appendAddtion(int num){
			if(num > 0){
                builder.Append(" [66ff00](+");
				builder.Append(num);
				builder.Append(" )[-]");
			}
			builder.Append("\n");
		}
		
		/// <summary>
		/// Same as the integer form, but the bonus is scaled by 100 and shown with a percent sign,
		/// e.g. 0.1 gives (+10%).
		/// </summary>
		private void appendAddtion(float num){
			if(num > 0){
                builder.Append(" [66ff00](+");
				builder.Append(100 * num);
				builder.Append("%)[-]");
			}
			builder.Append("\n");
		}

        public override void OnClose(GameObject button)
        {
            // Removing the handler stops RoleManager from calling ReFreshData on this window once
            // it is closed.
            BrateLix.Scene.Characters.RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= ReFreshData;
            base.OnClose(button);
        }
	}
}
