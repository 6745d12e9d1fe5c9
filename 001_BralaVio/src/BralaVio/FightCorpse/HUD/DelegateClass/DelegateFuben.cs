namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary>
    /// A process-wide holder of the dungeon panels' callbacks: RunClose tells that a dungeon
    /// panel has closed.
    /// </summary>
    public class DelegateFuben
    {
        public delegate void FubenEvent();

        private static readonly DelegateFuben _instance = new DelegateFuben();
        public static DelegateFuben Instance { get { return _instance; } }

        FubenEvent close;

        public void RunClose()
        {
            if (close != null)
            {
                close();
            }
        }
    }
}
