/*
 * Shows one task's title with progress, its description and its award slots, and lets a finished
 * task be claimed. taskVO must be set before OnStart, which draws it and, only for a finished
 * task, turns the OK button into a claim button and subscribes to server data. A CMD_15608 or
 * CMD_15609 reply then updates taskVO.state and closes the window, and OnClose removes the
 * subscription.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.BackPack;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TaskDetailWindow : BaseWindow
    {
        public UILabel labTitle;
        public UILabel labDesc;
        public GameObject[] award;

        /// <summary>
        /// Shared with whoever opened the window, so the state written on a reply is visible to
        /// them too.
        /// </summary>
        public TaskVO taskVO;

        /// <summary>
        /// The OK label set here is replaced in OnStart when the task is finished.
        /// </summary>
        public override void OnAwake()
        {
            (transform.FindChild("btnOK/Label").GetComponent<UILabel>()).text = LanguageManager.Instance.GetValueByKey("LABLE_171");
            base.OnAwake();
        }

        public override void OnStart()
        {
            base.OnStart();
            // With no taskVO nothing is drawn and the OK button gets no listener.
            if (taskVO != null)
            {
                labTitle.text = taskVO.title + " [33ffff](" + taskVO.num + "/" + taskVO.total_num + ")[-]";
                labDesc.text = taskVO.desc;

                // Only a finished task subscribes, so replies for other tasks never reach this
                // window.
                if (taskVO.state == TaskState.TASK_FINISH)
                {
                    NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
                    (transform.FindChild("btnOK/Label").GetComponent<UILabel>()).text = LanguageManager.Instance.GetValueByKey("GET_TASK_AWRAD");
                    transform.FindChild("btnOK").gameObject.AddComponent<UIEventListener>().onClick = OnGetTaskAward;
                }
                else
                {
                    transform.FindChild("btnOK").gameObject.AddComponent<UIEventListener>().onClick = OnClose;
                }

                // All slots are hidden first and one is shown per award entry, so award must hold
                // at least as many slots as there are entries.
                foreach (GameObject value in award)
                {
                    value.SetActive(false);
                }

                // Entries are "type|value" joined by commas; for "goods|id|…" the label shows the
                // fourth field if present, else the third. E.g. "goods|12|5" shows 5, while
                // "gold|100" uses "gold" as the sprite name and shows 100.
                string[] arr = taskVO.award.Split(',');
                string[] award_arr = null;
                string awardType;
                int index = 0;
                Transform trans;
                foreach (string temp in arr)
                {
                    trans = award[index].transform;
                    trans.gameObject.SetActive(true);
                    award_arr = temp.Split('|');
                    awardType = award_arr[0];
                    if (awardType == "goods")
                    {
                        int goodsId = int.Parse(award_arr[1]);
                        trans.FindChild("icon").gameObject.SetActive(false);
                        GameObject goods = trans.FindChild("goods").gameObject;
                        goods.SetActive(true);
                        // Naming the goods button after its id lets OnShowGoodsInfo parse the id
                        // back on click.
                        goods.name = goodsId.ToString();
                        goods.GetComponent<UIEventListener>().onClick = OnShowGoodsInfo;
                        GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goodsId);
                        GameObject icon = goods.transform.FindChild("icon").gameObject;
                        icon.GetComponent<UITexture>().mainTexture = basic.goodsIcon();
                        goods.AddComponent<UIButton>().tweenTarget = icon;

                        if (award_arr.Length > 3)
                        {
                            trans.FindChild("labValue").GetComponent<UILabel>().text = award_arr[3];
                        }
                        else
                        {
                            trans.FindChild("labValue").GetComponent<UILabel>().text = award_arr[2];
                        }
                    }
                    else
                    {
                        trans.FindChild("goods").gameObject.SetActive(false);
                        trans.FindChild("icon").GetComponent<UISprite>().spriteName = awardType;
                        trans.FindChild("labValue").GetComponent<UILabel>().text = award_arr[1];
                    }
                    index++;
                }



            }
        }

        public void OnShowGoodsInfo(GameObject button)
        {
            int id = int.Parse(button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(id);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // Both replies record the new state on taskVO and then close the window.
                case CMD.CMD_15608:

                    taskVO.state = TaskState.TASK_AWARD;
                    Close();

                    break;
                case CMD.CMD_15609:

                    taskVO.state = TaskState.TASK_READ;
                    Close();
                    break;
             
            }
        }



        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }

        private void OnReadTask(GameObject button)
        {
            Close();
        }
        /// <summary>
        /// Does not close the window; the server reply handled in OnReceiveServerData does that.
        /// </summary>
        private void OnGetTaskAward(GameObject button)
        {
            TaskManager.Instance.GetTaskAward(taskVO.id);
          


        }
    }
}
