namespace BrateLix.Net.Command
{
	/// <summary>
	/// 无限挑战: the reply to 59001 and 59003, from the game server.
	/// </summary>
	public class SCMD59001 : BaseCommand
	{
	}
}
