using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 领取任务奖励: task_id is the player's task row id.
	/// </summary>
	public class CCMD15608 : BaseCommand
	{
		public int task_id;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("task_id", task_id.ToString ());
			return param;
		}
	}
}
