using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 获取好友列表: asks the game server for the players of list type (a FriendDataType).
	/// </summary>
	public class CCMD15600 : BaseCommand
	{
		public int type;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("type", type.ToString ());
			return param;
		}
	}
}
