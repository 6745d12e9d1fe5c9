using System.Collections;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.Mail;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 邮件: the reply to 59002 and 61001. NetManager also reads the "mail" list of any reply
	/// through NPaseData.
	/// </summary>
	public class SCMD59002 : BaseCommand
	{
		public List<MailVO> mailList = new List<MailVO>();
		
		public override void PaseData (JsonData data)
		{
			NPaseData(data, false);
		}
		
		/// <summary>
		/// Reads the mails of the "mail" key, if it holds a list; the local server and the game
		/// server send the same fields.
		/// </summary>
		public void NPaseData (JsonData data, bool isLocal)
		{
			if(((IDictionary)data).Contains("mail")){
				JsonData mail = data["mail"];
				if(mail != null && mail.IsArray){
					for (int i = 0; i < mail.Count; i++) {
						MailVO mailVO = new MailVO();
						mailVO.id = ReadInt(mail[i]["id"]);
						mailVO.type = ReadInt(mail[i]["type"]);
						mailVO.title = ReadString(mail[i]["title"]);
						mailVO.content = ReadString(mail[i]["content"]);
						mailVO.award = ReadString(mail[i]["award"]);
						mailVO.state = ReadInt(mail[i]["state"]);
						mailVO.sendtime = ReadInt(mail[i]["sendtime"]);
						mailList.Add(mailVO);
					}
				}
			}
		}
	}
}
