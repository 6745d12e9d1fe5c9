/*
 * Keeps the JSON key names of the login and create-role replies as constants, so that each key's
 * text is written in one place and every reader of a reply uses the same spelling.
 */
namespace BrateLix.Local.db
{
    /// <summary>
    /// Keys of the replies to login (10000) and create role (10003).
    /// </summary>
    public class LoginConst
    {
        /// <summary>
        /// Every value is the exact key text. JSON object keys match by case and spelling, so a
        /// value must stay exactly as written here for its key to be found.
        /// </summary>
        public const string Field_session_id = "session_id";
        public const string Field_goods = "goods";
        public const string Field_skills = "skills";
        public const string Field_shop = "shop";
        public const string Field_cashshop = "cashshop";
        public const string Field_player_map = "player_map";
        public const string Field_fubenaward = "fubenaward";
        public const string Field_tujian = "tujian";
        public const string Field_task = "task";
        public const string Field_mail = "mail";
        public const string Field_dialycheck = "dialycheck";
        public const string Field_playerinfo = "playerinfo";
        public const string Field_info = "info";
        public const string Field_id = "id";
        public const string Field_status = "status";
        public const string Field_realm = "realm";
        public const string Field_level = "level";
        public const string Field_nickname = "nickname";
        public const string Field_career = "career";
        public const string Field_sex = "sex";
        public const string Field_error = "error";
    }
}
