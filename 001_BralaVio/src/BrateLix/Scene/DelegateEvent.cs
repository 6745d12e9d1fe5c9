namespace BrateLix.Scene
{
    /// <summary>
    /// 无参数委托事件
    /// </summary>
    public delegate void DelegateEvent();
}
