/*
 * Shows one player row in the friend window: Awake sets the default captions of the four row
 * buttons, and SetDate fills the avatar, level, name and arena score from a FriendVO. SetDate then
 * adjusts the buttons for the list the row belongs to. FriendWindow creates a fresh row for each
 * entry, attaches its click handlers, and later reads friendVO back from the row to get player_id.
 */
using UnityEngine;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.Friend;

namespace BralaVio.FightCorpse.HUD.Windows{
	public class FriendItem : MonoBehaviour {
		public Transform btnViewInfo;
		public Transform btnGive;
		public Transform btnAdd;
		public Transform btnChallegen;
		public UILabel labLevel;
		public UILabel labName;
		public UILabel labJingJi;
		public UISprite spAvatar;

		/// <summary>
		/// Assigned only by SetDate; the window's click handlers read player_id from it, so it must
		/// be set before any button on the row is clicked.
		/// </summary>
		[HideInInspector]
		public FriendVO friendVO;

		// Use this for initialization
		void Awake () {
			// These are only the default captions. For friend rows and apply rows, SetDate later
			// replaces the btnViewInfo and btnGive captions, so Awake must run before SetDate.
			btnViewInfo.FindChild("labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_192");
			btnGive.FindChild("labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_193");
			btnAdd.FindChild("labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_194");
			btnChallegen.FindChild("labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("LABLE_195");
		}
		
		public void SetDate (FriendVO vo,int type) {
			friendVO = vo;
			// Only sex 1 picks arenaface01; every other value, including 0, falls to arenaface02.
			if(friendVO.sex == 1)
			{
				spAvatar.spriteName = "arenaface01";
			}
			else
			{
				spAvatar.spriteName = "arenaface02";
			}
			// The number is appended directly after "Lv", so level 12 shows as "Lv12".
			labLevel.text = "Lv"+friendVO.level;
			labName.text =  friendVO.nickname;
			labJingJi.text = friendVO.arena_score.ToString();

			// The type only relabels or shows/hides buttons and never turns a hidden button back
			// on, so a reused row would keep its earlier state. FriendWindow instantiates a new
			// row each time, so every call starts from the prefab layout. An unknown type leaves
			// that layout unchanged.
			if(type == FriendDataType.FRIEND_LIST)	//好友
			{
				btnViewInfo.FindChild("labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("FRIEND_DELETE");
			}
			else if(type == FriendDataType.SEARCH_LIST)	//陌生人
			{
				btnGive.gameObject.SetActive(false);
				btnAdd.gameObject.SetActive(true);
			}
			else if(type == FriendDataType.APPLY_LIST)	//申请列表
			{
				btnViewInfo.FindChild("labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("FRIEND_WINDOW_AGREE");
				btnGive.FindChild("labSel").GetComponent<UILabel>().text = Common.LanguageManager.Instance.GetValueByKey("FRIEND_WINDOW_REFUSE");
			}
			else if(type == FriendDataType.RECOMM_LIST)	//推荐好友
			{
				btnViewInfo.gameObject.SetActive(false);
				btnGive.gameObject.SetActive(false);
				btnAdd.gameObject.SetActive(true);
			}
		}
	}
}
