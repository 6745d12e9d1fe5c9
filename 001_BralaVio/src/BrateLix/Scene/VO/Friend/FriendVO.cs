using System;

namespace BrateLix.Scene.VO.Friend
{
    /// <summary>
    /// A friend, a recommended player or an application. flight_time is the local time from which
    /// the friend can join a fight again. In the arena's lists it is an opponent, and in its fight
    /// records id is the fight and win its outcome.
    /// </summary>
    public class FriendVO
    {
        public int player_id;
        public string nickname = string.Empty;
        public int sex;
        public int level;
        public int arena_score;
        public DateTime flight_time;
        public int state;
        public int id;
        public int win;
    }
}
