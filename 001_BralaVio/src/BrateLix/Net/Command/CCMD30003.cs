using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 副本星级奖励: the award of city cityId for star stars.
	/// </summary>
	public class CCMD30003 : BaseCommand
	{
		public int cityId;
		public int star;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("cityId", cityId.ToString ());
			param.Add ("star", star.ToString ());
			return param;
		}
	}
}
