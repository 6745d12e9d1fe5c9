using BrateLix.HUD;
using BrateLix.Net;
using BrateLix.Net.Command;

namespace BrateLix.Scene
{
    /// <summary>
    /// Base of the game's managers. Initialize waits for the game start (the first scene entry);
    /// from then on the manager receives every server reply in OnReceiveServerData.
    /// </summary>
    public class BaseManager
    {
        public virtual void Initialize()
        {
            MainManager.Instance.OnGameStartDelegateEvent += new DelegateEvent(OnStartGame);
        }

        /// <summary>
        /// Runs once, at the game start. SceneManager overrides it, as it listens to the replies
        /// from its own Initialize.
        /// </summary>
        public virtual void OnStartGame()
        {
            MainManager.Instance.OnGameStartDelegateEvent -= new DelegateEvent(OnStartGame);
            NetManager.Instance.OnReceiveServerData += new ReceiveNetWorkData(OnReceiveServerData);
        }

        //  收到服务器返回数据
        public virtual void OnReceiveServerData(int cmd, BaseCommand data)
        {
        }

        public void SendDataToServer(ushort cmd)
        {
            SendDataToServer(cmd, null);
        }

        public void SendDataToServer(ushort cmd, BaseCommand data)
        {
            NetManager.Instance.SendData(cmd, data);
        }

        //等待条
        public void ShowLoading(bool isShow)
        {
            HUDManager.Instance.ShowLoading(isShow);
        }

        /// <summary>
        /// 提示
        /// </summary>
        public void AlertMessageTip(string msg)
        {
            FontTipsManager.Instance.ShowTip(msg);
        }
    }
}
