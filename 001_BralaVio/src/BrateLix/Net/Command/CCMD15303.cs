using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 技能升级: upgrades the player's skill id by one level.
	/// </summary>
	public class CCMD15303 : BaseCommand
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
