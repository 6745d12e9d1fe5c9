using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Mail;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// One mail opened from MailWindow: its title and content. btnGet claims the mail's goods with
	/// 61001 and its id; the reply closes the window, and MailWindow rebuilds its list.
	/// </summary>
	public class MailDetailWindow : BaseWindow
	{
		public UILabel labTitle;
		public UILabel labContent;
		public GameObject btnGet;

		private MailVO mailVO;

		public override void OnAwake ()
		{
			btnGet.transform.FindChild ("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("FUBEN_GET_AWARD");
			base.OnAwake ();
		}

		public override void OnStart ()
		{
			btnGet.AddComponent <UIEventListener> ().onClick = this.OnGetGoods;
			// Removed in OnClose, like MailWindow's own listener.
			NetManager.Instance.OnReceiveServerData += this.OnReceiveServerData;
			base.OnStart ();
		}

		public void OnShowMailDetail (MailVO info)
		{
			mailVO = info;
			labTitle.text = mailVO.title;
			labContent.text = mailVO.content;
		}

		private void OnGetGoods (GameObject button)
		{
			CCMD61001 comm = new CCMD61001 ();
			comm.id = mailVO.id;
			SendDataToServer (CMD.CMD_61001, comm);
		}

		private void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch (cmd)
			{
			case CMD.CMD_61001 :
				Close();
				break;
			}
		}

		public override void OnClose (GameObject button)
		{
			NetManager.Instance.OnReceiveServerData -= this.OnReceiveServerData;
			base.OnClose(button);
		}
	}
}
