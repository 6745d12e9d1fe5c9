using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 关卡完成: the result of a map; goods_str lists the ids of the drops picked up, separated by '|'.
	/// </summary>
	public class CCMD15305 : BaseCommand
	{
		public int cityId;
		public int mapId;
		public int areaId;
		public int score;
		public int star;
		public int level;
		public int monster_num;
		public string goods_str = string.Empty;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("cityId", cityId.ToString ());
			param.Add ("mapId", mapId.ToString ());
			param.Add ("areaId", areaId.ToString ());
			param.Add ("score", score.ToString ());
			param.Add ("star", star.ToString ());
			param.Add ("level", level.ToString ());
			param.Add ("monster_num", monster_num.ToString ());
			param.Add ("goods_str", goods_str);
			return param;
		}
	}
}
