using System.Collections;
using LitJson;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 无限挑战: the reply to 59001 and 59003, from the game server, and the login's key of the same
	/// name: challengeInfo, the player's challenge state: the floor he stands on (level), his best
	/// floor and his rank by it, and the tries left of max_num.
	/// </summary>
	public class SCMD59001 : BaseCommand
	{
		public int level;
		public int best;
		public int rank;
		public int num;
		public int max_num;
		
		public override void PaseData (JsonData data)
		{
			if(((IDictionary)data).Contains("challengeInfo")){
				JsonData info = data["challengeInfo"];
				level = ReadInt(info["level"]);
				best = ReadInt(info["best"]);
				rank = ReadInt(info["rank"]);
				num = ReadInt(info["num"]);
				max_num = ReadInt(info["max_num"]);
			}
		}
	}
}
