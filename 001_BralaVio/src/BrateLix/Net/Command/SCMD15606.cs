using LitJson;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 玩家信息: the reply to 15606, another player's record (userinfo), from the game server.
	/// </summary>
	public class SCMD15606 : BaseCommand
	{
		public PlayerBaseVo userInfo;
		
		public override void PaseData (JsonData data)
		{
			userInfo = PaseUserInfo(data);
		}
	}
}
