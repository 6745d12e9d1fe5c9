/*
 * Lists TuJian entries from GoodsListManage's TuJianVODic in rows of five, one TuJianGunItem per
 * row. Initialize fills the memo's "#1" to "#5" placeholders with the cash of the first five
 * entries. A claim on a row sends CMD_30004 with the row's goods_id. The reply re-fills the
 * existing rows in the same grouping order and shows any goods gained.
 */
using BrateLix.Scene;
using BrateLix.HUD.Windows;
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Net;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.TuJian;
using BrateLix.Net.Command;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TuJianWindow : BaseWindow
    {
        public GameObject[] tabsArr;

        public UIScrollView scrollView;
        public UITable listContent;
        public UILabel labMemo;

        /// <summary>
        /// Rows in creation order; ReFreshList addresses them by group index, so its order has to
        /// match TuJianVODic's enumeration.
        /// </summary>
        private List<TuJianGunItem> tuJianGunItemList = new List<TuJianGunItem>();

        public override void Initialize()
        {
            transform.FindChild("tabs/btn1/labNormal").GetComponent<UILabel>().text  = LanguageManager.Instance.GetValueByKey("TUJIAN_GUN");
            transform.FindChild("tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("TUJIAN_GUN");

            string tmp_memo = LanguageManager.Instance.GetValueByKey("TUJIAN_GUN_MEMO");
            int i = 1;
            // Only the first five entries are used: with a first cash of 100, "#1" becomes "100".
            // If there are fewer entries, the remaining placeholders stay as they are.
            foreach(TuJianVO vo in GoodsListManage.Instance.TuJianVODic.Values)
            {
                if (i <= 5){
                    tmp_memo = tmp_memo.Replace("#" + i, vo.cash.ToString());
                }
                else{
                    break;
                }
                i++;
            }
            labMemo.text = tmp_memo;

            InitTab(tabsArr);
            base.Initialize();
        }
        public override void OnStart()
        {
            NetManager.Instance.OnReceiveServerData += new ReceiveNetWorkData(OnReceiveServerData);

            // Opens the first tab directly, and then CheckNewStep runs.
            OnTabClick(tabsArr[0]);

            NewStepManager.Instance.CheckNewStep();
            base.OnStart();
        }

        /// <summary>
        /// 改变选择下标
        /// </summary>
        public override void OnTabClick(GameObject button)
        {
            // Unlike TaskWindow, there is no same-tab guard, so every click rebuilds the list.
            foreach (GameObject item in tabsArr)
            {
                item.transform.Find("selbg").gameObject.SetActive(false);
                item.transform.Find("labSel").gameObject.SetActive(false);
                item.transform.Find("labNormal").gameObject.SetActive(true);
                item.transform.Find("Background").gameObject.SetActive(true);
            }

            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);
            switch (button.name)
            {
                case "btn1":
                    ShowGunList();
                    break;
            }

        }

        void ShowGunList()
        {
            // Buffers entries until five are collected. The buffer is cleared and reused, which
            // works because SetData reads the list only while it runs.
            List<TuJianVO> tmp_list = new List<TuJianVO>();
            int index = 1;
            TuJianGunItem tuJianGunItem = null;

            // The rows of an earlier draw go before the list is made again.
            foreach (TuJianGunItem oldItem in tuJianGunItemList)
            {
                Destroy(oldItem.gameObject);
            }
            tuJianGunItemList.Clear();
            foreach(TuJianVO vo in GoodsListManage.Instance.TuJianVODic.Values){
                tmp_list.Add(vo);
                // index counts 1 to 5. At 5 a row is made and index drops to 0, so the increment
                // below restarts it at 1. With 12 entries, rows cover entries 1–5 and 6–10, and
                // the last two get no row.
                if(index == 5){
                    tuJianGunItem = InstantiateHUDObject("TuJianGunItem").GetComponent<TuJianGunItem>();
                    // The row is named after the goods_id of the fifth entry in its group.
                    tuJianGunItem.name =  "TuJianGunItem_" + vo.goods_id;
                    tuJianGunItem.gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
                    tuJianGunItem.transform.parent = listContent.transform;
                    tuJianGunItem.transform.localPosition = Vector3.zero;
                    tuJianGunItem.transform.localScale = Vector3.one;
                    tuJianGunItem.OnGetTuJianGunAwardDelegateEvent = GetTuJianGunAward;
                    tuJianGunItem.SetData(tmp_list, scrollView);

                    tuJianGunItemList.Add(tuJianGunItem);

                    tmp_list.Clear();
                    index = 0;
                }
                index++;
            }
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // The claim reply updates the rows in place and then shows a window for any goods
                // received.
                case CMD.CMD_30004:
                    ReFreshList();
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        win.SetData(data.gotGoodsDic);
                    }
                    break;
            }
        }

        /// <summary>
        /// Repeats ShowGunList's grouping, but calls SetData on the row already at arr_index rather
        /// than creating a new one. This relies on the entry count and order being unchanged since
        /// the rows were built.
        /// </summary>
        private void ReFreshList()
        {
            TuJianGunItem tmp_item = null;
            int index = 1;
            int arr_index = 0;
            List<TuJianVO> tmp_list = new List<TuJianVO>();
            foreach (TuJianVO vo in GoodsListManage.Instance.TuJianVODic.Values)
            {
                tmp_list.Add(vo);
                if (index == 5)
                {
                    tmp_item = tuJianGunItemList[arr_index];
                    tmp_item.SetData(tmp_list, scrollView);

                    tmp_list.Clear();
                    index = 0;
                    arr_index++;
                }
                index++;
            }
        }

        /// <summary>
        /// Only sends the request; the rows change when the CMD_30004 reply arrives in
        /// OnReceiveServerData.
        /// </summary>
        private void GetTuJianGunAward(int goods_id)
        {
            CCMD30004 cmd = new CCMD30004();
            cmd.goods_id = goods_id;
            SendDataToServer(CMD.CMD_30004, cmd);
        }

        public override void OnClose(GameObject button)
        {
            // Removes the handler that OnStart added, so a closed window gets no more replies.
            NetManager.Instance.OnReceiveServerData -= new ReceiveNetWorkData(OnReceiveServerData);
            base.OnClose(button);
        }
    }
}
