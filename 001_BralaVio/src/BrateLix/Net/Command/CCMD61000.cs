using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 签到: checks in for the reward id (year, month and day joined).
	/// </summary>
	public class CCMD61000 : BaseCommand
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
