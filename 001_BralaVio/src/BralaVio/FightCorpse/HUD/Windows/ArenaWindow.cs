/*
 * Arena screen that shows three lists from one server reply (challengers, ranking and fight
 * record), lets the player start a challenge or a revenge fight, and runs two countdowns: one
 * until the challenge list may be refreshed, one until a challenge attempt is restored. OnStart
 * subscribes to server data and to role updates, then asks ArenaManager for arena rank data. A
 * 49003 reply fills all three lists, writes rank, score and honour into the role info and local
 * store, and reselects the first tab. Selecting that tab destroys the current rows and rebuilds
 * them through AddArenaItem, which names each row after the player id so the click handlers can
 * parse it back. A 49002 reply carrying opponent info calls Release and requests a scene change;
 * OnClose calls Release too, so the timers and singleton events stop calling this window.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BralaVio.FightCorpse.Utils;
using BrateLix.Net.Command;
using BrateLix.Scene.Arena;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 竞技场界面
    /// </summary>
    public class ArenaWindow : BaseWindow
    {

        public UILabel labScore;
        public UILabel labRank;
        public GameObject PlayerMsg;
        public GameObject btnAward;

		public GameObject[] tabsArr;
        public UIScrollView listView;
        public UITable listContent;

        /// <summary>
        /// Last tab clicked; OnTabClick ignores a click on this same tab, so code that must rebuild
        /// the list sets it to null first.
        /// </summary>
        private GameObject curSelTab;
        private int curTabType;
        private PlayerInfoUI playerInfo;
        /// <summary>
        /// Running rank for rows built by ShowRankList: reset to 1 per list and raised by one per
        /// row, so the first three rows get medal sprites.
        /// </summary>
        private int rankNum;
        private List<FriendVO> challengeList = new List<FriendVO>();
        private List<FriendVO> rankList = new List<FriendVO>();
        private List<FriendVO> fightList = new List<FriendVO>();
        /// <summary>
        /// Countdown label on the current refresh row, cached by EnableReFreshButton and rewritten
        /// on each ChallengeReFreshTime tick.
        /// </summary>
        private UILabel labFreshTime;
        
        private HomeScene homeScene;

       //刷新时间
        private DateTime freshTime;
        //计时器ID
        private int freshTimeId;

        //挑战次数恢复时间
        private DateTime challengeNumTimer;
        private int challengeNumTimeId;

        override public void OnAwake()
        {
            base.OnAwake();

            // Cleared first so the title bar holds only these three entries.
            mTitleInfo.Clear();
			mTitleInfo.Add(TitleType.None);
			mTitleInfo.Add(TitleType.ArenaScore);
			mTitleInfo.Add(TitleType.Hounor);

            // The cast requires the current scene to be a HomeScene; the challenge count is
            // written into its main-info area.
            homeScene = (HomeScene)SceneManager.Instance.CurrentSence;

            // Both timers are registered once here; the rest of the window only starts and stops
            // them by these ids.
            freshTimeId = TimerManager.Instance.Add(ChallengeReFreshTime,1,false);

            challengeNumTimeId = TimerManager.Instance.Add(ChallengeNumRestoreTime, 1, false);

            transform.FindChild("Anchor/List/tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_0");
            transform.FindChild("Anchor/List/tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_1");
            transform.FindChild("Anchor/List/tabs/btn2/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_2");
            transform.FindChild("Anchor/List/tabs/btn2/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_3");
            transform.FindChild("Anchor/List/tabs/btn3/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_4");
            transform.FindChild("Anchor/List/tabs/btn3/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_5");
            transform.FindChild("Anchor/PlayerMsg/btnAward/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_6");
            btnAward.AddComponent<UIEventListener>().onClick = OnViewAward;

            InitTab(tabsArr);
        }


        override public void OnStart()
        {
            // PlayerInfoUI must exist before the first OnMainRoleInfoUpdate call, which uses
            // playerInfo directly.
            playerInfo = PlayerMsg.AddComponent<PlayerInfoUI>();
            OnMainRoleInfoUpdate();
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += OnMainRoleInfoUpdate;

            ShowChallengeNum();

            // The handler is attached before the request goes out, so the reply can reach
            // OnReceiveServerData.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            ArenaManager.Instance.GetArenaRank();

            // ArenaManager.freshTime counts seconds left, so a value of 90 puts the refresh
            // deadline 90 s from now.
            freshTime = DateTime.Now.AddSeconds(ArenaManager.Instance.freshTime);

            base.OnStart();
            
        }

        void OnViewAward(GameObject button)
        {
            GameObject go = ShowWindow("ChallengeAwardWindow");
            ChallengeAwardWindow win = go.GetComponent<ChallengeAwardWindow>();
            win.type = 1;
        }

        override public void OnTabClick(GameObject button)
        {

            if (curSelTab == button) return;
            curSelTab = button;
            // The scroll position is reset and the old rows destroyed, so the new tab starts from
            // an empty list.
            listView.ResetPosition();
            clearList();

			// Every tab first gets its unselected look; only the clicked one is then switched to
			// the selected look.
			foreach(GameObject btn in tabsArr){
				btn.transform.Find("selbg").gameObject.SetActive(false);
				btn.transform.Find("labSel").gameObject.SetActive(false);
				btn.transform.Find("labNormal").gameObject.SetActive(true);
                btn.transform.Find("Background").gameObject.SetActive(true);
			}
			
			button.transform.Find("labSel").gameObject.SetActive(true);
			button.transform.Find("selbg").gameObject.SetActive(true);
			button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);
            // Dispatch is by GameObject name; a tab not named btn1 to btn3 is highlighted but gets
            // an empty list.
            switch (button.name)
            {
                case "btn1":
                    ShowChallengeList();
                    break;
                case "btn2":
                    ShowRankList();

                    break;
                case "btn3":
                    ShowRecordList();

                    break;
            }
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
           
            switch (cmd)
            {
                // Full arena data: all three lists, rank award list, fight time and refresh time
                // are replaced together.
                case CMD.CMD_49003:
                    SCMD49003 obj = (SCMD49003)data;
                    
                    challengeList = obj.challengeList;
                    rankList = obj.rankList;
                    fightList = obj.fightList;

                    ArenaManager.Instance.arenaRankAwardList = obj.areanRankAwardList;
                    ArenaManager.Instance.fightTime = obj.fightTime;
                    ArenaManager.Instance.freshTime = obj.freshTime;

                    // The refresh deadline is recomputed from the new freshTime, so the countdown
                    // follows the server value.
                    freshTime = DateTime.Now.AddSeconds(ArenaManager.Instance.freshTime);

                    // Cleared so the OnTabClick below rebuilds the rows even when the first tab is
                    // already selected.
                    curSelTab = null;

                    ShowChallengeNum();

                    OnTabClick(tabsArr[0]);

                    //更新玩家主信息Vo的几个数
                    RoleManager.Instance.roleBaseInfo.arena_rank = obj.arena_rank;
                    RoleManager.Instance.roleBaseInfo.arena_score = obj.arena_score;
                    RoleManager.Instance.roleBaseInfo.honour = obj.honour;

                    //更新本地存储的玩家信息
                    LocalManager.Instance.UpdatePlayer("arena_rank", obj.arena_rank.ToString());
                    LocalManager.Instance.UpdatePlayer("arena_score", obj.arena_score.ToString());
                    LocalManager.Instance.UpdatePlayer("honour", obj.honour.ToString());

                    //更新玩家头像信息
                    if (RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent != null)
                    {
                        // Raising the role event also refreshes this window's PlayerInfoUI,
                        // through the OnMainRoleInfoUpdate handler added in OnStart.
                        RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent.Invoke();
                    }
                  
                    //更新竞技界面的几个数值
                    labScore.text = LanguageManager.Instance.GetValueByKey("ARENA_SCORE") + RoleManager.Instance.roleBaseInfo.arena_score;
                    // Both labels read the role info written just above, so they show the values
                    // from this reply.
                    labRank.text = LanguageManager.Instance.GetValueByKey("ARENA_RANK") + RoleManager.Instance.roleBaseInfo.arena_rank;
              

                    break;

                case CMD.CMD_49002:

                    SCMD49002 rsp49002 = (SCMD49002)data;

                    // Only a reply carrying opponent info leads to the fight; without it nothing
                    // changes and the window stays subscribed.
                    if (rsp49002.userInfo != null)
                    {
                        
                        // Release runs before the scene request so neither timer nor the network
                        // and role events keep calling this window.
                        Release();
                        ArenaManager.Instance.OtherPlayerBaseVO = rsp49002.userInfo;
                        ArenaManager.Instance.arena_Id = rsp49002.arena_id;

                        SceneManager.Instance.RequestEnterScence(0, 601);
                    }

                    break;

                case CMD.CMD_49006:

                    //打过别人之后刷新挑战列表
                    obj = (SCMD49003)data;

                    // The 49006 reply is read as an SCMD49003, but only the challenge list and
                    // refresh time are taken; rank and record lists keep their earlier contents.
                    challengeList = obj.challengeList;

                    ArenaManager.Instance.freshTime = obj.freshTime;
                    freshTime = DateTime.Now.AddSeconds(ArenaManager.Instance.freshTime);
                    
                    // Same reset as for 49003, so the challenge tab is rebuilt even if it is
                    // already selected.
                    curSelTab = null;
                    OnTabClick(tabsArr[0]);

                    break;

                case CMD.CMD_49007:

                    // This follows the request ChallengeNumRestoreTime sends when its countdown
                    // ends; the count is checked again from ArenaManager, which restarts the
                    // countdown if attempts are still below the maximum.
                    ShowChallengeNum();

                    break;


            }
        }

        private void clearList()
        {
            // The count is read once; Unity's Destroy removes objects only at the end of the
            // frame, so indexing by i still finds each existing child.
            for (int i = 0, count = listContent.transform.childCount; i < count; i++)
            {
                Transform trans = listContent.transform.GetChild(i);
                Destroy(trans.gameObject);
            }
        }

        void ShowChallengeNum()
        {
            // The countdown runs only while attempts are below the maximum and a restore time is
            // set; e.g. 3 of 5 with challenge_time 120 puts the deadline 120 s ahead and starts
            // the timer.
            if (ArenaManager.Instance.challenge_num < RoleManager.Instance.roleBaseInfo.arena_max_num && ArenaManager.Instance.challenge_time > 0)
            {
                challengeNumTimer = DateTime.Now.AddSeconds(ArenaManager.Instance.challenge_time);
                TimerManager.Instance.Start(challengeNumTimeId);
            }
            else
            {
                // Otherwise the plain count is shown at once, e.g. 5 of 5 gives "5/5".
                string numTxt = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();

                homeScene.MainInfoSetValue((int)MainInfoType.TIAOZHAN, numTxt);
            }
        }

        void ChallengeNumRestoreTime()
        {

            if (ArenaManager.Instance.challenge_num < RoleManager.Instance.roleBaseInfo.arena_max_num && ArenaManager.Instance.challenge_time > 0)
            {
                string numTxt = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
                // [33ff00]...[-] is NGUI colour markup, so the remaining time appears in green
                // after two spaces, e.g. "3/5  " followed by the countdown.
                numTxt = numTxt + "  " + "[33ff00]" + TimerUtils.GetIntervalTime(challengeNumTimer,false, true, true) + "[-]";
                homeScene.MainInfoSetValue((int)MainInfoType.TIAOZHAN, numTxt);
                
                // Seconds past the deadline: negative while waiting, 0 or more once it is reached;
                // 10 s before it gives -10.
                int lastTime = (int)(DateTime.Now - challengeNumTimer).TotalSeconds;

                if (lastTime >= 0)
                {
                    TimerManager.Instance.Stop(challengeNumTimeId);
                    // The timer stops before the request, so it is sent once; the 49007 reply
                    // calls ShowChallengeNum, which decides whether to start again.
                    SendDataToServer(CMD.CMD_49007);
                }
            }
            else
            {
                // Reached when the count is full or no restore time is set, including after
                // OnFront starts the timer with nothing to restore: one tick writes the plain
                // count and stops it.
                TimerManager.Instance.Stop(challengeNumTimeId);
                string numTxt = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
                homeScene.MainInfoSetValue((int)MainInfoType.TIAOZHAN, numTxt);
            }
        }

        void ShowChallengeList()
        {
            curTabType = 0;

            // With an empty challenge list no refresh row is added either.
            if (challengeList.Count > 0)
            {
                foreach (FriendVO friendVO in challengeList)
                {
                    AddArenaItem(curTabType, friendVO);
                }

                GameObject item = null;
                Transform trans = null;

                // The refresh row goes after the challenger rows and is set up like them:
                // draggable, parented under the table, local position and scale reset.
                item = ResourcesManager.Instance.InstantiateHUDObject("ArenaFreshItem");
                trans = item.transform;
                item.AddComponent<UIDragScrollView>().scrollView = listView;
                trans.parent = listContent.transform;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;

                EnableReFreshButton(trans);
            }
            
        }

        void EnableReFreshButton(Transform trans)
        {
            GameObject btnViewInfo = trans.FindChild("btnViewInfo").gameObject;
            // ChallengeReFreshTime later walks two parents up from this label to reach the row
            // again.
            labFreshTime = btnViewInfo.transform.FindChild("labDisabel").GetComponent<UILabel>();
            UILabel labBtn = btnViewInfo.transform.FindChild("Label").GetComponent<UILabel>();


            //距下一次刷新还有时间
            if (ArenaManager.Instance.freshTime > 0 )
            {
                // While freshTime is above 0 the button is disabled and the countdown label
                // replaces its text; the per-tick ChallengeReFreshTime keeps that label current.
                labFreshTime.gameObject.SetActive(true);
                btnViewInfo.GetComponent<UIButton>().enabled = false;

                labBtn.gameObject.SetActive(false);
                labFreshTime.gameObject.SetActive(true);
                // Asks the table to lay its children out again after the row's contents changed.
                listContent.repositionNow = true;

                //刷新按钮倒计时

                TimerManager.Instance.Start(freshTimeId);

                
            }
            else//否则玩家需要点击刷新
            {
                labFreshTime.gameObject.SetActive(false);
                labBtn.gameObject.SetActive(true);
                labBtn.text = LanguageManager.Instance.GetValueByKey("ARENA_FEFRESH_BUTTON");

                labFreshTime.gameObject.SetActive(false);
                btnViewInfo.GetComponent<UIButton>().enabled = true;
                // The refresh handler is attached only in this enabled branch.
                btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnFreshChallengeList;

                TimerManager.Instance.Stop(freshTimeId);

            }
        }

        void ChallengeReFreshTime()
        {
            // Unity's == treats a destroyed object as null, so ticks after clearList has removed
            // the row return here.
            if (labFreshTime == null || labFreshTime.transform == null)
            {
                return;
            }
            labFreshTime.text = LanguageManager.Instance.GetValueByKey("ARENA_FEFRESH_BUTTON_DISABEL") + TimerUtils.GetIntervalTime(freshTime, false, true, true);

            // Same sign rule as the restore countdown: 0 or more means the deadline has passed.
            int lastTime = (int)(DateTime.Now - freshTime).TotalSeconds;

            if (lastTime >= 0)
            {
                TimerManager.Instance.Stop(freshTimeId);
                ArenaManager.Instance.freshTime = 0;
                // labFreshTime sits at btnViewInfo/labDisabel, so two parents up is the row root
                // EnableReFreshButton expects; with freshTime now 0 it takes the enabled branch.
                EnableReFreshButton(labFreshTime.transform.parent.transform.parent);
            }
        }
        

        void ShowRankList()
        {
            rankNum = 1;
            curTabType = 1;

            foreach (FriendVO friendVO in rankList)
            {
                AddArenaItem(curTabType, friendVO);
            }
        }

        void ShowRecordList()
        {
            curTabType = 2;

            foreach (FriendVO friendVO in fightList)
            {
                AddArenaItem(curTabType, friendVO);
            }
        }

        void AddArenaItem(int type, FriendVO friendVO)
        {
            GameObject item = null;
            Transform trans = null;

            item = ResourcesManager.Instance.InstantiateHUDObject("ArenaItem");
            trans = item.transform;

            // The action button starts hidden; only the challenge and record branches may show it
            // again.
            trans.FindChild("buttons/btnViewInfo").gameObject.SetActive(false);
            // The player id becomes the row name; OnShowUserInfo and both challenge handlers parse
            // it back with int.Parse.
            item.name = friendVO.player_id.ToString();
            Transform child;
            UILabel UIlabTiaozhan = trans.FindChild("buttons/btnViewInfo/labTianZhan").GetComponent<UILabel>();
            UILabel UIlabFuChou = trans.FindChild("buttons/btnViewInfo/labFuChou").GetComponent<UILabel>();
            UIlabTiaozhan.text = LanguageManager.Instance.GetValueByKey("ARENA_TIAOZHAN");
            UIlabFuChou.text = LanguageManager.Instance.GetValueByKey("ARENA_FUCHOU");

            if (type == 0)
            {
                child = trans.FindChild("buttons/btnViewInfo");
                // state 0 shows the challenge button; any other value shows the win mark centred
                // where the button was.
                if (friendVO.state == 0)
                {
                    child.gameObject.SetActive(true);
                    child.gameObject.AddComponent<UIEventListener>().onClick = OnChallengePlayer;
                }
                else
                {
                    Transform win = trans.FindChild("buttons/win");
                    win.gameObject.SetActive(true);
                    win.localPosition = Vector3.zero;
                    child.gameObject.SetActive(false);
                }
            }
            else if (type == 1)
            {
                // Rows 1 to 3 get medal sprites arenajz01 to arenajz03; from row 4 on the number
                // is plain text, so the fifth row reads "5".
                if (rankNum < 4)
                {
                    child = trans.FindChild("buttons/ranknum");
                    child.gameObject.SetActive(true);
                    child.GetComponent<UISprite>().spriteName = "arenajz0" + rankNum.ToString();
                }
                else
                {
                    child = trans.FindChild("buttons/labRanknum");
                    child.gameObject.SetActive(true);
                    child.GetComponent<UILabel>().text = rankNum.ToString();
                }
                rankNum++;
            }
            else if (type == 2)
            {

                Transform win = trans.FindChild("buttons/win");
                win.gameObject.SetActive(true);

                // win 1 or 2 turns the row into a revenge button: 2 leaves it shown but disabled
                // and greyed, 1 wires OnFuChouChallengePlayer. Any other value keeps the win mark,
                // centred.
                if (friendVO.win == 1 || friendVO.win == 2)
                {

                    // The fight id is kept in a hidden label so OnFuChouChallengePlayer can read
                    // it back from the row.
                    trans.FindChild("buttons/fid").GetComponent<UILabel>().text = friendVO.id.ToString();
                    win.GetComponent<UISprite>().spriteName = "arenawd11";
                    win.gameObject.SetActive(false);
                    child = trans.FindChild("buttons/btnViewInfo");
                    child.gameObject.SetActive(true);
                    UIlabTiaozhan.gameObject.SetActive(false);
                    UIlabFuChou.gameObject.SetActive(true);
                    if (friendVO.win == 2)
                    {
                        child.GetComponent<UIButton>().enabled = false;
                        child.FindChild("Background").GetComponent<UISprite>().spriteName = "hsanniu01";
                        UIlabFuChou.gradientTop = new Color(0.8666667f, 0.8745098f, 0.8862745f);
                        UIlabFuChou.gradientBottom = new Color(0.42745098f, 0.42745098f, 0.42745098f);
                    }
                    else
                    {
                        child.gameObject.AddComponent<UIEventListener>().onClick = OnFuChouChallengePlayer;
                    }
                }
                else
                {
                    win.localPosition = Vector3.zero;
                }

            }

            // sex 1 gets arenaface01; any other value gets arenaface02.
            if (friendVO.sex == 1)
            {
                trans.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface01";
            }
            else
            {
                trans.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface02";
            }

            trans.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + friendVO.level.ToString();
            trans.FindChild("labName").GetComponent<UILabel>().text = friendVO.nickname;
            trans.FindChild("labJingJi").GetComponent<UILabel>().text = friendVO.arena_score.ToString();

            // The drag component lets the scroll view keep scrolling when a drag starts on a row.
            item.AddComponent<UIDragScrollView>().scrollView = listView;
            trans.parent = listContent.transform;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;

            // A click anywhere on the row opens that player's info window.
            item.gameObject.AddComponent<UIEventListener>().onClick = OnShowUserInfo;

            listContent.repositionNow = true;
        }

        void OnShowUserInfo(GameObject button)
        {
            // Throws if the row name is not the numeric player id set in AddArenaItem.
            int uid = int.Parse(button.name);


			UserInfoWindow win = ShowWindow("UserInfoWindow").GetComponent<UserInfoWindow>();
            win.uid = uid;
			win.OnCloseEvent = OnUserInfoWindowClose;
        }

        void OnUserInfoWindowClose()
        {
        }

        //挑战
        public void OnChallengePlayer(GameObject button)
        {
            CCMD49002 req49002 = new CCMD49002();
            // The button is row/buttons/btnViewInfo, so two parents up is the row, named with the
            // opponent's player id.
            req49002.uid =  int.Parse(button.transform.parent.parent.name);
            SendDataToServer(CMD.CMD_49002, req49002);
        }
        //复仇
        public void OnFuChouChallengePlayer(GameObject button)
        {
            CCMD49002 req49002 = new CCMD49002();
            // Revenge sends the fight id from the row's hidden fid label along with the opponent
            // uid; the 49002 reply is then handled like a normal challenge.
            int fightID = int.Parse(button.transform.parent.FindChild("fid").GetComponent<UILabel>().text);
            req49002.fid = fightID;
            req49002.uid = int.Parse(button.transform.parent.parent.name);
            SendDataToServer(CMD.CMD_49002, req49002);
        }

        //刷新挑战列表
        void OnFreshChallengeList(GameObject button)
        {
            ArenaManager.Instance.FreshChallengeList();
        }


        private void OnMainRoleInfoUpdate()
        {
            playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
        }

        override public void OnBack()
        {
            base.OnBack();
            // The restore countdown is stopped here and restarted in OnFront; if nothing is
            // restoring then, its first tick stops it again.
            TimerManager.Instance.Stop(challengeNumTimeId);
        }

        override public void OnFront()
        {
            base.OnFront();
            TimerManager.Instance.Start(challengeNumTimeId);
        }

        private void Release()
        {
            TimerManager.Instance.Stop(freshTimeId);
            TimerManager.Instance.Stop(challengeNumTimeId);
            // Both events live on singletons, so without these removals they would keep calling
            // this window's handlers.
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
        }

        override public void OnClose(GameObject button)
        {
            // Release runs before the base close so no timer or event handler still refers to this
            // window afterwards.
            Release();
            base.OnClose(button);
        }
    }
}
