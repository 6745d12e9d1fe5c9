namespace BrateLix.Local.db
{
    /// <summary>
    /// Names of the local tables (the file name.txt under the data path).
    /// </summary>
    public class TableName
    {
        public const string user = "user";
        public const string player = "player";
        public const string goods = "goods";
        public const string player_attribute = "player_attribute";
        public const string mail = "mail";
    }
}
