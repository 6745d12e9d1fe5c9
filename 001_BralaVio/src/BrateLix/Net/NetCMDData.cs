using BrateLix.Net.Command;

namespace BrateLix.Net
{
    /// <summary>
    /// A command code with its command object, as queued by NetManager for sending or delivery.
    /// </summary>
    public class NetCMDData
    {
        public int cmd;
        public BaseCommand data;
    }
}
