using System.Collections;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.Chat.Model.Vo;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 公告: the reply to 15500 and 15501 (notices, chat), from the game server: the messages after
	/// the last one the player has (message), oldest first.
	/// </summary>
	public class SCMD15500 : BaseCommand
	{
		public List<ChatVo> chatList = new List<ChatVo>();
		
		public override void PaseData (JsonData data)
		{
			if(((IDictionary)data).Contains("message")){
				JsonData list = data["message"];
				for (int i = 0; i < list.Count; i++) {
					ChatVo chatVo = new ChatVo();
					chatVo.id = ReadInt(list[i]["id"]);
					chatVo.uid = ReadInt(list[i]["uid"]);
					chatVo.nickname = ReadString(list[i]["nickname"]);
					chatVo.type = ReadInt(list[i]["type"]);
					chatVo.content = ReadString(list[i]["content"]);
					chatVo.time = ReadInt(list[i]["time"]);
					chatVo.goodsinfo = ReadString(list[i]["goodsinfo"]);
					chatList.Add(chatVo);
				}
			}
		}
	}
}
