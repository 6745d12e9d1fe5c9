/*
 * Base scene class that owns a scene's characters, open windows and spawned objects, and runs its
 * load, build and teardown. When OnSenceLoading runs on update, it reports async load progress
 * and, once Unity finishes loading, unsubscribes itself and calls OnSceneLoaded. OnSceneLoaded
 * measures the bounds, attaches the update and server handlers, and starts the BuildScene
 * coroutine. BuildScene turns SceneManager's player, monster and NPC VOs into characters, one per
 * frame, through the virtual OnAdd hooks; it then calls Initialize, raises OnBuildSceneCompleted
 * and resumes network receiving. Dispose detaches the same handlers and destroys everything the
 * scene tracked, and many virtual members, including the OnAdd hooks, are empty here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.LocalData;
using BrateLix.Resources;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Common;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;

namespace BrateLix.Scene
{
	public class GameScene
	{
		protected VO.map.CityVO _curCityVO;
		protected VO.map.MapVO _curMapVO;
		protected VO.map.AreaVO _curArea;
		/// <summary>
		/// 消灭的怪物物总数，最后出现。
		/// </summary>
		protected int _skill_monster_num;
		/// <summary>
		/// Add and RemoveSceneEventListent both test this value, so the monster add, remove and
		/// conjure subscriptions are made and removed only when it is 1; it is separate from
		/// _sceneType, which backs SceneType.
		/// </summary>
		protected int senceType = 1;

		/// <summary>
		/// Set once by OnSenceLoading, so OnSceneLoaded runs a single time even if OnSenceLoading
		/// is called again.
		/// </summary>
		public bool Loaded = false;
		/// <summary>
		/// Backs TryGetSenceObject and RemoveSenceObject, keyed by ObjectGuid.
		/// </summary>
		private SenceItemCache senceCache;
		/// <summary>
		/// Holds every instance created by AddSenceItem, so Dispose can destroy them.
		/// </summary>
		private List<GameObject> gameObjectLists;
		/// <summary>
		/// Non-modal windows keyed by the name passed to ShowWindow; showing a window again under
		/// the same name replaces the entry.
		/// </summary>
		protected Dictionary<string, GameObject> _winDic;
		protected Dictionary<int, Character> _playerDic;//保存玩家
		protected Dictionary<int, Character> _monsterDic;//保存怪物
		protected Dictionary<int, Character> _npcDic;//保存NPC
		protected Dictionary<int, Character> _robotDic;//保存机器人
		protected Character _player;//主角
		/// <summary>
		/// Modal windows in the order they were opened; SetWinModel treats the last entry as the
		/// topmost.
		/// </summary>
		public List<GameObject> modelWinList = new List<GameObject>();
		protected int _sceneType;
		/// <summary>
		/// Filled in OnSceneLoaded from the bounds' x and z sizes.
		/// </summary>
		public float SceneWidth;
		public float SceneHeight;

		public GameScene()
		{
			senceCache = new SenceItemCache();
			gameObjectLists = new List<GameObject>();
			_winDic = new Dictionary<string, GameObject>();
			_playerDic = new Dictionary<int, Character>();
			_monsterDic = new Dictionary<int, Character>();
			_npcDic = new Dictionary<int, Character>();
			_robotDic = new Dictionary<int, Character>();
		}
		public event DelegateEvent OnBuildSceneCompleted;
		public event DelegateEvent OnUpdate;

		public int SceneType
		{
			get { return _sceneType; }
		}

		public Character Player
		{
			get { return _player; }
		}

		public Dictionary<int, Character> PlayerDic
		{
			get { return _playerDic; }
		}

		public Dictionary<int, Character> MonsterDic
		{
			get { return _monsterDic; }
		}

		public Dictionary<int, Character> NPCDic
		{
			get { return _npcDic; }
		}

		public Dictionary<int, Character> RobotDic
		{
			get { return _robotDic; }
		}

		public Dictionary<string, GameObject> WinDic
		{
			get { return _winDic; }
			set { _winDic = value; }
		}

		public VO.map.CityVO CurCityVO
		{
			set { _curCityVO = value; }
			get { return _curCityVO; }
		}

		public VO.map.MapVO CurMapVO
		{
			set { _curMapVO = value; }
			get { return _curMapVO; }
		}

		public VO.map.AreaVO CurArea
		{
			set { _curArea = value; }
			get { return _curArea; }
		}

		/// <summary>
		/// 消灭的怪物物总数，最后出现。
		/// </summary>
		public int SkillMonsterNum
		{
			get { return _skill_monster_num; }
		}


		//判断是否是存活状态
		public bool IsAlive
		{
			get;
			protected set;
		}

		//是否可以进入下一场景
		public bool CanNextArea { get; set; }

		/// <summary>
		/// 查找子对象
		/// </summary>
		/// <param name="check"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public GameObject GetChildrenObject(Transform check, string name)
		{
			// GetComponentsInChildren includes check itself and, without the includeInactive
			// argument, skips inactive children, so the first active match in hierarchy order is
			// returned, or null if none matches.
			Transform[] list = check.GetComponentsInChildren<Transform>();
			foreach (Transform tran in list)
			{
				if (tran.name == name)
				{
					return tran.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// 初始化GameScene
		/// </summary>
		public virtual void Initialize()
		{

		}

		/// <summary>
		/// 添加场景事件监听
		/// </summary>
		public virtual void AddSceneEventListent()
		{
			// Every subscription here needs its matching removal in RemoveSceneEventListent, or
			// the handlers keep firing after Dispose.
			MainManager.Instance.OnUpdateDelegateEvent += Update;
			MainManager.Instance.OnFixedUpdateDelegateEvent += OnFixedUpdate;
			SceneManager.Instance.OnReceiveServerDataDelegate += OnReceiveServerData;
			if (senceType == 1)
			{
				SceneManager.Instance.OnAddMonsterDelegateEvent += OnAddMonster;
				SceneManager.Instance.OnRemoveMonsterDelegateEvent += OnRemoveMonster;
				SceneManager.Instance.OnPlayerConjureDelegateEvent += OnPlayerConjure;
			}
		}

		/// <summary>
		/// 移除场景事件监听
		/// </summary>
		public virtual void RemoveSceneEventListent()
		{
			// Removing OnSenceLoading here covers disposal before loading has finished; removing a
			// handler that isn't attached does nothing.
			MainManager.Instance.OnUpdateDelegateEvent -= OnSenceLoading;
			MainManager.Instance.OnUpdateDelegateEvent -= Update;
			MainManager.Instance.OnFixedUpdateDelegateEvent -= OnFixedUpdate;
			SceneManager.Instance.OnReceiveServerDataDelegate -= OnReceiveServerData;
			if (senceType == 1)
			{
				SceneManager.Instance.OnAddMonsterDelegateEvent -= OnAddMonster;
				SceneManager.Instance.OnRemoveMonsterDelegateEvent -= OnRemoveMonster;
				SceneManager.Instance.OnPlayerConjureDelegateEvent -= OnPlayerConjure;
			}
		}

		/// <summary>
		/// 初始化场景
		/// </summary>
		public virtual void Initialized()
		{

		}

		/// <summary>
		/// 取得一个场景对象并增加一个脚本
		/// </summary>
		/// <returns></returns>
		public GameObject AddScriptToObject(string name, string scriptName)
		{
			// The script is added only when the object was found; otherwise null is returned and
			// nothing is added.
			GameObject obj = GetSenceObjectByName(name);
			if (obj != null)
			{
				obj.AddComponent(scriptName);
			}

			return obj;
		}

		//等待条
		public void ShowLoading(bool isShow)
		{
			ShowLoading(isShow, string.Empty);
		}

		public void ShowLoading(bool isShow, string msg)
		{
			HUDManager.Instance.ShowLoading(isShow, msg);
		}

		/// <summary>
		/// 提示
		/// </summary>
		/// <param name="msg"></param>
		public void AlertMessageTip(string msg)
		{
			FontTipsManager.Instance.ShowTip(msg);
		}

		public void AlertMessageBox(string msg)
		{
			AlertMessageBox(AlertMessageType.TIP, msg);
		}

		public void AlertMessageBox(string msg, DelegateEvent onOKEvent)
		{
			AlertMessageBox(AlertMessageType.TIP, msg, onOKEvent);
		}
		/// <summary>
		/// 弹框
		/// </summary>
		/// <param name="type"></param>
		/// <param name="msg"></param>
		public void AlertMessageBox(AlertMessageType type, string msg)
		{
			AlertMessageBox(type, msg, null);
		}

		/// <summary>
		/// 弹框
		/// </summary>
		/// <param name="type"></param>
		/// <param name="msg"></param>
		/// <param name="onOKEvent"></param>
		public void AlertMessageBox(AlertMessageType type, string msg, DelegateEvent onOKEvent)
		{
			// Alert boxes count as modal: the window goes into this scene's modelWinList, while
			// the layer pass runs on SceneManager's current scene.
			GameObject msgWin = HUDManager.Instance.AlertMessageBox(type, msg, onOKEvent);
			modelWinList.Add(msgWin);
			SceneManager.Instance.CurrentSence.SetWinModel();
		}

		//确认框
		public void AlertConfirm(string msg, DelegateEvent onOKEvent)
		{
			AlertMessageBox(AlertMessageType.OKAndCancel, msg, onOKEvent);
		}

		//显示窗口
		public GameObject ShowWindow(string name)
		{
			return ShowWindow(name, WindowShowType.SHOW);
		}

		//显示窗口
		public GameObject ShowWindow(string name, WindowShowType showType)
		{
			GameObject obj = HUDManager.Instance.ShowWindow(name, false, showType);

			// A shown window without a BaseWindow is still returned but is kept in neither
			// collection.
			BaseWindow win = obj.GetComponent<BaseWindow>();
			if (win != null)
			{
				// Non-modal windows go into _winDic under the requested name; modal ones are
				// appended to modelWinList and the layers are recomputed.
				if (!win.isModle) //不是模态窗口
				{
					if (!_winDic.ContainsKey(name))
					{
						_winDic.Add(name, obj);
					}
					else
					{
						_winDic[name] = obj;
					}
				}
				else
				{
					modelWinList.Add(obj);
					SceneManager.Instance.CurrentSence.SetWinModel();
				}
			}

			return obj;
		}


		/// <summary>
		/// The _winDic entry is found by the GameObject's name, so it is removed only when that
		/// name equals the key used in ShowWindow.
		/// </summary>
		public void DelWinWin(GameObject win)
		{
			modelWinList.Remove(win);

			if (_winDic.ContainsKey(win.name))
			{
				_winDic.Remove(win.name);
			}
		}

		public void SetWinModel()
		{
			GameObject modelWin = null;
			// Drops destroyed windows first, since Unity's == null is true for them; i is stepped
			// back so the entry that moves into the freed slot is not skipped.
			for (int i = 0; i < modelWinList.Count; i++)
			{
				modelWin = modelWinList[i];
				if (modelWin == null || modelWin.transform == null)
				{
					modelWinList.RemoveAt(i);
					i--;
				}
			}

			// With no modal windows every non-modal window goes to layer 8 and the home buttons
			// unlock; with any modal window they move to 18 and the buttons lock.
			int min_layer = 8; //winlayer
			if (modelWinList.Count > 0)
			{
				min_layer = 18;
				LockHomeObjectButton(true);
			}
			else
			{
				LockHomeObjectButton(false);
			}

			foreach (GameObject win in _winDic.Values)
			{
				if (win != null && win.transform != null)
				{
					win.layer = min_layer;
					NGUITools.SetChildLayer(win.transform, min_layer);
				}
			}

			// The last modal window goes to layer 8 and the rest to 18; for example, with
			// modelWinList [A, B], A and all non-modal windows go to 18 and B to 8.
			for (int i = 0; i < modelWinList.Count; i++)
			{
				modelWin = modelWinList[i];
				if (i == modelWinList.Count - 1)
				{
					modelWin.layer = 8;
					NGUITools.SetChildLayer(modelWin.transform, 8);

                    // The top modal window must carry a BaseWindow, and _winDic must hold
                    // "MainInfoWindow" whenever that window is full-screen, because the indexer
                    // throws KeyNotFoundException on a missing key.
                    if (modelWin.GetComponent<BaseWindow>().isFullWin)
                    {
						_winDic["MainInfoWindow"].layer = 8;
						NGUITools.SetChildLayer(_winDic["MainInfoWindow"].transform, 8);
                    }

				}
				else
				{
					modelWin.layer = 18;
					NGUITools.SetChildLayer(modelWin.transform, 18);
				}
			}
		}



		/// <summary>
		/// 锁住基地的按钮
		/// </summary>
		public virtual void LockHomeObjectButton(bool isLock)
		{
		}

		/// <summary>
		/// 获取场景中的游戏对象
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public GameObject GetSenceObjectByName(string name)
		{
			GameObject obj = null;

			obj = GameObject.Find(name);

			return obj;
		}

		public GameObject AddSenceItem(string path, Vector3 position, Vector3 rotation, Vector3 scale)
		{
			GameObject instance = null;
			// Kept in gameObjectLists so Dispose destroys it along with the scene.
			instance = MainManager.Instance.ResourcesManager.InstantiateGameObject(path, position, rotation, scale);
			gameObjectLists.Add(instance);
			return instance;
		}

		/// <summary>
		/// 取得场景背景大小，默认是SenceBackground的大小
		/// </summary>
		/// <returns></returns>
		public virtual Bounds GetSenceBounds()
		{
            GameObject senceBackground = UnityEngine.GameObject.Find("SenceBackground");
			if (senceBackground && senceBackground.renderer != null)
			{
				return senceBackground.renderer.bounds;
			}

			// With no SenceBackground renderer, the scene is a 300 by 300 box centred at (150, 0,
			// 150), so SceneWidth and SceneHeight both become 300.
			return new Bounds(new Vector3(150, 0, 150), new Vector3(300, 0, 300));
		}

		/// <summary>
		/// 场景载入完成 
		/// </summary>
		public virtual void OnSceneLoaded()
		{
			Bounds bounds = GetSenceBounds();
			SceneWidth = bounds.size.x;
			SceneHeight = bounds.size.z;

			// Listeners are attached before the build coroutine starts, so Update and server-data
			// handlers already run while characters are being created.
			AddSceneEventListent();

			MainManager.Instance.StartCoroutine(BuildScene());//建立角色
		}

		/// <summary>
		/// 数据初始化
		/// </summary>
		public virtual void InitInfo()
		{
		}

		public virtual void StartShowMonster()
		{
		}

		/// <summary>
		/// 建立场景
		/// </summary>
		/// <returns></returns>
		public virtual IEnumerator BuildScene()
		{

            SceneManager.Instance.LoadingSenceProgres(SceneManager.Instance.buildScence, 0);

			// The total counts SceneManager's VO dictionaries, not this scene's Character
			// dictionaries; for example, with 2 players, 3 monsters and 5 NPCs, progress after the
			// first monster is 100 * 3 / 10 = 30. When all three are empty the loops never run, so
			// no division by zero happens.
			int totalNum = SceneManager.Instance.PlayerDic.Count;
			totalNum += SceneManager.Instance.MonsterDic.Count;
			totalNum += SceneManager.Instance.NPCDic.Count;

			int currentNum = 0;
			foreach (PlayerBaseVo playerVo in SceneManager.Instance.PlayerDic.Values)
			{
				OnAddPlayer(playerVo);
				currentNum += 1;
                SceneManager.Instance.LoadingSenceProgres(SceneManager.Instance.buildScence, 100 * currentNum / totalNum);
				// Yielding 0 waits one frame, so each character is created on its own frame.
				yield return 0;
			}

			foreach (MonsterVo monsterVo in SceneManager.Instance.MonsterDic.Values)
			{
				OnAddMonster(monsterVo);
				currentNum += 1;
                SceneManager.Instance.LoadingSenceProgres(SceneManager.Instance.buildScence, 100 * currentNum / totalNum);

				yield return 0;
			}

			foreach (NPCVo nPCVo in SceneManager.Instance.NPCDic.Values)
			{
				OnAddNPC(nPCVo);
				currentNum += 1;
                SceneManager.Instance.LoadingSenceProgres(SceneManager.Instance.buildScence, 100 * currentNum / totalNum);
				yield return 0;
			}

            // Progress is held at 99 while Initialize and the completion event run, and reaches
            // 100 only after network receiving resumes.
            SceneManager.Instance.LoadingSenceProgres(SceneManager.Instance.buildScence, 99);
			Initialize();

			if (OnBuildSceneCompleted != null)
			{
				OnBuildSceneCompleted();
			}

			// StopReciveData is cleared only after every character exists and
			// OnBuildSceneCompleted has run.
			NetManager.Instance.StopReciveData = false;
            SceneManager.Instance.LoadingSenceProgres(SceneManager.Instance.buildScence, 100);
			yield return 1;
		}

		public virtual void OnSenceLoading()
		{
            // The async progress fraction is scaled to a percentage, for example 0.45 gives 45.
            SceneManager.Instance.LoadingSenceProgres(SceneManager.Instance.buildScence, (int)(100 * SceneManager.Instance.LoadingSenceAsync.progress));

			// Returns on every call until Unity has finished loading the level.
			if (Application.isLoadingLevel)
				return;


			if (!Loaded)
			{
				Loaded = true;
    			MainManager.Instance.OnUpdateDelegateEvent -= OnSenceLoading;
                OnSceneLoaded();
			}
		}

		public virtual void Update()
		{
			if (OnUpdate != null)
			{
				OnUpdate();
			}
		}

		public virtual void OnFixedUpdate()
		{
		}

		/// <summary>
		/// Handlers are detached first so no update or server callback runs during teardown; then
		/// windows, characters and spawned objects are destroyed and the collections cleared.
		/// </summary>
		public virtual void Dispose()
		{
			RemoveSceneEventListent();

			IsAlive = false;

			foreach (GameObject t in modelWinList)
			{
				var obj = t;
				if (obj != null && obj.transform != null)
				{
					var win = obj.GetComponent<BaseWindow>();
					if (win != null)
					{
						// OnCloseEvent is cleared before Close(true), so any handler it held is
						// dropped; objects without a BaseWindow are destroyed directly.
						win.OnCloseEvent = null;
						win.Close(true);
					}
					else
					{
						GameObject.Destroy(obj);
					}
				}
			}

			modelWinList.Clear();

            foreach (GameObject t in _winDic.Values)
            {
				var obj = t;
				if (obj != null && obj.transform != null)
				{
					var win = obj.GetComponent<BaseWindow>();
					if (win != null)
					{
						win.OnCloseEvent = null;
						win.Close(true);
					}
					else
					{
						GameObject.Destroy(obj);
					}
				}
			}

			foreach (Character item in _playerDic.Values)
			{
				item.Destroy();
			}

			foreach (Character item in _monsterDic.Values)
			{
				if (item != null)
					item.Destroy();
			}

			foreach (Character item in _npcDic.Values)
			{
				if (item != null)
					item.Destroy();
			}

			foreach (Character item in _robotDic.Values)
			{
				if (item != null)
					item.Destroy();
			}

			_playerDic.Clear();
			_monsterDic.Clear();
			_npcDic.Clear();
			_robotDic.Clear();
			_winDic.Clear();

			foreach (GameObject t in gameObjectLists)
			{
				var item = t;
				if (item != null && item.transform != null)
				{
					GameObject.DestroyObject(item);
				}
			}

			ShowLoading(false);

			// ClearPrefab runs first, then Unity unloads assets that nothing references, and a
			// garbage collection pass follows.
			ResourcesManager.Instance.ClearPrefab();

			UnityEngine.Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}

		/// <summary>
		/// 获取场景物体
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="gameObject"></param>
		/// <returns></returns>
		public bool TryGetSenceObject(ObjectGuid guid, out SenceObject gameObject)
		{
			return senceCache.TryGetItem(guid, out gameObject);
		}

		public bool RemoveSenceObject(ObjectGuid guid)
		{
			return senceCache.RemoveItem(guid);
		}

		public virtual Character GetCharacter(CharacterType type, int id)
		{
			Character character = null;
			// Players are looked up in _playerDic and monsters or other elements in _monsterDic;
			// any other type, or an unknown id, gives null, and the NPC and robot dictionaries are
			// not searched.
			if (type == CharacterType.MAIN_PLAYER || type == CharacterType.OTHER_PLAYER)
			{
				if (_playerDic.ContainsKey(id))
				{
					character = _playerDic[id];
				}
			}
			else if (type == CharacterType.MONSTER || type == CharacterType.OTHER_ELEMENT)
			{
				if (_monsterDic.ContainsKey(id))
				{
					character = _monsterDic[id];
				}
			}

			return character;
		}

		public virtual void ShowBossEffect(bool isShow)
		{

		}

		public virtual void ReEnterScence()
		{

		}


		public virtual void SetAutoFlight(bool isAuto)
		{

		}

		public virtual Vector3 GetNextAreaPos()
		{
			return Vector3.zero;
		}

		public virtual void StoAllAI(bool isStop)
		{

		}

		public void GetHttpData(string action)
		{
			MainManager.Instance.NetworkEngine.GetData(action);
		}

		public void SendDataToServer(ushort cmd)
		{
			// Sends the command with a null body.
			SendDataToServer(cmd, null);
		}

		public void SendDataToServer(ushort cmd, BaseCommand data)
		{
			NetManager.Instance.SendData(cmd, data);
		}

		public virtual void OnReceiveServerData(int cmd, BaseCommand data)
		{

		}

		public virtual void AddMainPlayer()
		{
		}

		public virtual void OnPlayerDeath(int id)
		{

		}

		public virtual void OnAddPlayer(PlayerBaseVo playerVo)
		{

		}

		public virtual void OnAddMonster(MonsterVo monsterVo)
		{

		}

		public virtual void OnRemoveMonster(int id)
		{
			// The same id is checked in both the monster and robot dictionaries; a null entry is
			// removed without Destroy, and an unknown id changes nothing.
			if (_monsterDic.ContainsKey(id))
			{
				if (_monsterDic[id] != null)
					_monsterDic[id].Destroy();
				_monsterDic.Remove(id);
			}

			if (_robotDic.ContainsKey(id))
			{
				if (_robotDic[id] != null)
					_robotDic[id].Destroy();
				_robotDic.Remove(id);
			}
		}

		public virtual void OnMonsterDeath(int id)
		{
			// Unlike OnRemoveMonster, this calls OnDie rather than Destroy and touches only
			// _monsterDic.
			if (_monsterDic.ContainsKey(id))
			{
				_monsterDic[id].OnDie();
				_monsterDic.Remove(id);
			}
		}

		public virtual void OnAddNPC(NPCVo nPCVo)
		{

		}

		public virtual void OnPlayerConjure(MonsterVo monsterVo)
		{

		}
		//升级处理 
		public virtual void OnPlayerLevelUp(int oldLevel, int newLevel)
		{

		}

		/// <summary>
		/// 验证支付
		/// </summary>
		/// <param name="key"></param>
		/// <param name="onOKEvent"></param>
		public virtual void PayMentCheck(string key, float cost, DelegateEvent onOKEvent)
		{
			// The base version ignores key and cost and runs onOKEvent at once; overrides can
			// replace this.
			if (onOKEvent != null) onOKEvent();
		}

		/// <summary>
		/// 购买钻石成功重新验证支付
		/// </summary>
		public virtual void CheckBuyCash()
		{

		}

		/// <summary>
		/// 购买金币成功重新验证
		/// </summary>
		public virtual void CheckBuyGold()
		{

		}
	}
}
