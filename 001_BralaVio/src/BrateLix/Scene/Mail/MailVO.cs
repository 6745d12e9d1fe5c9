
/*
 * Plain data record for one mail, matched by id in MailManager.
 */
namespace BrateLix.Scene.Mail
{
	public class MailVO
	{
		public int id;
		public int type;
		public string title;
		public string content;
		public string award;
		public int state;
		public int sendtime;
	}
}
