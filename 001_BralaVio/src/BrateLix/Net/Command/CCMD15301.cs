using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 武器装配: type 1 fits the part pid into hole hole_num of the weapon gid, any other value takes
	/// it out.
	/// </summary>
	public class CCMD15301 : BaseCommand
	{
		public int gid;
		public int pid;
		public int hole_num;
		public int type;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("gid", gid.ToString ());
			param.Add ("pid", pid.ToString ());
			param.Add ("hole_num", hole_num.ToString ());
			param.Add ("type", type.ToString ());
			return param;
		}
	}
}
