using System.Collections;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.VO.Friend;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 好友: the reply to 15600 to 15605, from the game server. type is a FriendDataType and
	/// userList the players of that list.
	/// </summary>
	public class SCMD15600 : BaseCommand
	{
		public int type;
		public List<FriendVO> userList = new List<FriendVO>();
		
		public override void PaseData (JsonData data)
		{
			if(((IDictionary)data).Contains("type")){
				type = ReadInt(data["type"]);
			}
			if(((IDictionary)data).Contains("userList")){
				JsonData list = data["userList"];
				for (int i = 0; i < list.Count; i++) {
					FriendVO friendVO = new FriendVO();
					friendVO.player_id = ReadInt(list[i]["id"]);
					friendVO.nickname = ReadString(list[i]["nickname"]);
					friendVO.sex = ReadInt(list[i]["sex"]);
					friendVO.level = ReadInt(list[i]["level"]);
					friendVO.arena_score = ReadInt(list[i]["arena_score"]);
					userList.Add(friendVO);
				}
			}
		}
	}
}
