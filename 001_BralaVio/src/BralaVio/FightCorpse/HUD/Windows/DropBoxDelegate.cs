/*
 * Holds one multicast delegate that callers add functions to and remove them from; Run calls every
 * added function in the order they were added and does nothing when none is added. The static
 * Instance is a DOverDelegate created on first access.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 掉落箱的统一委托类
    /// </summary>
    public class DropBoxDelegate
    {
        private static DOverDelegate _instance = null;
        public static DOverDelegate Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DOverDelegate();
                }
                return _instance;
            }
        }

        public delegate void DropDelegate();
        private DropDelegate _doDelegate;

        public void Add(DropDelegate fun)
        {
            _doDelegate += fun;
        }

        public void Remove(DropDelegate fun)
        {
            _doDelegate -= fun;
        }

        public void Run()
        {
            if (_doDelegate != null)
            {
                _doDelegate();
            }
        }
    }
}
