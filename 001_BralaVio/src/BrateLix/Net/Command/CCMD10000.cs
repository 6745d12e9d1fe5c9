using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 登录: logs in the local account's player.
	/// </summary>
	public class CCMD10000 : BaseCommand
	{
		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			return param;
		}
	}
}
