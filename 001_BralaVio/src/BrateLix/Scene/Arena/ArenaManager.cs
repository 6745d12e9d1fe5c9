namespace BrateLix.Scene.Arena
{
    /// <summary>
    /// 竞技场管理: the player's arena state; the challenge counters come with the server's replies.
    /// </summary>
    public class ArenaManager : BaseManager
    {
        private static ArenaManager _instance;

        /// <summary>
        /// 今日已挑战次数 and the time of the last challenge.
        /// </summary>
        public int challenge_num;
        public int challenge_time;

        /// <summary>
        /// Set when a fight returns to the home, which then reopens the arena window.
        /// </summary>
        public bool isBack;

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
    }
}
