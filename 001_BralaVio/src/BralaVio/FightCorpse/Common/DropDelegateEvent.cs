/*
 * Defines the callback that receives the ItemVO of one drop.
 */
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.Common
{
    public delegate void DropDelegateEvent(ItemVO vo);
}
