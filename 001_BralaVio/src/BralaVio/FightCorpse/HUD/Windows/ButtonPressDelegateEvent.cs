/*
 * A callback that receives a button's state as a pressed flag.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void ButtonPressDelegateEvent(bool pressed);
}
