using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 充值: the paid cash shop row id with the payment's key and signature.
	/// </summary>
	public class CCMD30000 : BaseCommand
	{
		public int id;
		public string paykey = string.Empty;
		public string security = string.Empty;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("id", id.ToString ());
			param.Add ("paykey", paykey);
			param.Add ("security", security);
			return param;
		}
	}
}
