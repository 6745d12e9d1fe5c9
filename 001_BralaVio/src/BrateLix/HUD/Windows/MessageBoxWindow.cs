using UnityEngine;

namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 弹框: a message with OK, and Cancel for AlertMessageType.OKAndCancel. OK closes the box
    /// and then runs the OK event; Cancel is the close button.
    /// </summary>
    public class MessageBoxWindow : BaseWindow
    {
        public UILabel labMessage;

        public GameObject btnOK;

        public GameObject btnCancel;

        private BrateLix.Scene.DelegateEvent _onOKEvent;

        public MessageBoxWindow()
        {
            isModle = true;
        }

        public override void Initialize()
        {
            btnOK.AddComponent<UIEventListener>().onClick = OnOK;
            base.Initialize();
        }

        public void SetData(AlertMessageType type, string msg, BrateLix.Scene.DelegateEvent onOKEvent)
        {
            labMessage.text = msg;
            _onOKEvent = onOKEvent;
            btnCancel.SetActive(type == AlertMessageType.OKAndCancel);
        }

        private void OnOK(GameObject button)
        {
            Close();
            if (_onOKEvent != null)
            {
                _onOKEvent();
            }
        }
    }
}
