namespace BrateLix.Net
{
    /// <summary>
    /// 连接状态委托事件
    /// </summary>
    public delegate void ConnectDelegateEvent(int code, NETWOKR_CONNECT_STATE state, string message);
}
