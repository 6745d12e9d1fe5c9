/*
 * Shows the daily check-in list and handles one check-in at a time. OnStart fills the list from
 * DialyCheckManager's data and subscribes to server replies. Clicking a checkable row sends
 * CMD_61000 with that row's id and remembers the row. The CMD_61000 reply rewrites the tip text,
 * marks the remembered row checked and, if goods came back, opens GetGoodsWin. OnClose removes the
 * reply subscription.
 */
using System.Collections.Generic;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.DialyCheck;
using UnityEngine;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class DialyCheckWindow : BaseWindow
    {
        /// <summary>
        /// 列表
        /// </summary>
        public UIScrollView listScrollView;
        public UITable content;

        public UILabel labTip;
        
        /// <summary>
        /// Row whose check-in request is waiting for a reply; OnDoCheck sets it and the CMD_61000
        /// reply reads it. A second click before the reply overwrites it, so only the later row
        /// gets marked.
        /// </summary>
        private DialyCheckItem curDialyCheckItem;

        /// <summary>
        /// 构造
        /// </summary>
        public DialyCheckWindow()
        { 
        }

        /// <summary>
        /// 启动
        /// </summary>
        public override void OnStart()
        {
            // The list is built before subscribing; OnClose must remove the subscription or the
            // closed window keeps receiving replies.
            ShowList();
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            base.OnStart();
        }

        /// <summary>
        /// 显示列表
        /// </summary>
        private void ShowList()
        {
            string str = LanguageManager.Instance.GetValueByKey("DILAY_CHECKIN_TIP");
            // Fills the template's placeholders from the manager, e.g. month 5 and totalDay 12
            // turn %month% into 5 and %totalDay% into 12.
            str = str.Replace("%month%", DialyCheckManager.Instance.month.ToString());
            str = str.Replace("%totalDay%", DialyCheckManager.Instance.totalDay.ToString());
            labTip.text = str;

            List<DialyCheckVO> list = DialyCheckManager.Instance.dialyCheckList;
            DialyCheckItem item = null;
            foreach (DialyCheckVO check in list)
            {
                item = ResourcesManager.Instance.InstantiateHUDObject("DialyCheckItem").GetComponent<DialyCheckItem>();
                // The drag component lets the list scroll when a drag starts on a row.
                item.gameObject.AddComponent<UIDragScrollView>().scrollView = listScrollView;
                item.transform.parent = content.transform;
                item.transform.localPosition = new Vector3(-57f, -57f, 0f);
                // Assigning a parent keeps the world scale, so the local scale is set back to one;
                // the position is only a start value, since the table lays the rows out again.
                item.transform.localScale = Vector3.one;
                item.SetData(check);

                // 检查可检查部分
                if (check.status == DialyCheckStatus.可检查)
                {
                    // Only rows whose status is 可检查 react to clicks; all other rows are display
                    // only.
                    item.gameObject.AddComponent<UIEventListener>().onClick = OnDoCheck;
                }
            }
            // Asks the table to lay out its new children on its next update, then moves the scroll
            // view back to its start.
            content.repositionNow = true;
            listScrollView.ResetPosition();
        }


        /// <summary>
        /// 处理签入
        /// </summary>
        private void OnDoCheck(GameObject go)
        {
            curDialyCheckItem = go.GetComponent<DialyCheckItem>();
            CCMD61000 info = new CCMD61000();
            info.id = curDialyCheckItem.dialyCheckVO.id;
            SendDataToServer(CMD.CMD_61000, info);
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
                case CMD.CMD_61000://操作
                    // The tip is built again from the manager's current month and totalDay, the
                    // same way ShowList builds it.
                    string str = LanguageManager.Instance.GetValueByKey("DILAY_CHECKIN_TIP");
                    str = str.Replace("%month%", DialyCheckManager.Instance.month.ToString());
                    str = str.Replace("%totalDay%", DialyCheckManager.Instance.totalDay.ToString());
                    labTip.text = str;

                    curDialyCheckItem.SetCheked();

                    // 有获取物品
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin window = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        window.SetData(data.gotGoodsDic);
                    }
                    break;
            }
        }

        /// <summary>
        /// 移除
        /// </summary>
        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
