using BrateLix.Net.Command;

namespace BrateLix.Scene.Challenge
{
    /// <summary>
    /// 无限挑战管理
    /// </summary>
    public class ChallengeManager
    {
        private static ChallengeManager _instance;

        /// <summary>
        /// Set when a challenge returns to the home, which then reopens the challenge window.
        /// </summary>
        public bool isBack;

        private SCMD59001 _challengeInfo;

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
        /// The player's challenge state, as the login reply brings it.
        /// </summary>
        public void UpdateChallengeInfo(SCMD59001 data)
        {
            _challengeInfo = data;
        }
    }
}
