/*
 * Runs a four-tab friends window (friends, search, applications, recommendations); each tab button
 * is matched by its name and switches which list panel is visible. The active panel's scroll view
 * and table are held in shared fields that ClearList and AddFriendItem draw into, so every Show
 * method points them at its panel first. Requests go out through SendDataToServer, and replies
 * come back through a NetManager event subscribed in Initialize and removed in OnClose. Replies
 * trigger redraws from FriendManager's cached lists. Row buttons store the clicked row in
 * selFriendItem, and the confirm callbacks read that row later to get player_id.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO.Friend;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Scene.Friend;

namespace BralaVio.FightCorpse.HUD.Windows{
	public class FriendWindow : BaseWindow {
		public UIButton btnFriendList;
		public UIButton btnSearchFriend;
		public UIButton btnAppList;
		public UIButton btnRecommList;
		public GameObject[] tabsArr;

		public UIButton btnDeleteFriend;
		public UIButton btnSearch;
		public UIInput txtKeyWord;
		public UIButton btnAddFriend;

		public GameObject friendList;
		public GameObject searchList;
		public GameObject applyList;
		public GameObject recommList;

		/// <summary>
		/// Whatever these point at is what ClearList empties and AddFriendItem fills.
		/// ShowSearchList does not reassign them, so search results land in the search panel only
		/// because the search tab set them.
		/// </summary>
		UIScrollView listView;
		UITable listContent;

		GameObject curSelTab;
		/// <summary>
		/// The FriendItem root of the row being acted on. It is set by row clicks, read by the
		/// deferred confirm callbacks, and cleared on tab change and after a deletion reply.
		/// </summary>
		GameObject selFriendItem;
		/// <summary>
		/// Remembers the uid sent in the last 15604 request, so the reply can remove that entry
		/// from FriendManager.friendList.
		/// </summary>
		int delFriendId;

		public override void Initialize() {
			transform.FindChild("Anchor_Content/offset/friendList/btnChallenge/labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_173");
			transform.FindChild("Anchor_Content/offset/friendList/btnDelete/labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_174");
			transform.FindChild("Anchor_Content/offset/tabs/btn1/labNormal").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_175");
			transform.FindChild("Anchor_Content/offset/tabs/btn1/labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_176");
			transform.FindChild("Anchor_Content/offset/tabs/btn2/labNormal").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_177");
			transform.FindChild("Anchor_Content/offset/tabs/btn2/labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_178");
			transform.FindChild("Anchor_Content/offset/tabs/btn3/labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_179");
			transform.FindChild("Anchor_Content/offset/tabs/btn3/labNormal").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_180");
			transform.FindChild("Anchor_Content/offset/tabs/btn4/labNormal").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_181");
			transform.FindChild("Anchor_Content/offset/tabs/btn4/labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_182");
			transform.FindChild("Anchor_Content/offset/searchList/btnAdd/labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_183");
			transform.FindChild("Anchor_Content/offset/searchList/Input/Label").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_184");
			transform.FindChild("Anchor_Content/offset/searchList/Input/btnSearch/labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_185");

			// Paired with the removal in OnClose; without that removal, a closed window would keep
			// getting callbacks.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			
			btnSearch.gameObject.AddComponent<UIEventListener>().onClick = OnSerachClick;
			btnAddFriend.gameObject.AddComponent<UIEventListener>().onClick = OnAddFriendClick;
			btnDeleteFriend.gameObject.AddComponent<UIEventListener>().onClick = OnDeleteFriendClick;
			
			base.Initialize();

			// Replaces the title entries with three: None, Love and FriendNum.
			mTitleInfo.Clear();
			mTitleInfo.Add(TitleType.None);
			mTitleInfo.Add(TitleType.Love);
			mTitleInfo.Add(TitleType.FriendNum);
			
			InitTab(tabsArr);
		}

		public override void OnStart() {
			// Selecting the friends tab first points listView and listContent at the friend panel
			// before the list request's reply arrives.
			OnTabClick(btnFriendList.gameObject);

			getFriendList();
			
			SetNotice();
			base.OnStart();
		}

		void getFriendList()
		{
			FriendManager.Instance.GetUserList(FriendDataType.FRIEND_LIST);
		}

		public override void OnTabClick(GameObject button) {
			// Clicking the current tab does nothing. To force a redraw of the open tab, a caller
			// sets curSelTab to null first, as the 15500 handler does.
			if(curSelTab == button)
				return;
			
			if(selFriendItem != null)
			{
				selFriendItem = null;
			}
			
			curSelTab = button;
			// Every tab is first reset to its normal look, then only the clicked one gets the
			// selected background and label.
			foreach(GameObject btn in tabsArr)
			{
				btn.transform.Find("selbg").gameObject.SetActive(false);
				btn.transform.Find("labSel").gameObject.SetActive(false);
				btn.transform.Find("labNormal").gameObject.SetActive(true);
				btn.transform.Find("Background").gameObject.SetActive(true);
			}
			button.transform.Find("labSel").gameObject.SetActive(true);
			button.transform.Find("selbg").gameObject.SetActive(true);
			button.transform.Find("labNormal").gameObject.SetActive(false);
			button.transform.Find("Background").gameObject.SetActive(false);
			
			friendList.SetActive(false);
			searchList.SetActive(false);
			applyList.SetActive(false);
			recommList.SetActive(false);
			
			// The btn1 and btn2 cases only swap panels; the friend list draws when the server
			// replies and the search list after a search. The btn3 and btn4 cases draw at once
			// from FriendManager's cache. A name outside btn1–btn4 leaves listView on the previous
			// panel.
			switch(button.name)
			{
				case "btn1":
				{
					friendList.SetActive(true);
					listView = friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
					listContent = friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
				}break;
				case "btn2":
				{
					searchList.SetActive(true);
					listView = searchList.transform.FindChild("ListView").GetComponent<UIScrollView>();
					listContent = searchList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
				}break;
				case "btn3":
				{
					applyList.SetActive(true);
					listView = applyList.transform.FindChild("ListView").GetComponent<UIScrollView>();
					listContent = applyList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
					ShowApplyList();
				}break;
				case "btn4":
				{
					recommList.SetActive(true);
					listView = recommList.transform.FindChild("ListView").GetComponent<UIScrollView>();
					listContent = recommList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
					ShowRecommFriendList();
				}break;
			}
			
			NGUITools.BringForward(listView.gameObject);
		}

		void OnSerachClick (GameObject button) {		
			
			// Trimming applies to both the check and the sent value: "  ab " is sent as "ab",
			// while a whitespace-only entry sends nothing.
			if(txtKeyWord.value.Trim() == string.Empty)
				return;

			CCMD15601 data = new CCMD15601();
			data.keyword = txtKeyWord.value.Trim();
			SendDataToServer(15601, data);
		}

		private void OnReceiveServerData(int cmd, BaseCommand data) {
			switch(cmd)
			{
				// These three commands share the SCMD15600 reply shape; OnServerCallBack decides
				// by its type field which list, if any, to draw.
				case 15600:
				case 15601:
				case 15602:{
					OnServerCallBack((SCMD15600)data);
				}break;
				// Replies to all 15603 requests (type 0 look, 1 agree, 2 refuse) end here and
				// redraw both lists. ShowFriendList runs last, so listView and listContent are
				// left pointing at the friend panel.
				case 15603:{

					ShowApplyList();
					ShowFriendList();

					SetNotice();

				}break;
				case 15604:{

					// The local entry of the friend whose deletion was sent is dropped by
					// player_id before the list is redrawn, whatever is selected by now.
					FriendManager.Instance.friendList.Remove(delFriendId);
					// The row object is about to be destroyed by the redraw, so the reference is
					// dropped rather than left pointing at it.
					selFriendItem = null;

					ShowFriendList();

				}break;
				// Only non-empty pushes act. If the apply tab is open, curSelTab is nulled so
				// OnTabClick passes its same-tab guard and redraws the apply list.
				case 15500:{
					if(data.friendApplyList.Count > 0)
					{
						SetNotice();
						if(curSelTab == tabsArr[2].gameObject)
						{
							curSelTab = null;
							OnTabClick(tabsArr[2].gameObject);
						}
					}
				}break;
			}
		}

		void SetNotice()
		{
			Common.NoticeManager.Instance.ChecFriendNotice();
			// tabsArr[2] is the tab whose NoticeItem marker mirrors FRIEND_NOTICE1, the same index
			// the 15500 handler treats as the apply tab.
			tabsArr[2].GetComponent<NoticeItem>().isNotice = Common.NoticeManager.Instance.FRIEND_NOTICE1;
		}

		void OnServerCallBack(SCMD15600 data)
		{
			// Replies with any other type draw nothing.
			if(data.type == FriendDataType.SEARCH_LIST)	//搜索返回
			{
				ShowSearchList(data.userList);
			}
			else if(data.type == FriendDataType.FRIEND_LIST)
			{
				ShowFriendList();
			}
		}

		void ClearList()
		{
			// The count is read once before the loop. Unity's Destroy only takes effect at the end
			// of the frame, so GetChild(i) still sees every child while the loop runs.
			for(int i=0,count=listContent.transform.childCount;i<count; ++i)
			{
				Transform child = listContent.transform.GetChild(i);
				Destroy(child.gameObject);
			}
		}

		void ShowFriendList()
		{
			// Always redraws into the friend panel, whichever tab is showing.
			listView = friendList.transform.FindChild("ListView").GetComponent<UIScrollView>();
			listContent = friendList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
			ClearList();
			foreach(FriendVO friendVo in FriendManager.Instance.friendList.Values)
			{
				AddFriendItem(FriendDataType.FRIEND_LIST,friendVo);
			}
		}

		void ShowSearchList(List<FriendVO> userList)
		{
			ClearList();
			foreach(FriendVO friendVo in userList)
			{
				AddFriendItem(FriendDataType.SEARCH_LIST,friendVo);
			}
		}

		void ShowApplyList()
		{
			listView = applyList.transform.FindChild("ListView").GetComponent<UIScrollView>();
			listContent = applyList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
			ClearList();
			bool isLookNotice = false;
			foreach(FriendVO friendVo in FriendManager.Instance.applyList.Values)
			{
				if(friendVo.state == 0)	//未知状态的				 
				{
					isLookNotice = true;
				}
				AddFriendItem(FriendDataType.APPLY_LIST,friendVo);
			}
			
			// At most one "viewed" request is sent per draw, however many entries have state 0.
			if(isLookNotice)
			{
				CCMD15603 look = new CCMD15603();
				look.type = 0;	//0查看了申请列表
				SendDataToServer(15603, look);
			}
		}

		void ShowRecommFriendList()
		{
			ClearList();
			listView = recommList.transform.FindChild("ListView").GetComponent<UIScrollView>();
			listContent = recommList.transform.FindChild("ListView/ListContent").GetComponent<UITable>();
			foreach(FriendVO friendVo in FriendManager.Instance.recommList)
			{
				AddFriendItem(FriendDataType.RECOMM_LIST,friendVo);
			}
		}

		//添加子项
		void AddFriendItem(int type , FriendVO friendVO)
		{
			// Each row is a new prefab instance, so SetDate's show/hide changes start from the
			// prefab's default buttons.
			GameObject obj = ResourcesManager.Instance.InstantiateHUDObject("FriendItem");
			FriendItem item = obj.GetComponent<FriendItem>();
			item.SetDate(friendVO,type);
			//判断状态，是好友还是陌生人好友列表更多的选项，陌生人，申请同意还是回绝，等等
			if(type == FriendDataType.FRIEND_LIST)	//好友
			{
				// On friend rows, btnViewInfo acts as the delete button, matching the
				// FRIEND_DELETE caption that SetDate gives it.
				item.btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnDeleteFriendClick;
				item.btnGive.gameObject.AddComponent<UIEventListener>().onClick = OnGiveFriendLove;
			}
			else if(type == FriendDataType.SEARCH_LIST)		//陌生人好友跳转，所有按钮都是发请求
			{
				item.btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
				item.btnGive.gameObject.AddComponent<UIEventListener>().onClick = OnAddFriendClick;
				item.btnAdd.gameObject.AddComponent<UIEventListener>().onClick = OnAddFriendClick;
			}
			else if(type == FriendDataType.APPLY_LIST)		//申请列表
			{
				item.btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnAgreedAddClick;
				item.btnGive.gameObject.AddComponent<UIEventListener>().onClick = OnRefuseAddClick;
			}
			else if(type == FriendDataType.RECOMM_LIST)	//好友推荐		
			{
				item.btnAdd.gameObject.AddComponent<UIEventListener>().onClick = OnAddFriendClick;
			}
			
			// Lets a drag that starts on a row scroll the current list instead of being swallowed
			// by the row.
			obj.AddComponent<UIDragScrollView>().scrollView = listView;
			Transform tran = obj.transform;
			tran.parent = listContent.transform;
			tran.localPosition = Vector3.zero;
			tran.localScale = Vector3.one;
			// A click on the row body, not on one of its buttons, opens the user info window
			// through OnSelItem.
			obj.gameObject.AddComponent<UIEventListener>().onClick = OnSelItem;
			
			// Asks the UITable to lay the rows out again, since each new row is first placed at
			// the table origin.
			listContent.repositionNow = true;
		}

		public void OnSelItem(GameObject button)
		{
			selFriendItem = button;
			GameObject go = ShowWindow("UserInfoWindow");
			// Reads the uid from the clicked row's FriendItem, which is why rows must carry that
			// component.
			go.GetComponent<UserInfoWindow>().uid = selFriendItem.GetComponent<FriendItem>().friendVO.player_id;
		}

		//提出申请添加好友//下面几个操作都对一个对象操作
		void OnAddFriendClick (GameObject button) {		
			// Row buttons sit two levels below the FriendItem root; the handlers below depend on
			// that prefab hierarchy. The panel's own button acts on the row picked last, if any.
			if(button != btnAddFriend.gameObject)
				selFriendItem = button.transform.parent.parent.gameObject;
			if(selFriendItem == null)
				return;
			FriendItem item = selFriendItem.GetComponent<FriendItem>();
			int uid = item.friendVO.player_id;

			FriendManager.Instance.ApplyAddFriend(uid);
		}

		//请求删除好友
		void OnDeleteFriendClick (GameObject button) {		
			// The panel's own delete button acts on the last selected row; with none selected, no
			// confirm is shown.
			if(button != btnDeleteFriend.gameObject)
				selFriendItem = button.transform.parent.parent.gameObject;
			if(selFriendItem == null)
				return;

			// No request is sent until the player confirms, and the uid is read from selFriendItem
			// only then, inside OnRequestDeleteFriend.
			AlertConfirm(Common.LanguageManager.Instance.GetValueByKey("DELETE_FRIEND_CONFIRM"),OnRequestDeleteFriend);
		}

		void OnRequestDeleteFriend () {	
			FriendItem item = selFriendItem.GetComponent<FriendItem>();
			int uid = item.friendVO.player_id;
			
			CCMD15604 data = new CCMD15604();
			data.uid = uid;
			// Stored before sending, because the 15604 reply carries nothing this handler uses to
			// find the removed entry.
			delFriendId = uid;
			
			SendDataToServer(15604 , data);
		}

		//申请列表，同意加好友
		void OnAgreedAddClick (GameObject button) {	
			selFriendItem = button.transform.parent.parent.gameObject;
			FriendItem item = selFriendItem.GetComponent<FriendItem>();
			int uid = item.friendVO.player_id;
			
			CCMD15603 data = new CCMD15603();
			// The same 15603 request is sent with type 1 here and type 2 from OnRefuseAdd; the
			// reply for either redraws both the apply and friend lists.
			data.type = 1;
			data.uid = uid;
			SendDataToServer(15603 , data);
		}

		//拒绝加好友
		void OnRefuseAddClick (GameObject button) {			
			selFriendItem = button.transform.parent.parent.gameObject;

			// The refusal request goes out only from the confirm callback, using the row recorded
			// just above.
			AlertConfirm(Common.LanguageManager.Instance.GetValueByKey("REFUSE_FRIEND_CONFIRM"),OnRefuseAdd);
		}

		void OnRefuseAdd()
		{
			FriendItem item = selFriendItem.GetComponent<FriendItem>();
			int uid = item.friendVO.player_id;
			
			CCMD15603 data = new CCMD15603();
			data.type = 2;
			data.uid = uid;
			SendDataToServer(15603 , data);
		}

		void OnGiveFriendLove (GameObject button) {	
			selFriendItem = button.transform.parent.parent.gameObject;
			FriendItem item = selFriendItem.GetComponent<FriendItem>();
			int uid = item.friendVO.player_id;
			
			CCMD15605 data = new CCMD15605();
			data.uid = uid;		
			// OnReceiveServerData has no case for 15605, so neither list is redrawn after this
			// request.
			SendDataToServer(15605 , data);
		}
		
		void OnShowUserInfo (GameObject button) {		
			// Unlike the other row handlers, this one does not change selFriendItem.
			FriendItem item = button.transform.parent.parent.gameObject.GetComponent<FriendItem>();
			GameObject window = ShowWindow("UserInfoWindow");
			window.GetComponent<UserInfoWindow>().uid = item.friendVO.player_id;
		}

		void OnChallengUserInfo (GameObject button) {		
			// Records the row in selFriendItem, then opens the user info window for its player_id,
			// the same way OnSelItem does.
			selFriendItem = button.transform.parent.parent.gameObject;
			FriendItem item = selFriendItem.GetComponent<FriendItem>();
			int uid = item.friendVO.player_id;
			
			GameObject window = ShowWindow("UserInfoWindow");
			window.GetComponent<UserInfoWindow>().uid = uid;
		}

		public override void OnClose (GameObject button) {
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			base.OnClose(button);
		}
	}
}
