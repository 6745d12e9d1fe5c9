using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 玩家信息: asks the game server for player uid's record; type 1 is a friend taken into a fight.
	/// </summary>
	public class CCMD15606 : BaseCommand
	{
		public int uid;
		public int type;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("uid", uid.ToString ());
			param.Add ("type", type.ToString ());
			return param;
		}
	}
}
