using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 图鉴奖励: the collection awards of the gun goods_id.
	/// </summary>
	public class CCMD30004 : BaseCommand
	{
		public int goods_id;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("goods_id", goods_id.ToString ());
			return param;
		}
	}
}
