/*
 * Shows the player's task list under three tabs and reacts to the server's reply to a task action.
 * OnStart subscribes to server data, caches the player level and opens a first tab. Each tab
 * switch clears the list, restyles the tabs and rebuilds the rows from TaskManager's task
 * dictionary. On the Challenge and ChengJiu tabs, new tasks are marked read locally and reported
 * to TaskManager. A CMD_15608 reply rebuilds the open tab, shows any goods gained and checks for a
 * level-up. OnClose removes the handler that OnStart added.
 */
using BrateLix.HUD.Windows;
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Scene.Task;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Characters;
using BrateLix.Scene;
using BrateLix.Resources;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TaskWindow : BaseWindow
    {
        public UILabel labCash;
        public UILabel labGold;
        public UILabel labRongYu;
        public GameObject[] tabsArr;
        public GameObject PlayerMsg;
        public UIButton btnXianShi;
        public UIButton btnRongYu;
        public UIButton btnZhuanShi;
        public UIScrollView listView;
        public UITable listContent;

        /// <summary>
        /// Tab that is currently shown; OnTabClick compares against it to skip a rebuild, so
        /// clearing it to null forces the next call to redraw.
        /// </summary>
        private GameObject curSelTab = null;
        /// <summary>
        /// Set by each Show*List method from TaskType and passed to AddTaskItem.
        /// </summary>
        private int curTabType;
        /// <summary>
        /// Level cached at start and after each detected level-up; PlayerUpLevel compares it with
        /// the live level.
        /// </summary>
        private int curPlayerLevel;
        private TaskItem selTaskItem;

        public TaskWindow()
        {

        }

        public override void OnAwake()
        {
            // Sets the normal and selected label text for all three tabs from language keys before
            // InitTab wires the tabs up.
            transform.FindChild("Anchor/List/tabs/btnTask/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_54");
            transform.FindChild("Anchor/List/tabs/btnTask/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_55");
            transform.FindChild("Anchor/List/tabs/btnChallenge/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_56");
            transform.FindChild("Anchor/List/tabs/btnChallenge/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_57");
            transform.FindChild("Anchor/List/tabs/btnChengJiu/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_58");
            transform.FindChild("Anchor/List/tabs/btnChengJiu/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_59");
            base.OnAwake();


            InitTab(tabsArr);
        }

        public override void OnStart()
        {
            NetManager.Instance.OnReceiveServerData += new ReceiveNetWorkData(OnReceiveServerData);

            // Cached before the first tab is built, so a level gained from a later server reply
            // can be detected.
            curPlayerLevel = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.level;
            // When NewStepManager reports a new step, the btnRongYu tab opens and CheckNewStep
            // runs after it; otherwise btnXianShi opens. Only the names btnTask, btnChallenge and
            // btnChengJiu build a list in OnTabClick.
            if (NewStepManager.Instance.IsNewStep())
            {
                OnTabClick(btnRongYu.gameObject);

                NewStepManager.Instance.CheckNewStep();
            }
            else
            {
                OnTabClick(btnXianShi.gameObject);
            }

            base.OnStart();
        }

        /// <summary>
        /// 切换标签响应
        /// </summary>
        /// <param name="button"></param>
        public override void OnTabClick(GameObject button)
        {

            // Re-clicking the shown tab does nothing, which keeps its scroll position and rows.
            if (curSelTab == button)
            {
                return;
            }
            // The scroll position is reset and old rows are removed before the new tab's rows are
            // added.
            listView.ResetPosition();
            clearList();
            curSelTab = button;
            // Every tab is set to its unselected look first, and then only the clicked one is
            // switched to the selected look.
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

            // A name not listed here leaves the list empty, but notices are still refreshed.
            switch (button.name)
            {
                case "btnTask":
                    ShowDialyList();
                    break;
                case "btnChallenge":
                    ShowChallengeList();
                    break;
                case "btnChengJiu":
                    ShowChengJiuList();
                    break;
            }
            SetNotice();
        }

        /// <summary>
        /// Recomputes task notices and maps them by position: tabsArr[0] to TASK_NOTICE1, [1] to
        /// TASK_NOTICE2 and [2] to TASK_NOTICE3. tabsArr needs at least three entries, and each
        /// needs a NoticeItem.
        /// </summary>
        void SetNotice()
        {
            NoticeManager.Instance.CheckTaskNotice();
            tabsArr[0].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.TASK_NOTICE1;
            tabsArr[1].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.TASK_NOTICE2;
            tabsArr[2].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.TASK_NOTICE3;
        }

        void clearList()
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount and the indexes
            // stay stable while this loop runs.
            for (int i = 0, max = listContent.transform.childCount; i < max; i++)
            {
                Transform node = listContent.transform.GetChild(i);
                Destroy(node.gameObject);
            }
        }

        /// <summary>
        /// Daily tasks are only listed; unlike the other two tabs, nothing is marked read here.
        /// </summary>
        void ShowDialyList()
        {
            curTabType = TaskType.DIALY;
            Dictionary<int, TaskVO> dic = TaskManager.Instance.playerTaskDic;
            foreach (TaskVO vo in dic.Values)
            {
                if (vo.type == TaskType.DIALY)
                {
                    AddTaskItem(curTabType, vo);
                }

            }
        }
        void ShowChallengeList()
        {
            curTabType = TaskType.CHALLENGE;
            Dictionary<int, TaskVO> dic = TaskManager.Instance.playerTaskDic;
            List<int> idList = new List<int>();
            foreach (TaskVO vo in dic.Values)
            {
                if (vo.type == TaskType.CHALLENGE)
                {
                    // A TASK_NEW task is switched to TASK_READ in memory and its id is collected,
                    // so all of them are reported in one ReadTask call.
                    if (vo.state == TaskState.TASK_NEW)
                    {
                        idList.Add(vo.id);
                        vo.state = TaskState.TASK_READ;
                    }
                    AddTaskItem(curTabType, vo);
                }
            }

            // Notices are refreshed here only when something was marked read; OnTabClick refreshes
            // them again after this method returns.
            if (idList.Count > 0)
            {
                TaskManager.Instance.ReadTask(idList);

                SetNotice();
            }
        }

        void ShowChengJiuList()
        {
            curTabType = TaskType.ACHIEVEMENT;
            Dictionary<int, TaskVO> dic = TaskManager.Instance.playerTaskDic;
            // Created only when the first new achievement is found, hence the null check before
            // ReadTask.
            List<int> idList = null;
            foreach (TaskVO vo in dic.Values)
            {
                if (vo.type == TaskType.ACHIEVEMENT)
                {
                    if (vo.state == TaskState.TASK_NEW)
                    {
                        if (idList == null)
                            idList = new List<int>();
                        idList.Add(vo.id);
                        vo.state = TaskState.TASK_READ;
                    }
                    AddTaskItem(curTabType, vo);
                }
            }

            if (idList != null && idList.Count > 0)
            {
                TaskManager.Instance.ReadTask(idList);

                SetNotice();
            }
        }

        /// <summary>
        /// Instantiates one row, fills it from the task and makes it drag the shared scroll view. A
        /// click on the row opens its detail window.
        /// </summary>
        void AddTaskItem(int type, TaskVO taskVO)
        {
            GameObject node = null;
            Transform tran = null;
            node = ResourcesManager.Instance.InstantiateHUDObject("TaskItem");
            tran = node.transform;
            TaskItem item = node.GetComponent<TaskItem>();
            item.setData(taskVO);

            node.AddComponent<UIDragScrollView>().scrollView = listView;

            // After reparenting, the local position and scale are reset so the row sits at the
            // table origin. The table then lays it out.
            tran.parent = listContent.transform;
            tran.localPosition = Vector3.zero;
            tran.localScale = Vector3.one;

            node.gameObject.AddComponent<UIEventListener>().onClick = this.OnShowTaskDetaiInfo;
            // Asks the UITable to reposition its children, so rows added in one pass end up
            // stacked rather than at the origin.
            listContent.repositionNow = true;
        }

        void OnShowTaskDetaiInfo(GameObject button)
        {
            // The row's TaskItem is kept so its task can be handed to the detail window.
            selTaskItem = button.transform.GetComponent<TaskItem>();
            TaskDetailWindow win = ShowWindow("TaskDetailWindow").GetComponent<TaskDetailWindow>();
            win.taskVO = selTaskItem.taskVO;
            // Closing the detail window refreshes the tab notices.
            win.OnCloseEvent = new DelegateEvent(OnTaskDetaiInfoClose);
        }

        void OnTaskDetaiInfoClose()
        {
            SetNotice();
        }

        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_15608:
                    // curSelTab is cleared before OnTabClick so that the same-tab guard lets the
                    // current tab rebuild with the updated task data.
                    GameObject node = curSelTab;
                    curSelTab = null;
                    OnTabClick(node);

                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        win.SetData(data.gotGoodsDic);
                    }

                    PlayerUpLevel();
                    break;
            }
        }

        void PlayerUpLevel()
        {
            // For example, a cached 9 with a live level of 10 calls OnPlayerLevelUp(9, 10) and
            // caches 10, so a repeat call does nothing.
            if (curPlayerLevel < RoleManager.Instance.roleBaseInfo.level)
            {
                SceneManager.Instance.CurrentSence.OnPlayerLevelUp(curPlayerLevel, RoleManager.Instance.roleBaseInfo.level);
                curPlayerLevel = RoleManager.Instance.roleBaseInfo.level;
            }
        }

        public override void OnClose(GameObject button)
        {
			// Removing a new delegate works because delegates compare equal when their target and
			// method match.
			NetManager.Instance.OnReceiveServerData -= new ReceiveNetWorkData(OnReceiveServerData);
            base.OnClose(button);
        }
    }

}
