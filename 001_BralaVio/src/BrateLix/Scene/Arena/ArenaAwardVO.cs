namespace BrateLix.Scene.Arena
{
    /// <summary>
    /// 竞技场排名奖励: what the ranks min_rank to max_rank are given at the settlement.
    /// </summary>
    public class ArenaAwardVO
    {
        public int min_rank;
        public int max_rank;
        public int honour;
        public int gold;
    }
}
