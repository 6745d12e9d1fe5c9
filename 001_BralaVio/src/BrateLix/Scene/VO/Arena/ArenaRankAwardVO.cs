/*
 * Pairs a rank with its award, both kept as strings.
 */
namespace BrateLix.Scene.VO.Arena
{
    public class ArenaRankAwardVO
    {
        public string rank;
        public string award;
    }
}
