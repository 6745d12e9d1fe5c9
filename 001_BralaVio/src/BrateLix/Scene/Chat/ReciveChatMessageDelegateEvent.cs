/*
 * ChatManager raises this once for each new message, passing its ChatVo.
 */
using BrateLix.Scene.Chat.Model.Vo;

namespace BrateLix.Scene.Chat
{
    public delegate void ReciveChatMessageDelegateEvent(ChatVo chatVo);
}
