/*
 * Holds one player id and, through paramData, turns it into the command's only request parameter,
 * keyed "uid".
 */
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 赠送爱心: gives friend uid love.
	/// </summary>
	public class CCMD15605 : BaseCommand
	{
		public int uid;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			// When uid was never set, it keeps its default of 0 and is sent as "0".
			param.Add ("uid", uid.ToString ());
			return param;
		}
	}
}
