using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 添加好友: asks player uid to be a friend.
	/// </summary>
	public class CCMD15602 : BaseCommand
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
