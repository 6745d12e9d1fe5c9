namespace BrateLix.Net.Command
{
	/// <summary>
	/// 商店: the reply to 15018 and 15019; its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15018 : BaseCommand
	{
	}
}
