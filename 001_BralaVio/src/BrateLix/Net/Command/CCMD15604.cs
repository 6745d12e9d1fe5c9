using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 删除好友: ends the friendship with player uid.
	/// </summary>
	public class CCMD15604 : BaseCommand
	{
		public int uid;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("uid", uid.ToString ());
			return param;
		}
	}
}
