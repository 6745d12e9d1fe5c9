using BrateLix.Net.Command;
using BrateLix.Scene.Chat.Model;
using BrateLix.Scene.Chat.Model.Vo;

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
        /// The messages of a notice poll (15500) or a sent message (15501) are kept as lines in
        /// ChatMessageModel and passed on, each once.
        /// </summary>
        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_15500:
                case CMD.CMD_15501:
                    foreach (ChatVo chatVo in ((SCMD15500)data).chatList)
                    {
                        if (chatVo.id <= lastMessageId)
                        {
                            continue;
                        }
                        lastMessageId = chatVo.id;
                        if (chatVo.type == (int)ChatType.world)
                        {
                            ChatMessageModel.Instance.message.Add(chatVo.nickname + ":" + chatVo.content);
                        }
                        else
                        {
                            ChatMessageModel.Instance.message.Add(chatVo.content);
                        }
                        if (OnReciveChatMessageDelegateEvent != null)
                        {
                            OnReciveChatMessageDelegateEvent(chatVo);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 世界聊天: sends content to everyone.
        /// </summary>
        public void SendChat(string content)
        {
            CCMD15501 cmd = new CCMD15501();
            cmd.type = (int)ChatType.world;
            cmd.content = content;
            SendDataToServer(CMD.CMD_15501, cmd);
        }

        /// <summary>
        /// 下注公告: tells the chat about a drawn goods (goodsInfo, its JSON).
        /// </summary>
        public void SendBetNotice(string notice, string goodsInfo)
        {
            CCMD15501 cmd = new CCMD15501();
            cmd.type = (int)ChatType.notice;
            cmd.content = notice;
            cmd.goodsinfo = goodsInfo;
            SendDataToServer(CMD.CMD_15501, cmd);
        }
    }
}
