using System.Collections;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.VO;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 版本检查: the reply to 20001, from the game server: its version and its server list when it
	/// has one. With no server the reply is "{}", the version empty and the list too.
	/// </summary>
	public class SCMD20001 : BaseCommand
	{
		public string version = string.Empty;
		public List<ServerInfoVo> serverList = new List<ServerInfoVo>();
		
		public override void PaseData (JsonData data)
		{
			if(((IDictionary)data).Contains("version")){
				version = ReadString(data["version"]);
			}
			if(((IDictionary)data).Contains("serverlist")){
				JsonData list = data["serverlist"];
				for (int i = 0; i < list.Count; i++) {
					ServerInfoVo server = new ServerInfoVo();
					server.id = ReadInt(list[i]["id"]);
					server.name = ReadString(list[i]["name"]);
					server.state = ReadInt(list[i]["state"]);
					server.isnew = ReadInt(list[i]["isnew"]);
					serverList.Add(server);
				}
			}
		}
	}
}
