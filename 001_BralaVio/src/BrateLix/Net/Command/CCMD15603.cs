using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 好友申请: type 0 marks the applications as seen, 1 accepts and 2 refuses the one of player uid.
	/// </summary>
	public class CCMD15603 : BaseCommand
	{
		public int type;
		public int uid;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("type", type.ToString ());
			param.Add ("uid", uid.ToString ());
			return param;
		}
	}
}
