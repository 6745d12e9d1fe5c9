using LitJson;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 副本结算: the reply to 15305 (fight result): the score and stars sent, the exp and gold won,
	/// the player's level before and after; its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15305 : BaseCommand
	{
		public int score;
		public int star;
		public int exp;
		public int gold;
		public int oldLevel;
		public int newLevel;

		public override void PaseData (JsonData data)
		{
			score = ReadInt(data["score"]);
			star = ReadInt(data["star"]);
			exp = ReadInt(data["exp"]);
			gold = ReadInt(data["gold"]);
			oldLevel = ReadInt(data["old_level"]);
			newLevel = ReadInt(data["new_level"]);
		}
	}
}
