/*
 * Builds the request for buying a gift pack: paramData turns its one id field into a single-entry
 * string map.
 */
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 购买礼包: gift pack id.
	/// </summary>
	public class CCMD30007 : BaseCommand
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
