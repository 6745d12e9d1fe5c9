namespace BrateLix.Scene.VO.TuJian
{
    /// <summary>
    /// TuJianVO.status: the player's state of one collection award (player_tujian status).
    /// </summary>
    public class TUJIAN_STATUS
    {
        /// <summary>
        /// 不存在
        /// </summary>
        public static int CLOSE = 0;
        /// <summary>
        /// 待领取
        /// </summary>
        public static int OPEN = 1;
        /// <summary>
        /// 领取过了
        /// </summary>
        public static int AWARD = 2;
    }
}
