using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 公告: asks the game server for the notices after the last message id it sent (type 1).
	/// </summary>
	public class CCMD15500 : BaseCommand
	{
		public int type;
		public int id;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("type", type.ToString ());
			param.Add ("id", id.ToString ());
			return param;
		}
	}
}
