using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 出售/分解: type 2 decomposes the goods of goodsIdList, any other value sells goodsNumList of
	/// each.
	/// </summary>
	public class CCMD15306 : BaseCommand
	{
		public int type;
		public List<int> goodsIdList = new List<int> ();
		public List<int> goodsNumList = new List<int> ();

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("type", type.ToString ());
			param.Add ("goodsIdList", string.Join (",", goodsIdList));
			param.Add ("goodsNumList", string.Join (",", goodsNumList));
			return param;
		}
	}
}
