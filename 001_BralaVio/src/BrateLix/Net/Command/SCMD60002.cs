namespace BrateLix.Net.Command
{
	/// <summary>
	/// 账号: the reply to 60002; its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD60002 : BaseCommand
	{
	}
}
