using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 阅读任务: marks the player's task rows task_ids as read.
	/// </summary>
	public class CCMD15609 : BaseCommand
	{
		public List<int> task_ids = new List<int> ();

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("task_ids", string.Join (",", task_ids));
			return param;
		}
	}
}
