using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 领取邮件奖励: the award of mail id, or of every mail for -1.
	/// </summary>
	public class CCMD61001 : BaseCommand
	{
		public int id;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("id", id.ToString ());
			return param;
		}
	}
}
