using BrateLix.Net.Command;

namespace BrateLix.Net
{
    /// <summary>
    /// 收到服务器返回数据委托事件
    /// </summary>
    public delegate void ReceiveNetWorkData(int cmd, BaseCommand data);
}
