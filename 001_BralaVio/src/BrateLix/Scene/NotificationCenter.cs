namespace BrateLix.Scene
{
    /// <summary>
    /// 消息中心. MainManager holds the single instance.
    /// </summary>
    public class NotificationCenter
    {
        private static readonly NotificationCenter _instance = new NotificationCenter();

        public static NotificationCenter Instance
        {
            get { return _instance; }
        }
    }
}
