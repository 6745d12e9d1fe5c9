using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 合成: composes num times from the material goods id.
	/// </summary>
	public class CCMD15307 : BaseCommand
	{
		public int id;
		public int num;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("id", id.ToString ());
			param.Add ("num", num.ToString ());
			return param;
		}
	}
}
