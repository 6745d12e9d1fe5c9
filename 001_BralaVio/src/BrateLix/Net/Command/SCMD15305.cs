namespace BrateLix.Net.Command
{
	/// <summary>
	/// 副本结算: the reply to 15305 (fight result); its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15305 : BaseCommand
	{
	}
}
