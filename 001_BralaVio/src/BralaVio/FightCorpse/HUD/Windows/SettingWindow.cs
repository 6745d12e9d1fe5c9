/*
 * Shows localized labels, the service mail text and on/off switches for background music and sound
 * effects. Both buttons share OnClickBGMusic, which tells them apart by GameObject name. It asks
 * SoundGlobalManager to switch the sound, then redraws the ON and OFF children from SoundManager's
 * flags. OnSetting draws the same state once at start and hides ZCM.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using System;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class SettingWindow : BaseWindow
	{
		public UILabel labMail;
		
		public UIButton btnBGMusic;
		public UIButton btnMusic;

		public GameObject ZCM;
		public UILabel ZCML;
		
		public override void Initialize()
		{
			transform.FindChild("Anchor/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_13");
			transform.FindChild("Anchor/Label1").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_14");
			transform.FindChild("Anchor/Label2").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_15");
			base.Initialize();
			string mail = LanguageManager.Instance.GetValueByKey("SERVICE_MAIL");
			// The localized text holds a literal backslash followed by n, which is replaced by the
			// platform line break.
			mail = mail.Replace("\\n",Environment.NewLine);
			labMail.text = mail;
			btnBGMusic.gameObject.AddComponent<UIEventListener>().onClick = OnClickBGMusic;
			// Both buttons use one handler, so their GameObjects must be named btnBGMusic and
			// btnMusic for a click to have any effect.
			btnMusic.gameObject.AddComponent<UIEventListener>().onClick = OnClickBGMusic;
			OnSetting();
		}
		
		
		private void OnClickBGMusic(UnityEngine.GameObject button)
		{
			if (button.name == "btnBGMusic")
			{
				// The negation of the current StopBg flag is passed, then the flag is read again,
				// so the ON and OFF children show whatever state SoundManager ends up in.
				SoundGlobalManager.Instance.StartUpBg(!SoundManager.Instance.StopBg);
				btnBGMusic.transform.FindChild("ON").gameObject.SetActive(!SoundManager.Instance.StopBg);
				btnBGMusic.transform.FindChild("OFF").gameObject.SetActive(SoundManager.Instance.StopBg);
			}
			else if (button.name == "btnMusic")
			{
				SoundGlobalManager.Instance.StartUpEffect(!SoundManager.Instance.StopEffect);
				btnMusic.transform.FindChild("ON").gameObject.SetActive(!SoundManager.Instance.StopEffect);
				btnMusic.transform.FindChild("OFF").gameObject.SetActive(SoundManager.Instance.StopEffect);
			}
		}
		
		private void OnSetting()
		{
			ZCM.SetActive(false);

			btnBGMusic.transform.FindChild("ON").gameObject.SetActive(!SoundManager.Instance.StopBg);
			btnBGMusic.transform.FindChild("OFF").gameObject.SetActive(SoundManager.Instance.StopBg);
			
			btnMusic.transform.FindChild("ON").gameObject.SetActive(!SoundManager.Instance.StopEffect);
			btnMusic.transform.FindChild("OFF").gameObject.SetActive(SoundManager.Instance.StopEffect);
		}
	}
}
