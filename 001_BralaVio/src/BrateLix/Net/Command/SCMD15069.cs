namespace BrateLix.Net.Command
{
	/// <summary>
	/// 物品: the reply to 15069; its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15069 : BaseCommand
	{
	}
}
