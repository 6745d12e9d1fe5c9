namespace BrateLix.Scene
{
    /// <summary>
    /// 帧刷新管理: holds the MonoBehaviour that runs the frame loop and does the per-frame refresh work
    /// that MainManager runs before its update subscribers.
    /// </summary>
    public class FrameRefreshManager
    {
        private static readonly FrameRefreshManager _instance = new FrameRefreshManager();

        private MainManager _mainMonoScript;

        public static FrameRefreshManager Instance
        {
            get { return _instance; }
        }

        public MainManager MainMonoScript
        {
            get { return _mainMonoScript; }
            set { _mainMonoScript = value; }
        }

        /// <summary>
        /// Nothing registers refresh work yet, so a frame has nothing to refresh.
        /// </summary>
        public void RunUpdate()
        {
        }
    }
}
