using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Chat.Model;
using BrateLix.Scene.Chat.Model.Vo;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 聊天窗口: the world chat. It shows the last lines ChatManager has received, sends the typed
    /// line, and sends an emote (faces, named a200 to a215) or a quick reply (replies, named by
    /// their PersonModel index) at a click.
    /// </summary>
    public class ChatWindow : BaseWindow
    {
        public UILabel labMessage;

        public UIInput txtContent;

        public GameObject btnSend;

        public GameObject[] faces;

        public GameObject[] replies;

        /// <summary>
        /// 显示的最多行数
        /// </summary>
        public int maxLine = 10;

        public override void Initialize()
        {
            transform.FindChild("Anchor/btnSend/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("CHAT_SEND");
            btnSend.AddComponent<UIEventListener>().onClick = OnSendClick;
            foreach (GameObject face in faces)
            {
                face.GetComponent<UILabel>().text = face.name;
                face.AddComponent<UIEventListener>().onClick = OnFaceClick;
            }
            foreach (GameObject reply in replies)
            {
                reply.GetComponent<UILabel>().text = PersonModel.Instance.getReply(int.Parse(reply.name));
                reply.AddComponent<UIEventListener>().onClick = OnReplyClick;
            }
            // Removed again in OnClose.
            ChatManager.Instance.OnReciveChatMessageDelegateEvent += OnReciveChatMessage;
            base.Initialize();
            ShowMessage();
        }

        private void OnSendClick(GameObject button)
        {
            // A blank line is not sent.
            if (txtContent.value.Trim() == string.Empty)
            {
                return;
            }
            ChatManager.Instance.SendChat(txtContent.value.Trim());
            txtContent.value = string.Empty;
        }

        /// <summary>
        /// The emote as the others read it, with this player's name in it.
        /// </summary>
        private void OnFaceClick(GameObject button)
        {
            ChatManager.Instance.SendChat(PersonModel.Instance.getOtherMoveString(button.name));
        }

        private void OnReplyClick(GameObject button)
        {
            ChatManager.Instance.SendChat(PersonModel.Instance.getReply(int.Parse(button.name)));
        }

        private void OnReciveChatMessage(ChatVo chatVo)
        {
            ShowMessage();
        }

        private void ShowMessage()
        {
            List<string> message = ChatMessageModel.Instance.message;
            int start = Mathf.Max(0, message.Count - maxLine);
            labMessage.text = string.Join("\n", message.GetRange(start, message.Count - start).ToArray());
        }

        public override void OnClose(GameObject button)
        {
            ChatManager.Instance.OnReciveChatMessageDelegateEvent -= OnReciveChatMessage;
            base.OnClose(button);
        }
    }
}
