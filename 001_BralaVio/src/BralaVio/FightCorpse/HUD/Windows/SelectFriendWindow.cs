/*
 * Shows the player's friends as selectable rows and reports the picked friend through
 * OnSelectFriendDelegateEvent. OnStart asks FriendManager for the friend list. The server reply
 * arrives as command CMD_15600 through the NetManager handler added in OnAwake, and it rebuilds
 * the rows from FriendManager.Instance.friendList. Each row stores the player id in its labId
 * label, which OnSelItem parses to look the friend up again. Selection toggles: picking the
 * selected row again clears it and reports null.
 */
using System;
using UnityEngine;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.Friend;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class SelectFriendWindow : BaseWindow {
		public GameObject friendList;
		
		public delegate void SelectFriendDelegateEvent(FriendVO friendVO);
		private UIScrollView listView;
		private UITable listContent;
		private GameObject curSelTab;
		
		private GameObject selFriendItem;
		
		[HideInInspector]
		public SelectFriendDelegateEvent OnSelectFriendDelegateEvent;
		[HideInInspector]
		public int curFriendId = 0;
		/// <summary>
		/// Counter for the item_N row names; it is reset in OnStart and at each rebuild.
		/// </summary>
		private int fIndex = 0;
		
		public override void OnAwake ()
		{
			transform.FindChild("Anchor/offset/Anchor_TOP/offset/Label").GetComponent<UILabel>().text=LanguageManager.Instance.GetValueByKey("LABLE_91");
			// The handler added here is removed again in OnClose.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			base.OnAwake();
		}
		
		
		public override void OnStart ()
		{
			fIndex = 0;
			friendList.SetActive(true);
			listView = friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
			listContent = friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();

			listView = friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
			listContent = friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
			
			FriendManager.Instance.GetUserList(FriendDataType.FRIEND_LIST);
			base.OnStart ();
			NGUITools.BringForward(this.gameObject);
			NewStepManager.Instance.CheckNewStep();
		}
		
		private void AddFriendItem(int type, FriendVO friendVO)
		{
			GameObject friendItem = ResourcesManager.Instance.InstantiateHUDObject("FriendItem2");
			friendItem.name = "item_" + (fIndex);
			fIndex++;
			// A sex of 1 gets arenaface01; any other value gets arenaface02.
			if (friendVO.sex == 1) {
				friendItem.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface01";
			} else {
				friendItem.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface02";
			}

			Transform trans = friendItem.transform;
			trans.FindChild("labId").GetComponent<UILabel>().text = friendVO.player_id.ToString();
			trans.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + friendVO.level;
			trans.FindChild("labName").GetComponent<UILabel>().text = friendVO.nickname;
			
			UIDragScrollView dragScrollView = friendItem.AddComponent< UIDragScrollView > ();
			dragScrollView.scrollView = listView;
			trans.parent = listContent.transform;
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;
			
			// OnSelItem receives the row GameObject itself as its argument.
			friendItem.gameObject.AddComponent<UIEventListener>().onClick = OnSelItem;

			// Preselection goes through OnSelItem, so the delegate also fires for it when one is
			// set.
			if (curFriendId == friendVO.player_id) {
				OnSelItem(friendItem);
			}
			listContent.repositionNow = true;
		}
		
		public void OnSelItem(GameObject button)
		{
			// The previous row is always reset first; if it is also the clicked row, the else
			// branch clears the selection.
			if (selFriendItem != null) {
				selFriendItem.transform.FindChild("bg").GetComponent<UISprite>().spriteName="instance02";
				selFriendItem.transform.FindChild("buttons/btnCheck").GetComponent<UIToggle>().value = false;
			}
			if (selFriendItem != button) {
				selFriendItem = button;
				selFriendItem.transform.FindChild("bg").GetComponent<UISprite>().spriteName="tanchuangmb01";
				selFriendItem.transform.FindChild("buttons/btnCheck").GetComponent<UIToggle>().value = true;
				if (OnSelectFriendDelegateEvent != null) {
					// The friend is looked up by the indexer, which throws KeyNotFoundException if
					// the parsed id is no longer a key.
					int pid = int.Parse(selFriendItem.transform.FindChild("labId").GetComponent<UILabel>().text);
					OnSelectFriendDelegateEvent(FriendManager.Instance.friendList[pid]);
				}
			} else {
				selFriendItem = null;
				if (OnSelectFriendDelegateEvent != null) {
					OnSelectFriendDelegateEvent(null);
				}
			}
		}
		
		private void OnShowUserInfo(GameObject button)
		{
			// The id is parsed from the name of the GameObject two levels above the clicked
			// button.
			GameObject go = button.transform.parent.parent.gameObject;
			int uid = int.Parse(go.name);
			
			GameObject npcInfoWin = ShowWindow("UserInfoWindow");
			npcInfoWin.GetComponent<UserInfoWindow>().uid = uid;
		}
		
		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{ 
				case CMD.CMD_15600:
					ShowFriendList();
					break;
			}
		}
		
		private void ShowFriendList()
		{
			// A later reply draws the list again: the old rows go, and the names start again at item_0.
			for (int i = 0; i < listContent.transform.childCount; i++) {
				// Destroy takes effect at the end of the frame, so childCount stays fixed while
				// the loop walks the children by index.
				Destroy(listContent.transform.GetChild(i).gameObject);
			}
			fIndex = 0;
			foreach (FriendVO friendVO in FriendManager.Instance.friendList.Values) {
				// Whole hours are truncated, so hours > 23 means at least 24 full hours away. For
				// example, 23.9 hours gives 23, which is left out.
				int hours = (int)DateTime.Now.Subtract(friendVO.flight_time).TotalHours;
				if (hours > 23) {
					AddFriendItem(0, friendVO);
				}
			} 
		}
		
		public override void OnClose (GameObject button)
		{
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			base.OnClose (button);
		}
	}
}
