namespace BrateLix.Net.Command
{
	/// <summary>
	/// 物品: the reply to 30002, from the game server.
	/// </summary>
	public class SCMD30002 : BaseCommand
	{
	}
}
