using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Arena
{
    /// <summary>
    /// 竞技场管理: the player's arena state; the challenge counters come with the server's replies.
    /// </summary>
    public class ArenaManager : BaseManager
    {
        private static ArenaManager _instance;

        /// <summary>
        /// 剩余挑战次数 and the seconds until the next one is restored.
        /// </summary>
        public int challenge_num;
        public int challenge_time;

        /// <summary>
        /// Set when a fight returns to the home, which then reopens the arena window.
        /// </summary>
        public bool isBack;

        /// <summary>
        /// 排名奖励, the seconds an arena fight lasts and the seconds until the challenge list can
        /// be refreshed, from the last 49003.
        /// </summary>
        public List<ArenaAwardVO> arenaRankAwardList = new List<ArenaAwardVO>();
        public int fightTime;
        public int freshTime;

        /// <summary>
        /// 对手 of the fight entered, and the fight's id, from the 49002 reply; the arena fight's
        /// end tells the server its outcome under that id (49004).
        /// </summary>
        public PlayerBaseVo OtherPlayerBaseVO;
        public int arena_Id;

        public static ArenaManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ArenaManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 竞技场排名: the lists, timers and the player's rank (49003).
        /// </summary>
        public void GetArenaRank()
        {
            SendDataToServer(CMD.CMD_49003);
        }

        /// <summary>
        /// 刷新挑战列表 (49006)
        /// </summary>
        public void FreshChallengeList()
        {
            SendDataToServer(CMD.CMD_49006);
        }
    }
}
