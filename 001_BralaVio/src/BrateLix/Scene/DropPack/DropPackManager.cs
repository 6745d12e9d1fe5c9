/*
 * Lazily created shared manager that declares no members of its own; its behavior, including the
 * Initialize call GameManager makes, comes from BaseManager.
 */
using BrateLix.Scene.BackPack;

namespace BrateLix.Scene.DropPack
{
    public class DropPackManager:BaseManager
    {
        private static DropPackManager _instance;

        public DropPackManager()
        {

        }

        public static DropPackManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DropPackManager();
                }
                return _instance;
            }
        }
    }
}
