/*
 * Shows a localized connection-failure prompt above other windows. OK asks NetManager to resend
 * and then closes; closing any other way calls setBeginSending instead, and isOK records which of
 * the two happened.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using BrateLix.Net;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class NetErrorWindow : BaseWindow
	{
		public UILabel labMesssage;

		public GameObject btnOK;

		public GameObject btnCancel;

		public bool isOK;

		public override void Initialize()
		{
			transform.FindChild("Anchor/CancleBtn/Background/label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_6");
			transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_7");
			transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_8");
			transform.FindChild("Anchor/btnCancel/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_145");
			transform.FindChild("Anchor/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_9");
			labMesssage.text = LanguageManager.Instance.GetValueByKey("NET_CONNECT_FUAILED");
			// OK is the only button given a click listener in this method.
			btnOK.gameObject.AddComponent<UIEventListener>().onClick = OnOK;
			base.Initialize();
		}

		public override void OnStart()
		{
			base.OnStart();
			ShowOnTop();
		}

		public void OnOK(GameObject button)
		{
			// Set before Close so that OnClose skips setBeginSending.
			isOK = true;
			NetManager.Instance.RePostData();
			Close();
		}

		public override void OnClose(GameObject button)
		{
			if (!isOK)
			{
				NetManager.Instance.setBeginSending();
			}
			base.OnClose(button);
		}
	}
}
