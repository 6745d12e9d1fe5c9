using LitJson;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 装备: the reply to 15030 (equip, unequip); its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15030 : BaseCommand
	{
		// 1 穿上, 2 脱下
		public int type;
		public int id;
		// 换下的装备, 0 when none
		public int oldId;

		public override void PaseData(JsonData data)
		{
			type = ReadInt(data["type"]);
			id = ReadInt(data["id"]);
			oldId = ReadInt(data["oldId"]);
		}
	}
}
