using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 发送聊天: sends a message to the game server's chat, with the goods it shows (JSON); type is
	/// its ChatType.
	/// </summary>
	public class CCMD15501 : BaseCommand
	{
		public int type;
		public string content = string.Empty;
		public string goodsinfo = string.Empty;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("type", type.ToString ());
			param.Add ("content", content);
			param.Add ("goodsinfo", goodsinfo);
			return param;
		}
	}
}
