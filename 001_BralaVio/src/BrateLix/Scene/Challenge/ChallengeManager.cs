using BrateLix.Net.Command;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Challenge
{
    /// <summary>
    /// 无限挑战管理: the player climbs floor after floor, each a fight against another player's
    /// record the server picks (59004); a win takes him a floor up, a loss back to the first.
    /// </summary>
    public class ChallengeManager
    {
        private static ChallengeManager _instance;

        /// <summary>
        /// Set when a challenge returns to the home, which then reopens the challenge window.
        /// </summary>
        public bool isBack;

        private SCMD59001 _challengeInfo;

        /// <summary>
        /// 对手 of the fight entered, and the fight's id, from the 59004 reply; the challenge fight's
        /// end tells the server its outcome under that id (59003).
        /// </summary>
        public PlayerBaseVo OtherPlayerBaseVO;
        public int challenge_Id;

        public static ChallengeManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ChallengeManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The player's challenge state, from the login reply or the last 59001/59003; null before.
        /// </summary>
        public SCMD59001 ChallengeInfo
        {
            get { return _challengeInfo; }
        }

        /// <summary>
        /// The player's challenge state, as the login reply brings it.
        /// </summary>
        public void UpdateChallengeInfo(SCMD59001 data)
        {
            _challengeInfo = data;
        }
    }
}
