/*
 * Shows the player's mail as a list with two tabs: one tab lists mail of type FRIEND and the other
 * lists type SYSTEM, both read from MailManager's mailList. OnStart wires the get-all button,
 * subscribes to server data and opens the first tab; OnClose removes that subscription. Each tab
 * switch destroys the current rows and builds new ones. Each row carries its mail id as its
 * GameObject name, which the click handler parses to find the mail for the detail window. The
 * get-all button sends command 61001, and the reply under the same number rebuilds the open tab
 * and shows any goods received.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Mail;
using BrateLix.Scene.Characters;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class MailWindow : BaseWindow
	{
		public UIButton btnXianShi;
		public UIButton btnRongYu;
		public GameObject[] tabsArr;
		public UIButton btnGetAllGoods;
		public UIScrollView listView;
		public UITable listContent;
		/// <summary>
		/// Tab whose list is on screen; OnTabClick skips work when it is clicked again, and setting
		/// it to null forces a rebuild.
		/// </summary>
		private GameObject curSelTab;
		
		public override void OnAwake ()
		{
			InitTab (tabsArr);
			//set title
			transform.FindChild ("Anchor_top/title/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_148");
			transform.FindChild ("Anchor/List/tabs/btnXianShi/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_149");
			transform.FindChild ("Anchor/List/tabs/btnXianShi/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_150");
			transform.FindChild ("Anchor/List/tabs/btnRongYu/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_151");
			transform.FindChild ("Anchor/List/tabs/btnRongYu/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_152");
			transform.FindChild ("Anchor/btnGetAll/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_153");
			base.OnAwake ();
		}
		
		public override void OnStart ()
		{
			btnGetAllGoods.gameObject.AddComponent <UIEventListener> ().onClick = this.OnGetAllGoods;
			NetManager.Instance.OnReceiveServerData += this.OnReceiveServerData;
			// curSelTab is still null here, so this always builds the friend list on open.
			OnTabClick(btnXianShi.gameObject);
			SetNotice();
			base.OnStart ();
		}
		
		private void SetNotice()
		{
			// Refreshes the notice flags before they are read; tabsArr must hold at least two
			// tabs, each with a NoticeItem, in the order friend then system.
			NoticeManager.Instance.CheckMailNotice();
			tabsArr[0].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.MAIL_NOTICE1;
			tabsArr[1].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.MAIL_NOTICE2;
		}
		
		public override void OnTabClick (GameObject button)
		{
			if(curSelTab == button)
			{
				return;
			}
			listView.ResetPosition();
			clearList();
			curSelTab = button;
			// Every tab is reset to its normal look first, so only the clicked tab ends up
			// highlighted.
			foreach(GameObject tab in tabsArr)
			{
				tab.transform.Find("selbg").gameObject.SetActive(false);
				tab.transform.Find("labSel").gameObject.SetActive(false);
				tab.transform.Find("labNormal").gameObject.SetActive(true);
				tab.transform.Find("Background").gameObject.SetActive(true);
			}
			button.transform.Find("labSel").gameObject.SetActive(true);
			button.transform.Find("selbg").gameObject.SetActive(true);
			button.transform.Find("labNormal").gameObject.SetActive(false);
			button.transform.Find("Background").gameObject.SetActive(false);
			
			// Matched by GameObject name; a tab with any other name leaves the list empty.
			switch (button.name)
			{
				case "btnXianShi":
				ShowFriendMailList();
					break;
				case "btnRongYu":
				ShowSysMailList();
					break;
				default:
					break;
			}
			SetNotice();
		}
		
		private void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch (cmd)
			{
			case 61001 :
				
				// Clearing curSelTab defeats the same-tab early return, so the tab that is already
				// open is rebuilt from the updated mail data.
				GameObject tabTemp = curSelTab;
					curSelTab = null;
					OnTabClick(tabTemp);
			
				//收到物品界面
				if(data.gotGoodsDic.Values.Count > 0)
				{
					// Only shown when the reply lists at least one received good.
					GetGoodsWin gotGoodsWin = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
					gotGoodsWin.SetData(data.gotGoodsDic);
				}
				break;
			}
		}
		
		private void clearList()
		{
			// Destroy is deferred to the end of the frame, so children stay in place and indices
			// 0..imax-1 remain valid through the loop.
			for(int i = 0, imax = listContent.transform.childCount; i < imax; i++) 
			{
				Transform child = listContent.transform.GetChild(i);
				GameObject.Destroy(child.gameObject);
			}
		}
		
		private void ShowFriendMailList()
		{
			foreach(MailVO m in MailManager.Instance.mailList.Values)
			{
				if(m.type == MailType.FRIEND)
				{
					AddMailItem(m);
				}
			}
		}
		
		private void ShowSysMailList()
		{
			foreach(MailVO m in MailManager.Instance.mailList.Values)
			{
				if(m.type == MailType.SYSTEM)
				{
					AddMailItem(m);
				}
			}
		}
		
		private void AddMailItem (MailVO mailVO)
		{
			GameObject gameObject = null;
			Transform transform = null;
			gameObject = ResourcesManager.Instance.InstantiateHUDObject("MailItem");
			transform = gameObject.transform;
			// The id stored as the name is read back by OnShowMailDetail with int.Parse.
			gameObject.name = mailVO.id.ToString();
			
			transform.FindChild("labTitle").GetComponent<UILabel>().text = mailVO.title;
			gameObject.AddComponent <UIEventListener> ().onClick = this.OnShowMailDetail;
			// Lets a drag that starts on a row scroll the list view.
			gameObject.AddComponent <UIDragScrollView>().scrollView = listView;
			transform.parent = listContent.transform;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			// Asks the UITable to lay out the new row with the others.
			listContent.repositionNow = true;
		}
		
		public void OnShowMailDetail (GameObject button)
		{
			MailVO info = null;
			// Linear search by id; if no mail matches, for example because it was removed, no
			// window opens.
			int id = int.Parse(button.name);
			foreach(MailVO m in MailManager.Instance.mailList.Values)
			{				
				if(id == m.id)
				{
					info = m;
					break;
				}
			}
			if(info != null)
			{
				MailDetailWindow window=ShowWindow("MailDetailWindow").GetComponent<MailDetailWindow>();
				window.OnShowMailDetail(info);
			}
		}
		
		private void OnGetAllGoods (GameObject button)
		{
			CCMD61001 comm = new CCMD61001 ();
			comm.id = -1;
			// The reply comes back through OnReceiveServerData under the same command number.
			SendDataToServer (61001, comm);
		}
		
		public override void OnClose (GameObject button)
		{
			// Pairs with the subscription in OnStart so a closed window no longer reacts to server
			// data.
			NetManager.Instance.OnReceiveServerData -= this.OnReceiveServerData;
			base.OnClose(button);
		}
	}
}
