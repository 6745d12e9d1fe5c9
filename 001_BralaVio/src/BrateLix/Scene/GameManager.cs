/*
 * Eagerly created singleton whose Initialize starts the scene, task, bag, friend, shop, drop pack,
 * chat and arena managers in that fixed order. UnInitialize shuts down only SceneManager.
 */
using BrateLix.Scene.Task;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Shop;
using BrateLix.Scene.DropPack;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Arena;

namespace BrateLix.Scene
{
    public class GameManager
    {
        public GameManager() { }
        /// <summary>
        /// Built when the type is first used, so Instance never returns null.
        /// </summary>
        private static readonly GameManager _instance = new GameManager();

        public static GameManager Instance
        {
            get { return _instance; }
        }

        public void Initialize()
        {
            SceneManager.Instance.Initialize();
            TaskManager.Instance.Initialize();
            BagPackManager.Instance.Initialize();
            FriendManager.Instance.Initialize();
            ShopManager.Instance.Initialize();
            DropPackManager.Instance.Initialize();
            ChatManager.Instance.Initialize();
            ArenaManager.Instance.Initialize();

            
        }

        public void UnInitialize()
        {
            SceneManager.Instance.UnInitialize();
        }

    }
}
