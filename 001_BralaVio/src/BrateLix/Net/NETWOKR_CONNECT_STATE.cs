namespace BrateLix.Net
{
    /// <summary>
    /// 网络连接状态, passed to NetManager.OnConnectEvent.
    /// </summary>
    public enum NETWOKR_CONNECT_STATE
    {
        CONNECT_HTTP_FAILED
    }
}
