/*
 * Runs the in-fight HUD panel: the player and boss info bars, an elapsed-time label, running gold
 * and item totals from drops, and the auto-flight toggle. Initialize sets up the buttons according
 * to the current scene type, records the start time and subscribes AddDropArr to DropManager's
 * drop event. OnClose removes that subscription. The player character is cached lazily from the
 * current scene and fetched again when missing. SetAutoFlight is the one place that changes the
 * player's flight mode, the button's visible child and the public isAutoFlight flag together.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.Map;
using BrateLix.Scene.Characters;
using System;

using BrateLix.Net;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Task;
using BrateLix.HUD.Components;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Scene.Characters.Player;

using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ControlPanelWindow : BaseWindow
	{
		public UIButton btnFuBen;
		public UIButton btnAutoAttack;
		public PlayerInfoBar playerInfoBar;
		public BossInfoBar bossInfoBar1;
		private PlayerCharacter player;
		/// <summary>
		/// Set once in Initialize; FixedUpdate formats the time elapsed since this value on every
		/// fixed step.
		/// </summary>
		private DateTime beginTime;

		public UILabel labTimer;  //时间
		public UILabel labGold;  //金币
		public UILabel labGoodsNum;  //物品数量

        public GameObject goldIcon;

        public GameObject boxIcon;

        public GameObject iconBg;

        public GameObject goldIconBg;

        public GameObject effectAnchor;

		/// <summary>
		/// Mirrors the last value passed to SetAutoFlight; OnAutoAttack toggles from the player's
		/// own flag, not from this one.
		/// </summary>
		[HideInInspector]
		public bool isAutoFlight = false;
		
		public ControlPanelWindow()
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();

			playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;

			// In scene type 2 the exit button is hidden and gets no click handler; every other
			// type opens the exit window.
			if (SceneManager.Instance.CurSceneInfoVo.type!= 2)
			{//类型 1野外 2副本 3多人 4国王试炼
				btnFuBen.gameObject.AddComponent<UIEventListener>().onClick = OnShowExitWin;	
			}
            else
            {
				btnFuBen.gameObject.SetActive(false);
            }

			btnAutoAttack.gameObject.AddComponent<UIEventListener>().onClick = OnAutoAttack;
			// The button starts in manual look, with the "menual" child shown and "auto" hidden,
			// matching a player that is not in auto flight.
			btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(true);
			btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(false);

			beginTime = DateTime.Now;

			labGold.text = "0";
			labGoodsNum.text = "0";

			// Every drop makes AddDropArr recompute both totals; OnClose unsubscribes it.
			DropManager.Instance.OnDropDelegateEvent += AddDropArr;
		
			// Multiplayer scenes hide the item counter, its icons and background, and show the
			// gold background instead.
			if (SceneManager.Instance.CurSceneInfoVo.type == 3)
			{//类型 1野外 2副本 3多人 4国王试炼
				iconBg.SetActive(false);
				boxIcon.SetActive(false);
				labGoodsNum.gameObject.SetActive(false);
				goldIconBg.SetActive(true);
			}
			else
			{
				goldIconBg.SetActive(false);
			}
		}
		
		public override void OnStart()
		{
			base.OnStart();
		}

		public void ResetPlayerInfoBar()
		{
			playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;
		}
		
		private void OnShowExitWin(GameObject go)
		{
			MainManager.Instance.PauseGame();

			ShowWindow("ExitWindow");
		}
		
		//自动飞行
		private void OnAutoAttack(GameObject go)
		{
			bool isCanAuto = false;
			// For scene types 1 and 4, auto flight is allowed only when the current map's status
			// for the current fuben level is above 1. For example, at level 2 with status_2 = 2 it
			// is allowed, but with status_2 = 1 the tip is shown. A level outside 1–3 leaves it
			// disallowed.
			if(SceneManager.Instance.CurSceneInfoVo.type == 1||
			   SceneManager.Instance.CurSceneInfoVo.type == 4){//类型 1野外 2副本 3多人 4国王试炼
				CityVO vo = MapManager.Instance.GetCityVOById(SceneManager.Instance.CurCityId);
				MapVO mapvo = vo.GetMapVo(SceneManager.Instance.CurMapId);
				switch (SceneManager.Instance.CurFubenLevel) {
				case 1:
					if(mapvo.status_1>1){
						isCanAuto = true;
					}
					break;
				case 2:
					if(mapvo.status_2>1){
						isCanAuto = true;
					}
					break;
				case 3:
					if(mapvo.status_3>1){
						isCanAuto = true;
					}
					break;
				}
			}
			
			// Scene types 2 and 3 allow toggling without the map check.
			if (isCanAuto || 
			    SceneManager.Instance.CurSceneInfoVo.type == 2 ||
			    SceneManager.Instance.CurSceneInfoVo.type == 3)
			{//类型 1野外 2副本 3多人 4国王试炼
				if(player == null){
					player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
				}
				SetAutoFlight(!player.isAutoFlight);
			}
			else
			{
				AlertMessageTip(LanguageManager.Instance.GetValueByKey("AUTO_FILGHT_OPEN"));
			}

		}

		public void SetAutoFlight(bool isAuto)
		{
			// Fetches the player again if none is cached or its transform is gone, so a stale
			// reference is not used.
			if(player == null || player.transform == null){
				player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
			}
			player.SetAutoFlight(isAuto);

			// tweenTarget is pointed at the visible child so the button's press tween acts on the
			// graphic that is actually shown.
			UIButton btn = btnAutoAttack.GetComponent<UIButton>();
			if(isAuto){
				btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(false);
				btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(true);
				btn.tweenTarget = btnAutoAttack.transform.FindChild("auto").gameObject;
			}else{
				btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(true);
				btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(false);
				btn.tweenTarget = btnAutoAttack.transform.FindChild("menual").gameObject;
			}
			isAutoFlight = isAuto;

		}
		
		public void PlayerShow()
		{
			// Always reloads the player reference and forces manual mode.
			player= (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
			SetAutoFlight(false);
		}

		public void ShowBossBlood(MonsterVo monsterVo)
		{
			bossInfoBar1.Show(monsterVo);
		}
	
		public void OnPlayerDeath()
		{
			// Invoke looks up the method by its string name, so renaming ShowReLiveWin would
			// silently stop the revive window from opening 3 seconds later.
			Invoke("ShowReLiveWin", 3);
		}

		public void ShowReLiveWin()
		{
			ShowWindow("ReLifePanel");
		}

		private void FixedUpdate()
		{
			labTimer.text = TimerUtils.GetIntervalTime(beginTime, false, true, true);
		}




		private void AddDropArr(ItemVO vo)
		{
			// Totals are rebuilt from the whole DropList on each drop, not incremented. For
			// example, entries of type 1 ×50, type 1 ×20 and type 6 ×3 give gold 70 and goods 3.
			// Other types are ignored, and a null list shows 0 and 0.
			var arr = DropManager.Instance.DropList;
			var goldNum = 0;
			var goodsNum = 0;
			if (arr != null)
			{
				var tmp = 0;
				foreach (ItemVO item in arr)
				{
					tmp = item.num;
					switch (item.type)
					{
						case 1:
							goldNum += tmp;
							break;
						case 6:
							goodsNum += tmp;
							break;
					}
				}
			}
			labGold.text = goldNum.ToString();
			labGoodsNum.text = goodsNum.ToString();

            // Only the newly dropped item gets a fly-in pop, and only for types 1 and 6.
            if ((vo.type == 1) || (vo.type == 6))
            {
                var item = InstantiateHUDObject("PopGoodsItem").GetComponent<PopGoodsItem>();

                item.transform.parent = effectAnchor.transform;
                // The pop and its children take effectAnchor's layer so they are drawn with the
                // rest of that anchor.
                NGUITools.SetLayer(item.gameObject, effectAnchor.layer);
                NGUITools.SetChildLayer(item.transform, effectAnchor.layer);

                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                Vector3 pos = Vector3.zero;
                ValueItem parent = null;

                switch (vo.type)
                {
                    case 1:
                        pos = goldIcon.transform.position;
                        parent = goldIcon.transform.parent.GetComponent<ValueItem>();
                        break;

                    case 6:
                        pos = boxIcon.transform.position;
                        parent = boxIcon.transform.parent.GetComponent<ValueItem>();
                        break;
                }


                // The pop receives the matching icon's world position and the ValueItem on that
                // icon's parent as its target.
                item.SetData(pos, vo.type, parent, vo.num);

            }
		}

		public override void OnClose(GameObject button){
			// Unsubscribing before the base close stops later drops from updating this window's
			// labels.
			DropManager.Instance.OnDropDelegateEvent -= AddDropArr;
			base.OnClose (button);
		}


	}
}
