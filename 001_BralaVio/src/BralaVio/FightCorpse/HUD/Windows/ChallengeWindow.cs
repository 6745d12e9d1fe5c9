/*
 * Shows the player's endless-challenge state and starts a challenge fight. Opening the window
 * subscribes to NetManager, draws ChallengeManager's cached info and asks for fresh info (59001).
 * The 59001 reply updates the manager and redraws. The start button sends 59004. A 59004 reply
 * carrying userInfo unsubscribes, stores the opponent and the challenge id in ChallengeManager,
 * and requests the scene change.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Challenge;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 无限挑战界面: the player's floor, best floor, rank and tries (ChallengeManager's state,
    /// asked again on opening, 59001); btnStart asks for the next floor's opponent (59004), whose
    /// reply enters the challenge fight.
    /// </summary>
    public class ChallengeWindow : BaseWindow
    {
        public UILabel labLevel;
        public UILabel labBest;
        public UILabel labRank;
        public UILabel labNum;
        public GameObject btnStart;

        override public void OnAwake()
        {
            base.OnAwake();
            btnStart.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("CHALLENGE_START");
            btnStart.AddComponent<UIEventListener>().onClick = OnStartChallenge;
        }

        override public void OnStart()
        {
            // Paired with Release in OnClose and in the 59004 branch; without it the handler would
            // keep running after the window is gone.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            // Draws the cached state at once, before the reply arrives; if no info is cached yet,
            // the labels stay as they are.
            ShowChallengeInfo();
            SendDataToServer(CMD.CMD_59001);
            base.OnStart();
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_59001:
                    ChallengeManager.Instance.UpdateChallengeInfo((SCMD59001)data);
                    ShowChallengeInfo();
                    break;
                case CMD.CMD_59004:
                    // The 59004 reply is read as an SCMD49002; when userInfo is null nothing
                    // happens and the window stays open.
                    SCMD49002 rsp59004 = (SCMD49002)data;
                    if (rsp59004.userInfo != null)
                    {
                        // Detached before the scene change, as the arena window does.
                        Release();
                        // Stored before RequestEnterScence, so it is in place by the time the
                        // scene request is made.
                        ChallengeManager.Instance.OtherPlayerBaseVO = rsp59004.userInfo;
                        ChallengeManager.Instance.challenge_Id = rsp59004.arena_id;
                        SceneManager.Instance.RequestEnterScence(0, 602);
                    }
                    break;
            }
        }

        void ShowChallengeInfo()
        {
            SCMD59001 info = ChallengeManager.Instance.ChallengeInfo;
            if (info == null)
            {
                return;
            }
            labLevel.text = LanguageManager.Instance.GetValueByKey("CHALLENGE_LEVEL") + info.level;
            labBest.text = LanguageManager.Instance.GetValueByKey("CHALLENGE_BEST") + info.best;
            labRank.text = LanguageManager.Instance.GetValueByKey("ARENA_RANK") + info.rank;
            // Tries read as used over maximum, e.g. num 2 and max_num 5 give "2/5".
            labNum.text = LanguageManager.Instance.GetValueByKey("CHALLENGE_NUM") + info.num + "/" + info.max_num;
        }

        void OnStartChallenge(GameObject button)
        {
            SendDataToServer(CMD.CMD_59004);
        }

        private void Release()
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
        }

        override public void OnClose(GameObject button)
        {
            // Unsubscribes before the base close so that no reply reaches a closed window.
            Release();
            base.OnClose(button);
        }
    }
}
