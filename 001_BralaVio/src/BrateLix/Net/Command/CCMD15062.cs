using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 强化装备: strengthens the goods gid, with materials and gold (type 0) or with cash.
	/// </summary>
	public class CCMD15062 : BaseCommand
	{
		public int gid;
		public int type;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("gid", gid.ToString ());
			param.Add ("type", type.ToString ());
			return param;
		}
	}
}
