using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 商店物品: asks for the shop's goods.
	/// </summary>
	public class CCMD15018 : BaseCommand
	{
		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			return param;
		}
	}
}
