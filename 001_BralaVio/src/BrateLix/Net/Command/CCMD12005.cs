using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 进入场景: enters map mapId of city cityId at difficulty model (1..3); friendId is the friend
	/// taken along.
	/// </summary>
	public class CCMD12005 : BaseCommand
	{
		public int cityId;
		public int mapId;
		public int model;
		public int friendId;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("cityId", cityId.ToString ());
			param.Add ("mapId", mapId.ToString ());
			param.Add ("model", model.ToString ());
			param.Add ("friendId", friendId.ToString ());
			return param;
		}
	}
}
