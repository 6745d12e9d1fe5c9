namespace BrateLix.Local.db
{
    /// <summary>
    /// Fields of the user table: the one local account.
    /// </summary>
    public class UserConst
    {
        public const string Field_accid = "accid";
        public const string Field_sn = "sn";
        public const string Field_accname = "accname";
        public const string Field_accountkey = "accountkey";
    }
}
