using System.Collections;
using LitJson;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 创建角色: the reply to 10003. A refused name comes back with only an info message, so
	/// nickname stays empty.
	/// </summary>
	public class SCMD10003 : BaseCommand
	{
		public string nickname = string.Empty;
		
		public override void PaseData (JsonData data)
		{
			if(((IDictionary)data).Contains("nickname")){
				nickname = ReadString(data["nickname"]);
			}
		}
	}
}
