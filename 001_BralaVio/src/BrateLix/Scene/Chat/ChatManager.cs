using BrateLix.Net.Command;

namespace BrateLix.Scene.Chat
{
    /// <summary>
    /// 聊天管理: chat goes through the game server.
    /// </summary>
    public class ChatManager : BaseManager
    {
        private static ChatManager _instance;

        /// <summary>
        /// 最后收到的消息id, sent with the notice poll (15500); and the new-message event.
        /// </summary>
        public int lastMessageId;
        public ReciveChatMessageDelegateEvent OnReciveChatMessageDelegateEvent;

        public static ChatManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ChatManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 下注公告: tells the chat about a drawn goods (goodsInfo, its JSON).
        /// </summary>
        public void SendBetNotice(string notice, string goodsInfo)
        {
            CCMD15501 cmd = new CCMD15501();
            cmd.content = notice;
            cmd.goodsinfo = goodsInfo;
            SendDataToServer(CMD.CMD_15501, cmd);
        }
    }
}
