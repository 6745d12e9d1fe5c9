using System.Collections;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.Arena;
using BrateLix.Scene.VO.Friend;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 竞技场: the reply to 49003, 49006 and 49007, from the game server: the players to challenge,
	/// the rank list and the fight records, the rank awards, the seconds a fight lasts (fightTime)
	/// and until the next refresh (freshTime), and the player's rank, score and honour. The
	/// challenge counters come in the shared part (BaseCommand.PaseArenaNum).
	/// </summary>
	public class SCMD49003 : BaseCommand
	{
		public List<FriendVO> challengeList = new List<FriendVO>();
		public List<FriendVO> rankList = new List<FriendVO>();
		public List<FriendVO> fightList = new List<FriendVO>();
		public List<ArenaAwardVO> areanRankAwardList = new List<ArenaAwardVO>();
		public int fightTime;
		public int freshTime;
		public int arena_rank;
		public int arena_score;
		public int honour;
		
		public override void PaseData (JsonData data)
		{
			PaseArenaList(data, "challengeList", challengeList);
			PaseArenaList(data, "rankList", rankList);
			PaseArenaList(data, "fightList", fightList);
			if(((IDictionary)data).Contains("awardList")){
				JsonData list = data["awardList"];
				for (int i = 0; i < list.Count; i++) {
					ArenaAwardVO awardVO = new ArenaAwardVO();
					awardVO.min_rank = ReadInt(list[i]["min_rank"]);
					awardVO.max_rank = ReadInt(list[i]["max_rank"]);
					awardVO.honour = ReadInt(list[i]["honour"]);
					awardVO.gold = ReadInt(list[i]["gold"]);
					areanRankAwardList.Add(awardVO);
				}
			}
			if(((IDictionary)data).Contains("fightTime")){
				fightTime = ReadInt(data["fightTime"]);
			}
			if(((IDictionary)data).Contains("freshTime")){
				freshTime = ReadInt(data["freshTime"]);
			}
			if(((IDictionary)data).Contains("arena_rank")){
				arena_rank = ReadInt(data["arena_rank"]);
				arena_score = ReadInt(data["arena_score"]);
				honour = ReadInt(data["honour"]);
			}
		}

		// A list of players: player_id is "uid", and a fight record's id is the fight's.
		private void PaseArenaList(JsonData data, string key, List<FriendVO> userList)
		{
			if(((IDictionary)data).Contains(key)){
				JsonData list = data[key];
				for (int i = 0; i < list.Count; i++) {
					FriendVO friendVO = new FriendVO();
					friendVO.id = ReadInt(list[i]["id"]);
					friendVO.player_id = ReadInt(list[i]["uid"]);
					friendVO.nickname = ReadString(list[i]["nickname"]);
					friendVO.sex = ReadInt(list[i]["sex"]);
					friendVO.level = ReadInt(list[i]["level"]);
					friendVO.arena_score = ReadInt(list[i]["arena_score"]);
					friendVO.state = ReadInt(list[i]["state"]);
					friendVO.win = ReadInt(list[i]["win"]);
					userList.Add(friendVO);
				}
			}
		}
	}
}
