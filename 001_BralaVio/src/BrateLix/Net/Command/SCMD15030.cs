namespace BrateLix.Net.Command
{
	/// <summary>
	/// 装备: the reply to 15030 (equip, unequip); its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15030 : BaseCommand
	{
	}
}
