/*
 * Death dialog offering a paid revive or a return to the home scene. Initialize writes the
 * captions and the revive price and wires the five buttons; OnStart subscribes to NetManager's
 * server data. The OK button runs the scene's payment check for reviveCost with DoReLive as its
 * callback, and DoReLive sends CMD_20004. The reply stores the next revive cost, re-adds the main
 * player and closes the window. The other buttons go to the home scene, three of them first
 * setting SceneManager.openId.
 */
using System;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene;
using BrateLix.Net;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ReLifePanel : BaseWindow
	{
		public DelegateEvent OnOKEvent;
		public DelegateEvent OnCancleEvent;
        public UILabel Messsage;
        public UILabel labReviveCost;
		public GameObject OKBtn;
		public GameObject CancleBtn;
        public GameObject btnUp;
        public GameObject btnCG;
        public GameObject btnCS;
        public void AddHandler(DelegateEvent OKEvent, DelegateEvent CancelEvent)
        {
            OnOKEvent = OKEvent;
            OnCancleEvent = CancelEvent;
        }
        public override void Initialize()
        {
            transform.FindChild("Anchor/btnCancel/Label").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_142");
            transform.FindChild("Anchor/btnOk/Label").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_143");
            transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_144");
			base.Initialize();
            string tempStr = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("CASHSHOP_PRICE");
            // Every # in the localized price text is replaced by the cost, e.g. a cost of 20 turns
            // "Cost: #" into "Cost: 20".
            tempStr = tempStr.Replace("#", SceneManager.Instance.reviveCost.ToString());
            
            labReviveCost.text = tempStr;
            Messsage.text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("playerDie"); 
			OKBtn.AddComponent<UIEventListener>().onClick = OKHandler;
			CancleBtn.AddComponent<UIEventListener>().onClick = CancleHandler;
            btnUp.AddComponent<UIEventListener>().onClick = UpHandler;
            btnCG.AddComponent<UIEventListener>().onClick = CGHandler;
            btnCS.AddComponent<UIEventListener>().onClick = CSHandler;
        }
        void UpHandler(GameObject go)
        {
            // Each of the three shortcut buttons sets openId to 1, 2 or 3 on SceneManager before
            // heading home.
            SceneManager.Instance.openId = 1;
            CancleHandler(go);
        }

        void CGHandler(GameObject go)
        {
            SceneManager.Instance.openId = 2;
            CancleHandler(go);
        }

        void CSHandler(GameObject go)
        {
            SceneManager.Instance.openId = 3;
            CancleHandler(go);
        }
        public override void OnStart()
        {
            // The handler is attached when the window starts, so the CMD_20004 reply sent after OK
            // is caught.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            base.OnStart();
			AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1117), this.gameObject);
        }

		void OKHandler(GameObject go)
		{
            // DoReLive is passed to the payment check as its callback, and the revive request goes
            // out from that callback.
            SceneManager.Instance.CurrentSence.PayMentCheck("PAYMENT_ITEM1", SceneManager.Instance.reviveCost, DoReLive);
		}

        void DoReLive()
        {
            SendDataToServer(CMD.CMD_20004);
        }
		void CancleHandler(GameObject go)
		{
            SceneManager.Instance.EnterHomeScence();
		}


        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_20004:
                    // Any rewards in the reply are shown in a GetGoodsWin first.
                    if (data.gotGoodsDic.Values.Count>0)
                    {
                        GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        win.SetData(data.gotGoodsDic);
                    }
                    // The handler is removed here and again in OnClose; removing a delegate that
                    // is no longer attached is a no-op in C#.
                    NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
                    // The reply carries the next revive price, which the next dialog's Initialize
                    // will show.
                    SceneManager.Instance.reviveCost = ((SCMD20004)data).reviveCost;
                    SceneManager.Instance.CurrentSence.AddMainPlayer();
                    Close();
                    break;
            }
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
	}
}
