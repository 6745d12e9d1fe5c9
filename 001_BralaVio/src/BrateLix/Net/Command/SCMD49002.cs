namespace BrateLix.Net.Command
{
	/// <summary>
	/// 竞技场: the reply to 49002 and 59004, from the game server.
	/// </summary>
	public class SCMD49002 : BaseCommand
	{
	}
}
