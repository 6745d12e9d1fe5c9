using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 领取宝箱: opens the box code given on entering the map.
	/// </summary>
	public class CCMD30005 : BaseCommand
	{
		public string code = string.Empty;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("code", code);
			return param;
		}
	}
}
