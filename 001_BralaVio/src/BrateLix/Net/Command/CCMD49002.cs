using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 竞技场挑战: challenges player uid; a revenge also names the fight fid it answers.
	/// </summary>
	public class CCMD49002 : BaseCommand
	{
		public int uid;
		public int fid;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("uid", uid.ToString ());
			param.Add ("fid", fid.ToString ());
			return param;
		}
	}
}
