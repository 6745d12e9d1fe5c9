namespace BrateLix.Net
{
    /// <summary>
    /// The outcome of a plain HTTP GET: the page text, or the error when isError is set.
    /// </summary>
    public class NetWorkData
    {
        public bool isError;
        public string content;
    }
}
