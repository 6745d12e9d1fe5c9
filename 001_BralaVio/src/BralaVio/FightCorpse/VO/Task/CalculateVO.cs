namespace BralaVio.FightCorpse.VO.Task
{
    /// <summary>
    /// 副本结算: the score and the stars (0-3) a fight earned, sent with 15305.
    /// </summary>
    public class CalculateVO
    {
        public int score;
        public int star;
    }
}
