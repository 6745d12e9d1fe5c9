using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 获取账号: the account of this device (code 9000); idfa is the device id.
	/// </summary>
	public class CCMD90000 : BaseCommand
	{
		public string idfa = string.Empty;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("idfa", idfa);
			return param;
		}
	}
}
