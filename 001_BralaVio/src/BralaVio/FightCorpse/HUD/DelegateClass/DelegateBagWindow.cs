/*
 * Lets the bag window and the panels around it talk without holding references to each other.
 * There are five hooks: type change, item picked on the body, item picked in the bag, window
 * hidden and window shown. Each hook has an Add, a Remove and a Run method. Running a hook with no
 * subscribers does nothing.
 */
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary>
    /// A process-wide holder of the bag window's callbacks, for the panels and windows that work
    /// with it; subscribers have to remove themselves.
    /// </summary>
    public class DelegateBagWindow
    {
        public delegate void BagEvent();
        public delegate void BagItemEvent(EquipVO item);

        private static readonly DelegateBagWindow _instance = new DelegateBagWindow();
        public static DelegateBagWindow Instance { get { return _instance; } }

        /// <summary>
        /// These are private fields, not events, so callers can reach them only through the Add,
        /// Remove and Run methods below.
        /// </summary>
        BagEvent changeType;
        BagItemEvent selOnBody;
        BagItemEvent selInBag;
        BagEvent hideWin;
        BagEvent showWin;

        public void AddToChangeType(BagEvent fun)
        {
            // Delegates are multicast: a handler added twice runs twice, and each Remove takes
            // away one copy.
            changeType += fun;
        }

        public void RemoveToChangeType(BagEvent fun)
        {
            changeType -= fun;
        }

        public void RunChangeType()
        {
            if (changeType != null)
            {
                // Handlers run in the order they were added, and an exception in one stops the
                // rest.
                changeType();
            }
        }

        public void AddToSelOnBody(BagItemEvent fun)
        {
            selOnBody += fun;
        }

        public void RemoveToSelOnBody(BagItemEvent fun)
        {
            selOnBody -= fun;
        }

        /// <summary>
        /// The item is handed on as given, so handlers must cope with whatever the caller passes,
        /// null included.
        /// </summary>
        public void RunSelOnBody(EquipVO item)
        {
            if (selOnBody != null)
            {
                selOnBody(item);
            }
        }

        public void AddToSelInBag(BagItemEvent fun)
        {
            selInBag += fun;
        }

        public void RemoveInSelInBag(BagItemEvent fun)
        {
            selInBag -= fun;
        }

        public void RunSelInBag(EquipVO item)
        {
            if (selInBag != null)
            {
                selInBag(item);
            }
        }

        public void AddHideWin(BagEvent fun)
        {
            hideWin += fun;
        }

        public void RemoveHideWin(BagEvent fun)
        {
            hideWin -= fun;
        }

        public void RunHideWin()
        {
            if (hideWin != null)
            {
                hideWin();
            }
        }

        public void AddShowWin(BagEvent fun)
        {
            showWin += fun;
        }

        public void RemoveShowWin(BagEvent fun)
        {
            showWin -= fun;
        }

        public void RunShowWin()
        {
            if (showWin != null)
            {
                showWin();
            }
        }
    }
}
