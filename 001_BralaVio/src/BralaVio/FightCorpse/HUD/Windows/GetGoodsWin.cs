/*
 * Popup listing awarded goods. SetData puts one WeaponItem per dictionary entry in a row under
 * goodsList and centres the row. OnStart pauses AI, plays a sound, makes a full-screen background
 * close the window and may advance the new-player steps. OnClose runs DOverDelegate, closes the
 * window and resumes AI, then calls FuBenEndTimerWin.Submit when SetData was given isSubmit.
 * BaseAIController.isStop therefore stays true from OnStart until OnClose.
 */
using UnityEngine;
using System.Collections.Generic;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class GetGoodsWin : BrateLix.HUD.Windows.BaseWindow
	{
		
		public UILabel labTitle;
		public UILabel labMessage;
		
		public Transform goodsList;
		
		public override void Initialize ()
		{
			transform.FindChild ("Anchor/labMessage").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_92");
			transform.FindChild ("Anchor/Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_93");
			transform.FindChild ("Anchor/labTitle").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_94");
			
			base.Initialize ();
			labTitle.text = LanguageManager.Instance.GetValueByKey ("HUO_DE_JIANGLI");
			labMessage.text = LanguageManager.Instance.GetValueByKey ("PRESS_CONTIUNCE");
		}
		
		public override void OnStart ()
		{

			BaseAIController.isStop = true;

			base.OnStart ();
			var clickBg = transform.FindChild ("clickbg");
			// Sizing the collider to the screen resolution lets a click anywhere on the background
			// close the window.
			clickBg.GetComponent<BoxCollider> ().size = new Vector3 (Screen.currentResolution.width, Screen.currentResolution.height, 0);
			clickBg.gameObject.AddComponent<UIEventListener> ().onClick = OnClose;
			
			AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1139),gameObject);
			// New-player steps are checked only in the city scene and only after the step has
			// passed NEWSTEP_BEGIN_BET.
			if (BrateLix.Scene.SceneManager.Instance.CurrentSence.SceneType == BrateLix.Scene.GameSenceType.CITY_SENCE
			    && NewStepManager.Instance.CurStep > NewStepManager.NEWSTEP_BEGIN_BET) {
				NewStepManager.Instance.CheckNewStep ();
			} 
		}
		
		public void SetData (Dictionary<int, int> dic)
		{
			SetData (dic, false);
		}
		
		private bool _isSubmit;
		
		public void SetData (Dictionary<int, int> dic, bool isSubmit)
		{
			// Stored before the null check, so a null dictionary still triggers Submit on close
			// when isSubmit is true.
			_isSubmit = isSubmit;
			if (dic == null) {
				return;
			}
			WeaponItem item = null;
			int index = 0;
			bool hasEquip = false;
			// Keys are goods type ids and values are counts; items are spaced 91 units apart in
			// key order.
			foreach (int id in dic.Keys) {
				hasEquip = false;
				item = InstantiateHUDObject ("WeaponItem").GetComponent<WeaponItem> ();
				item.transform.parent = goodsList.transform;
				
				// Moves the new item and its children to goodsList's layer so they draw with the
				// rest of the window.
				NGUITools.SetLayer (item.gameObject, goodsList.gameObject.layer);
				NGUITools.SetChildLayer (item.transform, goodsList.gameObject.layer);
				
				item.transform.localPosition = new Vector3 (index * 91, 0, 0);
				item.transform.localScale = Vector3.one;
				
				item.showNum = true;
				
				// A known basic good with a backpack stack and an equip uses equip data, and
				// equips hide the count. Anything else falls back to an "icon_<id>" texture with a
				// " x" count. The click handler is set whenever the basic good exists, even
				// without an equip.
				GoodsBasic basicGoods = GoodsListManage.Instance.getBasicGood (id);
				if (basicGoods != null) {
					
					GoodsInfo goods = GoodsListManage.Instance.getOneTypeGoods (id);
					if (goods != null) {
						
						EquipVO equip = EquipManager.Instance.GetEquipByGoodsInfo (goods);
						if (equip != null) {
							if(equip.isEquip()){
								item.SetData (equip, dic [id]);
								item.labCount.text = string.Empty;
							}else{
								item.SetData (equip, dic [id]);
								item.labCount.text = "X" + dic [id];
							}
							
							hasEquip = true;
						}
					}

					item.ClickItemDelegateEvent = OnShowGoodsInfo;
				}
				
				if (!hasEquip) {
					item.SetData (null);
					item.icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon ("icon_" + id.ToString());
					item.labCount.text = " x" + dic [id];
				}
				
				index++;
			}
			
			var distance = goodsList.localPosition;
			// Shifts the row left 48 units per extra item to centre it; for example, three items
			// give x = (1 - 3) * 48 = -96.
			distance.x = (1 - index) * 48;
			goodsList.localPosition = distance;
			
		}

		public void OnShowGoodsInfo(EquipVO item){
			EquipUtils.ShowGoodsTips(item);
		}
		
		public override void OnClose (GameObject button)
		{

			// DOverDelegate runs before the base close, and AI resumes only after it.
			DOverDelegate.Instance.Run ();

			base.OnClose (button);

			BaseAIController.isStop = false;

			if (_isSubmit) {

				FuBenEndTimerWin.Instance.Submit ();
			}
		}
		
	}
}
