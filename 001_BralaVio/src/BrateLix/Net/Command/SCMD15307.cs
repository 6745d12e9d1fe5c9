namespace BrateLix.Net.Command
{
	/// <summary>
	/// 分解: the reply to 15306 (sell, decompose); its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15307 : BaseCommand
	{
	}
}
