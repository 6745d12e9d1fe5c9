namespace BrateLix.Net.Command
{
	/// <summary>
	/// 公告: the reply to 15500 and 15501 (notices, chat), from the game server.
	/// </summary>
	public class SCMD15500 : BaseCommand
	{
	}
}
