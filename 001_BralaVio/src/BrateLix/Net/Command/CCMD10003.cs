using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 创建角色: creates the player with the chosen career, sex and nickname.
	/// </summary>
	public class CCMD10003 : BaseCommand
	{
		public int accid;
		public string accname = string.Empty;
		public int career;
		public int sex;
		public string nickName = string.Empty;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("accid", accid.ToString ());
			param.Add ("accname", accname);
			param.Add ("career", career.ToString ());
			param.Add ("sex", sex.ToString ());
			param.Add ("nickName", nickName);
			return param;
		}
	}
}
