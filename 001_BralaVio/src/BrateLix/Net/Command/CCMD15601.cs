using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 搜索好友: asks the game server for the players whose name or id matches keyword.
	/// </summary>
	public class CCMD15601 : BaseCommand
	{
		public string keyword = string.Empty;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("keyword", keyword);
			return param;
		}
	}
}
