namespace BrateLix.Net.Command
{
	/// <summary>
	/// 任务: the reply to 15607; its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15607 : BaseCommand
	{
	}
}
