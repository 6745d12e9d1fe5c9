/*
 * Drives the top HUD bar: player avatar, name, level, experience and a row of value slots
 * (ValueArr). The slots are filled according to the title list of the current full-screen window,
 * or to this window's own list when none is open. Full-screen windows are registered through
 * SetWindowInfo on a stack whose last entry is curWindow. When one closes, it is removed from the
 * stack, the new top is refreshed and SetBGPosition switches between the home layout (avatar,
 * settings) and the window layout (title, back). A RoleManager event refills the slots and plays
 * change effects for values that moved. A timer ticks EnergyRestoreTime, which adds restored
 * energy locally and updates the countdown. OnClose stops the timer, unsubscribes and empties the
 * stack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Map;
using BrateLix.Scene.Shop;
using BrateLix.Resources;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class MainInfoWindow : BaseWindow
	{
		public delegate void OnShowHomwWinDelegate ();
			
		public GameObject[] ValueArr;
		public UILabel labName, labLevel, labTtile;
		public UIAnchor anchor;
		public GameObject playerInfo, windInfo;
		public UIStretch bg1;
		public GameObject btnBack, btnSetting;
		public Transform valueInfo;
		public UITexture tetAvatar;
		/// <summary>
		/// Stack of open full-screen windows; the last element is the top and matches curWindow.
		/// </summary>
		private List<BaseWindow> winList = new List<BaseWindow> ();
		private BaseWindow curWindow;
		public UISlider expSlider;
		/// <summary>
		/// Handle from TimerManager.Add in OnStart; started only while energy is below max and
		/// stopped in EnergyRestoreTime and OnClose.
		/// </summary>
		private int tiredTimeId = 0;
		/// <summary>
		/// Slot showing energy, or -1 when the active title list has no Power entry; set in
		/// OnMainRoleInfoUpdate and read by ShowEnergyNum and SetValue.
		/// </summary>
		private int powerValueIndex = -1;
		/// <summary>
		/// Moment the next energy point is due; beginTime is when that countdown started.
		/// </summary>
		private DateTime tiredTime;
		private DateTime beginTime;
		private Transform cashShopWindow;
		/// <summary>
		/// While true, value changes do not play effects, because slot labels may still hold text
		/// from a different window's title list.
		/// </summary>
		private bool isfirst = true;
		private Vector2 borderPadding1 = new Vector2(250, 0);
		private Vector2 borderPadding2 = new Vector2(100, 0);
		
		public override void Initialize ()
		{
			base.Initialize ();
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += this.OnMainRoleInfoUpdate;
			tetAvatar.mainTexture = ResourcesManager.Instance.LoadPlayerAvatar ("avatar" + RoleManager.Instance.roleBaseInfo.sex);
			btnBack.AddComponent<UIEventListener>().onClick = this.OnBack;
			btnSetting.AddComponent<UIEventListener>().onClick = this.OnShowSetting;
			playerInfo.AddComponent<UIEventListener>().onClick = this.OnClickAvatar;
			SetBGPosition ();
			foreach (GameObject value1 in ValueArr) {
				GameObject Add = value1.transform.FindChild("btnAdd").gameObject;
				// The listener is added once here so that OnMainRoleInfoUpdate can fetch it and
				// reassign onClick for each slot type.
				Add.AddComponent<UIEventListener>();
			}
		}
		
		public override void OnStart ()
		{
			base.OnStart ();
			// Fills the slots and sets powerValueIndex before the energy text is written.
			SetTitleInfo (curWindow);		
			ShowEnergyNum ();
			// The timer is only created here; it runs only if energy is below max.
			tiredTimeId = TimerManager.Instance.Add (new TimerEvent (this.EnergyRestoreTime), 1, false);
			if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy) {
				// energy_time is the number of seconds left until the next point.
				tiredTime = DateTime.Now.AddSeconds ((double)RoleManager.Instance.roleBaseInfo.energy_time);
				beginTime = DateTime.Now;
				TimerManager.Instance.Start (tiredTimeId);
				ShowEnergyNum ();
			}
			ShowOnTop ();
		}
		
		private void OnMainRoleInfoUpdate ()
		{
			GameObject ValueObj = null;
			GameObject btnAddObj = null;
			int i = 0;
			UILabel value;
			UISprite icon = null;
			
			// With no full-screen window open, the bar uses this window's own title list.
			List<TitleType> list = this.mTitleInfo;
			if (curWindow != null) {
				list = curWindow.mTitleInfo;
			}
			powerValueIndex = -1;
			foreach (TitleType type in list) {
				// Title entries beyond the number of slots are dropped.
				if (i < ValueArr.Length) {
					ValueObj = ValueArr [i];
					btnAddObj = ValueObj.transform.FindChild("btnAdd").gameObject;
					icon = ValueObj.GetComponent<UISprite>();
					// disableMainButton hides the add buttons, but several cases below override
					// this: ArenaScore shows its button, and Love, Hounor and FriendNum hide
					// theirs.
					if(curWindow != null && curWindow.disableMainButton)
                    {
                        btnAddObj.SetActive(false);
                    }
                    else
                    {
                        btnAddObj.SetActive(true);
                    }
					ValueObj.SetActive (true);
					value = ValueObj.transform.FindChild ("labValue").GetComponent<UILabel> ();
					value.fontSize = 20;
					int tempI = 0;
					switch (type) {
					case TitleType.None:
						ValueObj.SetActive (false);
						break;
					case TitleType.Gold:
                        icon.spriteName = "gold";
						// The delta comes from the old label text. For example, a label of "100"
						// with gold now 150 gives tempI = 50. Text that is not a plain number,
						// such as "3/10", leaves tempI at 0, so no effect plays.
						if(IsNumberic(value.text))
						{
							tempI = int.Parse(value.text);
							tempI = RoleManager.Instance.roleBaseInfo.gold - tempI;
						}
						value.text = RoleManager.Instance.roleBaseInfo.gold.ToString ();
						btnAddObj.GetComponent<UIEventListener>().onClick = this.OnShowBuyGold;
						icon.width = 48;
						icon.height = 45;
						break;
					case TitleType.Cash:
                        icon.spriteName = "cash";
						if(IsNumberic(value.text))
						{
							tempI = int.Parse(value.text);
							tempI = RoleManager.Instance.roleBaseInfo.cash - tempI;
						}
						value.text = RoleManager.Instance.roleBaseInfo.cash.ToString ();
						btnAddObj.GetComponent<UIEventListener>().onClick = this.OnClickAddCash;
						icon.width = 45;
						icon.height = 40;
						break;
					case TitleType.Power:
                        icon.spriteName = "energy";
						icon.width = 45;
						icon.height = 45;
						// Energy text is written by ShowEnergyNum; tempI stays 0, so energy
						// changes never play an effect.
						powerValueIndex = i;
						ShowEnergyNum();
                        btnAddObj.GetComponent<UIEventListener>().onClick = this.OnShowSkopWin;
						break;
					case TitleType.Love:
                        icon.spriteName = "love";
						if(IsNumberic(value.text))
						{
							tempI = int.Parse(value.text);
							tempI = RoleManager.Instance.roleBaseInfo.love - tempI;
						}
						value.text = RoleManager.Instance.roleBaseInfo.love.ToString ();
						btnAddObj.SetActive(false);
						icon.width = 45;
						icon.height = 45;
						break;
					case TitleType.ArenaScore:
                        icon.spriteName = "arenaicon01";
						value.text = ArenaManager.Instance.challenge_num.ToString () + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString ();
                        btnAddObj.SetActive(true);
                        btnAddObj.GetComponent<UIEventListener>().onClick = this.OnShowSkopWin;
						icon.width = 45;
						icon.height = 40;
						break;
					case TitleType.Hounor:
                        icon.width = 45;
                        icon.height = 45;
                        icon.spriteName = "honour";
						if(IsNumberic(value.text))
						{
							tempI = int.Parse(value.text);
							tempI = RoleManager.Instance.roleBaseInfo.honour - tempI;
						}
						value.text = RoleManager.Instance.roleBaseInfo.honour.ToString ();
						btnAddObj.SetActive(false);
						break;
					case TitleType.FriendNum:
                        icon.spriteName = "frisx01";
						value.text = FriendManager.Instance.friendList.Values.Count + "/" + FriendManager.FRIEND_MAX_COUNT;
						btnAddObj.SetActive(false);
						break;
					}
					// The effect is shown only for refreshes after the first fill following
					// SetTitleInfo.
					if(tempI != 0 && !isfirst)
					{
						ValueItem item1 = ValueObj.GetComponent<ValueItem>();
						item1.ValueChangeEffct(tempI);
					}
					i++;
				}
			}
			isfirst = false;
			labName.text = RoleManager.Instance.roleBaseInfo.name;
			labLevel.text = "Lv" + RoleManager.Instance.roleBaseInfo.level.ToString ();
			// For example, exp 30 and maxExp 120 give a bar value of 0.25.
			expSlider.value = (float)RoleManager.Instance.roleBaseInfo.exp / (float)RoleManager.Instance.roleBaseInfo.maxExp;
		}
		
		private bool IsNumberic(string oText)
		{
		    try
		    {
				// Convert.ToInt32 throws on text that is not an integer; the catch turns that into
				// false.
				System.Convert.ToInt32(oText);
		        return true;
		    }
		    catch
		    {
		        return false;
		    }

		}
		
		private void ShowEnergyNum ()
		{
			
			string tStr = string.Empty;
			if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy) {
				// Countdown suffix wrapped in NGUI colour markup, shown only while energy is not
				// full.
				tStr = " [33ff00]" + TimerUtils.GetIntervalTime (tiredTime, false, true, true) + "[-]";
			}
			if (powerValueIndex > -1) {
				// For example, energy 8 with max 20 gives "8/20" followed by the countdown.
				tStr = RoleManager.Instance.roleBaseInfo.energy.ToString () + "/" + RoleManager.Instance.roleBaseInfo.max_energy + tStr;
				// The energy text goes to the slot that holds Power.
				SetValue (powerValueIndex, tStr);
				if(tStr != string.Empty)
				{
				GameObject ValueObj = ValueArr [powerValueIndex];
				UILabel value = ValueObj.transform.FindChild ("labValue").GetComponent<UILabel> ();
				value.fontSize = 20;
				}
			}
		}
		
		private void EnergyRestoreTime ()
		{
			if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy) {
				// Key is the time elapsed since beginTime minus the seconds that were left; a
				// positive value means at least one point is due.
				int key = (int)DateTime.Now.Subtract (beginTime).TotalSeconds;
				key -= RoleManager.Instance.roleBaseInfo.energy_time;
				if (key > 0) {
					RoleManager.Instance.roleBaseInfo.energy ++;
					// With period P = EnergyTime()*60, key/P more points are added and key % P
					// seconds carry over. Example: P = 300, energy_time = 100, 450 s elapsed gives
					// key = 350, one point plus 350/300 = 1 more, reserve 50, so the next point is
					// due in 300 - 50 = 250 s.
					int reserveTime = key % (MapManager.Instance.EnergyTime () * 60);
					key = Mathf.CeilToInt (key / (MapManager.Instance.EnergyTime () * 60));
					RoleManager.Instance.roleBaseInfo.energy += key;
					if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy) {
						RoleManager.Instance.roleBaseInfo.energy_time = (MapManager.Instance.EnergyTime () * 60) - reserveTime;
						tiredTime = DateTime.Now.AddSeconds ((double)RoleManager.Instance.roleBaseInfo.energy_time);
						beginTime = DateTime.Now;
					} else {
						// Capped at max and the countdown stops.
						RoleManager.Instance.roleBaseInfo.energy = RoleManager.Instance.roleBaseInfo.max_energy;
						RoleManager.Instance.roleBaseInfo.energy_time = 0;
						TimerManager.Instance.Stop (tiredTimeId);
					}
				}
				ShowEnergyNum ();
			} else {
				// Energy is already full, so the timer is not needed.
				TimerManager.Instance.Stop (tiredTimeId);
			}
            
            
		}
		
		public override void OnClose (GameObject button)
		{
			// Undoes what Initialize and OnStart set up.
			TimerManager.Instance.Stop (tiredTimeId);
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= this.OnMainRoleInfoUpdate;
			winList.Clear ();
			base.OnClose (button);
		}
		
		private void OnBack (GameObject button)
		{
			if (winList.Count > 0) {
				// Back only closes the top window; OnWindowClose removes it from the stack.
				winList [winList.Count - 1].Close ();
			}
		}
		
		/// <summary>
		/// A full-screen window that closes, by Back or by its own close button, leaves the stack;
		/// the new top comes to the front. An empty stack goes back to the home layout.
		/// </summary>
		private void OnWindowClose (BaseWindow win)
		{
			winList.Remove (win);
			if (winList.Count > 0) {
				curWindow = winList [winList.Count - 1];
				curWindow.OnFront ();

			} else {
				curWindow = null;
			}
			// Passing null after the last window closes falls back to this window's own title
			// list.
			SetTitleInfo (curWindow);
			SetBGPosition ();
		}
		
		public void SetWindowInfo (BaseWindow win)
		{
			if (curWindow != null) {
				// The previous top is told it is no longer in front before the new window is
				// pushed.
				curWindow.OnBack ();
			}
			win.isFullWin = true;
			winList.Add (win);
			// Each pushed window gets its own handler that removes exactly that window when it
			// closes, even if it is not on top.
			win.OnCloseEvent += delegate {
				OnWindowClose (win);
			};
			NGUITools.BringForward (gameObject);
			curWindow = win;
			// The title is looked up with the window's GameObject name as the language key.
			win.mTitle = LanguageManager.Instance.GetValueByKey(win.name);
			SetTitleInfo (win);
			SetBGPosition ();
			if (win != null) {
				win.OnFront ();
				NGUITools.BringForward (win.gameObject);
				// This bar is brought forward last, so it stays above the window just shown.
				NGUITools.BringForward (this.gameObject);
			}
		}
		
		private void SetBGPosition ()
		{
			
			// An empty stack gives the home layout; bg1's stretch is disabled there so the fixed
			// sprite width is used.
			if (winList.Count < 1) {
				windInfo.SetActive (false);
				playerInfo.SetActive (true);
				btnSetting.SetActive (true);
				bg1.borderPadding = borderPadding1;
				anchor.side = UIAnchor.Side.TopLeft;
				bg1.GetComponent<UISprite>().width = 605;
				bg1.enabled = false;
				bg1.transform.localPosition = new Vector3 (860f, 0f, 0f);
				valueInfo.localPosition = new Vector3 (245, 0, 0f);
			} else {
				windInfo.SetActive (true);
				playerInfo.SetActive (false);
				btnSetting.SetActive (false);
				bg1.transform.localPosition = new Vector3 (0, 0f, 0f);
				valueInfo.localPosition = new Vector3 (-570f, 0, 0f);
                anchor.side = UIAnchor.Side.TopRight;
				bg1.borderPadding = borderPadding2;
				bg1.enabled = true;
			}
		}
		
		public void SetTitleInfo (BaseWindow win)
		{
			// Suppresses change effects for the refill that follows a window switch.
			isfirst = true;
			if (win != null) {
				labTtile.text = win.mTitle;
				NGUITools.BringForward (win.gameObject);
				NGUITools.BringForward (gameObject);
			}

			// All slots are hidden first; OnMainRoleInfoUpdate activates only the ones the title
			// list uses.
			foreach (GameObject value in ValueArr) {
				value.SetActive (false);
			}
			OnMainRoleInfoUpdate ();
		}
		
		public void SetValue (int index, string value)
		{
			// Out-of-range indices, including -1 from powerValueIndex, are ignored.
			if (index > -1 && index < ValueArr.Length) {
				GameObject gameObject = ValueArr [index];
				UILabel label = gameObject.transform.FindChild ("labValue").GetComponent<UILabel> ();
				label.text = value;
			}
		}
		
		private void OnClickAvatar (GameObject button)
		{
			
			// Requires the current scene to be a HomeScene for the cast to succeed; the same holds
			// for the handlers below.
			HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
			homeScene.OnShowBagBgWindow (1);
		}
		
		private void OnShowSetting (GameObject button)
		{
			
			ShowWindow("SettingWindow");
		}
		
		public void OnClickAddCash (GameObject button)
		{
			HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
			homeScene.OnShowChongZhiWin();
		}
		
		private void OnShowSkopWin (GameObject button)
		{
			HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
			homeScene.OnShowSkopWin(1);
		}
		
		private void OnShowBuyGold (GameObject button)
		{
			ShopManager.Instance.ShowLiBaoWin(3, "JinBiLiBao");
		}
	}
}
