/*
 * Keeps the client's mail list in memory, keyed by mail id, and merges server packets into it.
 * MailType and MailState hold the integer codes for mail type and state. Command 59002 is routed
 * to UpdateMailList, which merges; ResetMailList replaces the whole list, and a duplicate id
 * within its packet makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.LocalData;

namespace BrateLix.Scene.Mail
{
	public class MailType
	{
		public const int SYSTEM = 1;
		public const int FRIEND = 2;
	}
	public class MailState
	{
		public const int NEW = 1;
		public const int AWARD = 2;
	}
	public class MailManager : BaseManager
	{
		public static MailManager _instance = null;

		public static MailManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new MailManager();
				}
				return _instance;
			}
		}

		public Dictionary<int, MailVO> mailList = new Dictionary<int, MailVO>();

		public override void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
				case 59002:
					UpdateMailList((SCMD59002)data);
					break;
			}
		}

		public void ResetMailList(SCMD59002 data)
		{
			mailList.Clear();
			foreach (MailVO mail in data.mailList)
			{
				mailList.Add(mail.id, mail);
			}
		}

		public void UpdateMailList(SCMD59002 data)
		{
			foreach (MailVO mail in data.mailList)
			{
				if (mailList.ContainsKey(mail.id))
				{
					// A mail already held whose incoming state is AWARD is dropped, while a new id
					// is added whatever its state.
					if (mail.state == MailState.AWARD)
					{
						mailList.Remove(mail.id);
					}
					else
					{
						mailList[mail.id] = mail;
					}
				}
				else
				{
					mailList.Add(mail.id, mail);
				}
			}


		}

	}
}
