namespace BrateLix.Scene.VO.Challenge
{
    /// <summary>
    /// left_times, sum_times and total_times are separate fields; nothing here keeps them
    /// consistent. Times are plain ints with no unit stated.
    /// </summary>
    public class PlayerChallengeInfoVO
    {
        /// <summary>
        /// 剩余次数
        /// </summary>
        public int left_times;
        /// <summary>
        /// 已挑战次数
        /// </summary>
        public int sum_times;
        /// <summary>
        /// 通关波数
        /// </summary>
        public int wave;
        /// <summary>
        /// 当前获得积分
        /// </summary>
        public int score;
        /// <summary>
        /// 最大挑战次数
        /// </summary>
        public int total_times;
        /// <summary>
        /// 恢复时间
        /// </summary>
        public int restore_time;
        /// <summary>
        /// 上次开始时间
        /// </summary>
        public int last_time;
        /// <summary>
        /// 排名
        /// </summary>
        public int rank;
    }
}
