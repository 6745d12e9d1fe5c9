namespace BrateLix.Net.Command
{
	/// <summary>
	/// 竞技场: the reply to 49004, from the game server.
	/// </summary>
	public class SCMD49004 : BaseCommand
	{
	}
}
