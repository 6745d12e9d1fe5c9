namespace BrateLix.Net.Command
{
	/// <summary>
	/// 登录: the reply to 10000 (login). The player, goods, skills, tasks, maps and session id are read by BaseCommand.CommonInfo; NetManager reads the rest.
	/// </summary>
	public class SCMD10000 : BaseCommand
	{
	}
}
