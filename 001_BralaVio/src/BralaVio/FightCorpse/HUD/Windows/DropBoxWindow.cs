/*
 * Shows a drop box's two messages and its first three items, and claims the box on the server.
 * Show fills the view and subscribes to server replies. The get button runs a payment check first
 * when the box has a price, then sends CMD_30005 with the box's server key. The reply opens
 * GetGoodsWin if goods came back and then closes the window. OnStart sets BaseAIController.isStop
 * and registers tClose with DropBoxDelegate, so other code can close the window through Run.
 */
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using UnityEngine;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class DropBoxWindow : BaseWindow
    {
        public UITexture item1;

        public UITexture item2;

        public UITexture item3;

        /// <summary>
        /// 操作按钮
        /// </summary>
        public GameObject btnGet;

        public GameObject btnClose;

        /// <summary>
        /// 标题文字
        /// </summary>
        public UILabel labTips;
        public UILabel labMsg;
        public UILabel labItem1;
        public UILabel labItem2;
        public UILabel labItem3;

        private DropItem dropItem;

        /// <summary>
        /// Server key of the shown box, sent with CMD_30005; it stays empty if Show got a null
        /// item.
        /// </summary>
        private string code = string.Empty;

        public GameObject qinahuacg_cg;

        /// <summary>
        /// 构造
        /// </summary>
        public DropBoxWindow()
        { 
        }

        /// <summary>
        /// 启动
        /// </summary>
        public override void OnStart()
        {
            btnGet.AddComponent<UIEventListener>().onClick = GetHandler;

            if (btnClose != null)
            {
                // The close button is optional; when it is present it closes through tClose, which
                // also clears isStop.
                btnClose.AddComponent<UIEventListener>().onClick = TOnClose;
            }

            // Added here and removed in OnClose, so DropBoxDelegate.Instance.Run closes this
            // window only while it is open.
            DropBoxDelegate.Instance.Add(tClose);

            // 不能移动
            BaseAIController.isStop = true;

            base.OnStart();

            if (qinahuacg_cg != null)
            {
                // The render queue is applied to the effect object's parent, and only when the
                // effect object is assigned.
                SetEffectRenderQueue(qinahuacg_cg.transform.parent.gameObject);
            }
        }


        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="item"></param>
        public void Show(DropItem item)
        {
            dropItem = item;

            if (item != null)
            {
                labTips.text = item.dropVo.msg1;
                labMsg.text = item.dropVo.msg2;
                code = item.dropVo.serverKey;

                // Items 0, 1 and 2 are read without a count check, so items must hold at least
                // three entries.
                BralaVio.FightCorpse.VO.drop.ItemVO itemVO = item.dropVo.items[0];
                item1.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(itemVO.icon);
                labItem1.text = "x" + itemVO.num;

                itemVO = item.dropVo.items[1];
                item2.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(itemVO.icon);
                labItem2.text = "x" + itemVO.num;

                itemVO = item.dropVo.items[2];
                item3.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(itemVO.icon);
                labItem3.text = "x" + itemVO.num;
            }

            // Replies are handled from Show onward, not from OnStart; each Show call adds another
            // subscription, while OnClose removes one.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="go"></param>
        private void GetHandler(GameObject go)
        {
            // Needs Show to have stored a non-null item. Example: price 0 calls SubmitHandler at
            // once; price 50 first runs PayMentCheck with 50, which gets SubmitHandler as its
            // callback.
            if (dropItem.dropVo.price > 0)
            {
                SceneManager.Instance.CurrentSence.PayMentCheck(string.Empty, dropItem.dropVo.price, SubmitHandler);
            }
            else
            {
                SubmitHandler();
            }
        }

        /// <summary>
        /// 提交确认
        /// </summary>
        private void SubmitHandler()
        {
            CCMD30005 info = new CCMD30005();
            info.code = code;
            SendDataToServer(CMD.CMD_30005, info);
        }

        /// <summary>
        /// 服务端返回数据
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_30005:
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin window = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        window.SetData(data.gotGoodsDic);
                    }

                    // The window closes after a 30005 reply whether or not any goods came back,
                    // through tClose, which lets the player move again.
                    tClose();
                    break;
            }
        }
      
        /// <summary>
        /// 移除
        /// </summary>
        public override void OnClose(GameObject button)
        {
            // Both registrations, from OnStart and from Show, are undone before the base close
            // runs.
            DropBoxDelegate.Instance.Remove(tClose);
            // 监听返回
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="button"></param>
        private void TOnClose(GameObject button)
        {
            tClose();
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void tClose()
        {
            // 可以移动
            BaseAIController.isStop = false;
            Close();
        }
    }
}
