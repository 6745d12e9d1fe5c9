namespace BrateLix.Net.Command
{
	/// <summary>
	/// 竞技场: the reply to 49003, 49006 and 49007, from the game server.
	/// </summary>
	public class SCMD49003 : BaseCommand
	{
	}
}
