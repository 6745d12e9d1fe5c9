/*
 * Names the columns of a mail row as string constants, so mail reads and writes share one key per
 * column; sendtime and gottime are two separate time columns.
 */
namespace BrateLix.Local.db
{
    /// <summary>
    /// Fields of a row of the mail table.
    /// </summary>
    public class MailConst
    {
        public const string Field_id = "id";
        public const string Field_player_id = "player_id";
        public const string Field_type = "type";
        public const string Field_title = "title";
        public const string Field_content = "content";
        public const string Field_award = "award";
        public const string Field_state = "state";
        public const string Field_sendtime = "sendtime";
        public const string Field_gottime = "gottime";
    }
}
