using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 竞技场结果: the end of arena fight arena_id (49004), or of endless challenge fight arena_id
	/// (59003); win is 1 when the player won.
	/// </summary>
	public class CCMD49004 : BaseCommand
	{
		public int arena_id;
		public int win;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("arena_id", arena_id.ToString ());
			param.Add ("win", win.ToString ());
			return param;
		}
	}
}
