/*
 * Delegate type for a callback that takes one int, the chosen model.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void SelFuBenModelDelegateEvent(int model);
}
