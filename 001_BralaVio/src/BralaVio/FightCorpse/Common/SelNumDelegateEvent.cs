/*
 * A callback that receives one integer, named num.
 */
namespace BralaVio.FightCorpse.Common
{
    public delegate void SelNumDelegateEvent(int num);
}
