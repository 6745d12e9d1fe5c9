using System.Collections;
using LitJson;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 竞技场: the reply to 49002 and 59004, from the game server: the opponent's record (userinfo)
	/// and the id of the fight it starts.
	/// </summary>
	public class SCMD49002 : BaseCommand
	{
		public PlayerBaseVo userInfo;
		public int arena_id;
		
		public override void PaseData (JsonData data)
		{
			userInfo = PaseUserInfo(data);
			if(((IDictionary)data).Contains("arena_id")){
				arena_id = ReadInt(data["arena_id"]);
			}
		}
	}
}
