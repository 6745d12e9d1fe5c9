using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 精炼装备: polishes the goods gid with material (type 1) or cash (type 2); type 3 keeps the last
	/// roll.
	/// </summary>
	public class CCMD15130 : BaseCommand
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
