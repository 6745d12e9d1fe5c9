using BrateLix.Net.Command;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Challenge
{
    /// <summary>
    /// 无限挑战管理: the player climbs floor after floor, each a fight against another player's
    /// record the server picks (59004); a win takes him a floor up, a loss back to the first.
    /// </summary>
    public class ChallengeManager : BaseManager
    {
        private static ChallengeManager _instance;

        /// <summary>
        /// Set when a challenge returns to the home, which then reopens the challenge window.
        /// </summary>
        public bool isBack;

        private SCMD59001 _challengeInfo;

        /// <summary>
        /// 对手 of the fight entered, and the fight's id, from the 59004 reply.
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

        /// <summary>
        /// 挑战状态 (59001)
        /// </summary>
        public void GetChallengeInfo()
        {
            SendDataToServer(CMD.CMD_59001);
        }

        /// <summary>
        /// 开始挑战: the next floor's opponent (59004).
        /// </summary>
        public void StartChallenge()
        {
            SendDataToServer(CMD.CMD_59004);
        }

        /// <summary>
        /// 战斗结束: tells the server the outcome of the fight entered (59003); its reply, the new
        /// state, takes the player back to the home, which reopens the challenge window.
        /// </summary>
        public void SendFightResult(bool isWin)
        {
            CCMD49004 data = new CCMD49004();
            data.arena_id = challenge_Id;
            data.win = isWin ? 1 : 0;
            SendDataToServer(CMD.CMD_59003, data);
        }

        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_59001:
                    UpdateChallengeInfo((SCMD59001)data);
                    break;
                case CMD.CMD_59003:
                    UpdateChallengeInfo((SCMD59001)data);
                    OtherPlayerBaseVO = null;
                    isBack = true;
                    SceneManager.Instance.EnterHomeScence();
                    break;
            }
        }
    }
}
