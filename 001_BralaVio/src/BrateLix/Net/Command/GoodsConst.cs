namespace BrateLix.Net.Command
{
    /// <summary>
    /// Fields of a row of the goods table.
    /// </summary>
    public class GoodsConst
    {
        public const string Filed_location = "location";
        public const string Filed_type = "type";
        public const string Filed_subtype = "subtype";
        public const string Filed_goods_id = "goods_id";
        public const string Filed_parts = "parts";
        public const int CTYPE_EUIP = 5;
    }
}
