/*
 * Pairs a rank with its award, both kept as strings.
 */
namespace BrateLix.Scene.VO.Challenge
{
    public class ChallengeRankAwardVO
    {
        public string rank;
        public string award;
    }
}
