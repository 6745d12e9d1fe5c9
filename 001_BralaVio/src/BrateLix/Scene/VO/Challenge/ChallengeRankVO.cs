namespace BrateLix.Scene.VO.Challenge
{
    /// <summary>
    /// One ranking row; nothing here orders rows by wave.
    /// </summary>
    public class ChallengeRankVO
    {
        /// <summary>
        /// 玩家编号
        /// </summary>
        public int player_id;
        /// <summary>
        /// 玩家名字
        /// </summary>
        public string nickname;
        /// <summary>
        /// 通关波数
        /// </summary>
        public int wave;
    }
}
