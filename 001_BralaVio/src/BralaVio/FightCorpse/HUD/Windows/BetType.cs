
// 押注类型

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Integer codes for the three bet currencies, numbered 0 to 2.
    /// </summary>
    public class BetType
    {
        public const int GOLD  = 0;     // 金币
        public const int CASH = 1;      // 代金券
        public const int LOVE = 2;     // 友谊币
    }
}
