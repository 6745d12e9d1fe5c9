namespace BrateLix.Scene
{
    /// <summary>
    /// 构建场景进度委托事件
    /// </summary>
    public delegate void LoadingSenceProgressDelegateEvent(string txtMessage, int percent);
}
