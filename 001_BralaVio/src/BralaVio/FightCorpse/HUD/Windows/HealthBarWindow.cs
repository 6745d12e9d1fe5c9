/*
 * Shows a character's health: Initialize finds the foreground sprite and the label under
 * Panel/HealthBar. Once owner is set, Update writes "hp/maxHp" into the label each frame and sizes
 * the foreground in proportion.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class HealthBarWindow : BrateLix.HUD.Windows.BaseWindow {

		public BrateLix.Scene.Characters.Character owner;
		public GameObject foreground;
		public GameObject lbGameObject;

		public HealthBarWindow ()
		{
		}

		public override void Initialize ()
		{
			this.foreground = base.transform.FindChild("Panel/HealthBar/Foreground").gameObject;
			this.lbGameObject = base.transform.FindChild("Panel/HealthBar/Label").gameObject;
		}
	
		public void Update() {
			if (owner != null) {
				// Full health gives a width of 190; hp 50 of 200 gives 47.5, which is truncated to
				// 47 by the int cast.
				float width = 190f * ((float)owner.DataVo.hp / (float)owner.DataVo.maxHp);
				this.lbGameObject.GetComponent<UILabel>().text = owner.DataVo.hp.ToString()+"/"+owner.DataVo.maxHp.ToString();
				this.foreground.GetComponent<UISprite>().width = (int)width;
			}
		}

	}
}
