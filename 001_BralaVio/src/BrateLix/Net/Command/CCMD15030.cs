using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 穿脱装备: equip 1 puts the goods gid on, any other value takes it off.
	/// </summary>
	public class CCMD15030 : BaseCommand
	{
		public int gid;
		public int equip;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("gid", gid.ToString ());
			param.Add ("equip", equip.ToString ());
			return param;
		}
	}
}
