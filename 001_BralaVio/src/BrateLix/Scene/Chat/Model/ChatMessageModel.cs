/*
 * Holds chat message data behind a lazily created shared instance: a list of message strings,
 * exposed read-only through the message property, and a public list of ChatString entries. The
 * constructor starts both lists empty, so neither is ever null.
 */
using System.Collections.Generic;
using BrateLix.Scene.Chat.Model.Vo;
using GtkEggs;
namespace BrateLix.Scene.Chat.Model
{
    public class ChatMessageModel
    {
        /// <summary>
        /// Callers reach this list only through the message getter, which returns this same list
        /// object, so they can add to it or clear it.
        /// </summary>
        private List<string> _message;
        public List<ChatString> messageCache;

        public ChatMessageModel()
        {
            _message = new List<string>();
            messageCache = new List<ChatString>();
        }

        private static ChatMessageModel _instance = null;

        /// <summary>
        /// Builds a local list of short tokens, several entered in half-width, full-width and mixed
        /// forms (for example "YB", "ＹＢ", "ＹB" and "YＢ"), so each width combination is its own
        /// entry.
        /// </summary>
        private void initFilterDataReg()
        {
            List<string> temp = new List<string>();

            temp.Add("=");
            temp.Add("等于");
            temp.Add("等");
            temp.Add("换");
            temp.Add("售");
            temp.Add("买");
            temp.Add("萬");
            temp.Add("货后付钱");
            temp.Add("元");
            temp.Add("沅");
            temp.Add("邧");
            temp.Add("百");
            temp.Add("千");
            temp.Add("万");
            temp.Add("YB");
            temp.Add("ＹＢ");
            temp.Add("ＹB");
            temp.Add("YＢ");
            temp.Add("￥");
            temp.Add("ぇ");
            temp.Add("寶");
            temp.Add("圓");
            temp.Add("圆");
            temp.Add("员");
            temp.Add("ｑ");
            temp.Add("q");
            temp.Add("Q");
            temp.Add("Ｑ");
            temp.Add("扣");
            temp.Add("騰");
            temp.Add("腾");
            temp.Add("讯");
            temp.Add("訊");
            temp.Add("tx");
            temp.Add("秋");
            temp.Add("ＲＭＢ");
            temp.Add("RMB");
            temp.Add("RＭＢ");
            temp.Add("RＭB");
            temp.Add("RMＢ");
            temp.Add("ＲMＢ");
            temp.Add("ＲMB");
            temp.Add("〇");
            temp.Add("＝");
            temp.Add("o");
            temp.Add("ｏ");

        }

        public void parse()
        {

        }

        public List<string> message
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// The first read creates the instance and later reads return that same object. The
        /// constructor is public, so other instances can still exist apart from this one.
        /// </summary>
        public static ChatMessageModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ChatMessageModel();
                }
                return _instance;
            }
        }
    }
}
