/*
 * Delegate type for a callback with no arguments and no result.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void ShowHomeWinDelegateEvent();
}
