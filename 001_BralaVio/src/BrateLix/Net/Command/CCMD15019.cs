using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 购买商品: buys shop row id, with honour (type 1) or cash (type 2).
	/// </summary>
	public class CCMD15019 : BaseCommand
	{
		public int type;
		public int id;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("type", type.ToString ());
			param.Add ("id", id.ToString ());
			return param;
		}
	}
}
