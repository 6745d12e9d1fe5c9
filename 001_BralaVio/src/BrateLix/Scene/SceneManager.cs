/*
 * SceneManager is an eagerly created singleton that requests scene changes from the server,
 * handles the reply, drives loading of the Unity level and tracks the players, NPCs and monsters
 * in the current scene. RequestEnterScence moves the current city and map ids into the previous
 * ones and sends 12005, or sends 15606 first when a fight friend is set. OnReceiveServerData
 * routes the 12005 reply to OnRequestEnterSenceCallBack, which on result 1 clears the scene
 * dictionaries, fills CurSceneInfoVo and calls MainManager.OnEntedSence. LoadSence then shows the
 * loading window, disposes the old scene and starts an async load of CurSceneInfoVo.resId. Monster
 * ids come from a counter that is reset to 100 on each successful entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.Common;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Map;
using BrateLix.Scene.Monster;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.Weapon;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Characters;
using System;
using BrateLix.Scene.Task;
using BralaVio.FightCorpse.Common;
namespace BrateLix.Scene
{
    #region 游戏场景管理

    public class SceneManager : BaseManager
    {


        /// <summary>
        /// LoadSence sends this text to the progress listener at 0 percent.
        /// </summary>
        public string loadScenceMsg;

        public string buildScence;

        /// <summary>
        /// A single object that is reused: the 12005 callback overwrites its fields instead of
        /// replacing it, and LoadSence reads resId from it.
        /// </summary>
        private SceneInfoVo _curSceneInfoVo;


        /// <summary>
        /// OnLogout only shows its message box when this is true.
        /// </summary>
        public bool isLogin;


        /// <summary>
        /// Stays true from OnLogout until DoLogout runs, so repeated logout notices open only one
        /// box.
        /// </summary>
        private bool isLogout;


        /// <summary>
        /// Created by the first ShowLoading. HideLoading destroys it and sets it to null, so the
        /// next ShowLoading creates a new window instead of reactivating the old one.
        /// </summary>
        public GameObject sceneLoadingWnd;

        public bool sceneLoadingRandBG = false;


        private DateTime lastSendDataTime;
        private int _currentId;


        /// <summary>
        /// 当前场景
        /// </summary>
        private GameScene currentSence;

        private int _openId;


        /// <summary>
        /// 开启的场景列表
        /// </summary>
        private Dictionary<int, SceneInfoVo> _senceDic;


        /// <summary>
        /// Set by LoadSence from Application.LoadLevelAsync.
        /// </summary>
        private AsyncOperation _loadingSenceAsync;

        /// <summary>
        /// 接受掉落装备
        /// </summary>
        public List<int> dropList = new List<int>();
        /// <summary>
        /// 接受掉落灵狐
        /// </summary>
        public List<TDropVO> tdropList = new List<TDropVO>();
        /// <summary>
        /// 接受掉落仙灵
        /// </summary>
        public List<TDropVO> overDropList = new List<TDropVO>();

        /// <summary>
        /// Taken from the last 12005 reply that had result 1.
        /// </summary>
        public int reviveCost;

        /// <summary>
        /// RequestEnterScence moves this value and _curMapId into the previous ids before storing
        /// the new ones.
        /// </summary>
        private int _curCityId;

        private int _curMapId;

        private int _preCityId;

        private int _preMapId;


        /// <summary>
        /// 是否是从轮回模式返回
        /// </summary>
        public bool isBack = false;


        /// <summary>
        /// 构建场景进度委托事件
        /// </summary>		
        private LoadingSenceProgressDelegateEvent _onLoadingSenceProgressDelegateEvent;
        /// <summary>
        /// 添加怪物委托事件
        /// </summary>
        private AddMonsterDelegateEvent _addMonsterDelegateEvent;

        /// <summary>
        /// 玩家召唤委托事件
        /// </summary>			
        private OnPlayerConjureDelegateEvent _onPlayerConjureDelegateEvent;
        /// <summary>
        /// 删除怪物委托事件
        /// </summary>
        private RemoveMonsterDelegateEvent _onRemoveMonsterDelegateEvent;

        private DelegateEvent _intoSenceFailedDelegateEvent;
        // 收到服务器返回数据
        private ReceiveNetWorkData _onReceiveServerData;
        private WeaponManager _weaponManager;

        /// <summary>
        /// 当前副本是第几层
        /// </summary>
        private int _curFubenLevel;

        #region 属性

        public int CurCityId
        {
            get { return _curCityId; }
            set { _curCityId = value; }
        }

        public int CurMapId
        {
            get { return (_curMapId); }
            set { _curMapId = value; }
        }

        public int PreCityId
        {
            get { return _preCityId; }
            set { _preCityId = value; }
        }

        /// <summary>
        /// 当前开启场景id
        /// </summary>
        public int openId
        {
            get { return _openId; }
            set { _openId = value; }
        }

        public int PreMapId
        {
            get { return _preMapId; }
            set { _preMapId = value; }
        }

        // 开启场景列表
        public Dictionary<int, SceneInfoVo> senceDic
        {
            get { return _senceDic; }
            set { _senceDic = value; }
        }

        public AsyncOperation LoadingSenceAsync
        {
            get { return _loadingSenceAsync; }
            set { _loadingSenceAsync = value; }
        }

        public LoadingSenceProgressDelegateEvent OnLoadingSenceDelegateEvent
        {
            get { return _onLoadingSenceProgressDelegateEvent; }
            set { _onLoadingSenceProgressDelegateEvent = value; }
        }


        public int CurrentId
        {
            get { return _currentId; }
            set { _currentId = value; }
        }


        public SceneInfoVo CurSceneInfoVo
        {
            get { return _curSceneInfoVo; }
            set { _curSceneInfoVo = value; }
        }

        public WeaponManager WeaponManager
        {
            get { return _weaponManager; }
            set { _weaponManager = value; }
        }

        /// <summary>
        /// 玩家字典
        /// </summary>
        private Dictionary<int, PlayerBaseVo> playerDic = new Dictionary<int, PlayerBaseVo>();

        public Dictionary<int, PlayerBaseVo> PlayerDic
        {
            get { return playerDic; }
        }

        /// <summary>
        /// 同屏npc信息
        /// </summary>
        private Dictionary<int, NPCVo> npcDic = new Dictionary<int, NPCVo>();

        public Dictionary<int, NPCVo> NPCDic
        {
            get { return npcDic; }
        }
        /// <summary>
        /// 同屏怪物信息
        /// </summary>
        private Dictionary<int, MonsterVo> monsterDic = new Dictionary<int, MonsterVo>();

        /// <summary>
        /// GetAutoId increments before returning, so after a reset to 100 the first monster gets id
        /// 101.
        /// </summary>
        private int curAutoMonsterId = 100;

        public Dictionary<int, MonsterVo> MonsterDic
        {
            get { return monsterDic; }
        }


        public int CurFubenLevel
        {
            get { return _curFubenLevel; }
            set { _curFubenLevel = value; }
        }
        #endregion

        /// <summary>
        /// Created when the type is first used, but Initialize must still run before use, because
        /// _senceDic, _curSceneInfoVo and _weaponManager stay null until then.
        /// </summary>
        private static readonly SceneManager _instance = new SceneManager();

        public static SceneManager Instance
        {
            get
            {
                return _instance;
            }
        }

        public GameScene CurrentSence
        {
            get { return currentSence; }
            set { currentSence = value; }
        }

        public DelegateEvent IntoSenceFailedDelegateEvent
        {
            get { return _intoSenceFailedDelegateEvent; }

        }

        public ReceiveNetWorkData OnReceiveServerDataDelegate
        {
            get { return _onReceiveServerData; }
            set { _onReceiveServerData = value; }
        }

        public AddMonsterDelegateEvent OnAddMonsterDelegateEvent
        {
            get { return _addMonsterDelegateEvent; }
            set { _addMonsterDelegateEvent = value; }
        }

        public RemoveMonsterDelegateEvent OnRemoveMonsterDelegateEvent
        {
            get { return _onRemoveMonsterDelegateEvent; }
            set { _onRemoveMonsterDelegateEvent = value; }
        }

        public OnPlayerConjureDelegateEvent OnPlayerConjureDelegateEvent
        {
            get { return _onPlayerConjureDelegateEvent; }
            set { _onPlayerConjureDelegateEvent = value; }
        }




        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {

            // The fields are set up before subscribing to network data, because the 12005 handler
            // writes into _curSceneInfoVo.
            this.currentSence = null;
            _senceDic = new Dictionary<int, SceneInfoVo>();
            LoadConfig();
            _curSceneInfoVo = new SceneInfoVo();
            _weaponManager = new WeaponManager();
            // Each call to Initialize adds one more subscription. The removal in UnInitialize
            // works with a new delegate instance because delegates compare equal by target and
            // method.
            NetManager.Instance.OnReceiveServerData += new ReceiveNetWorkData(OnReceiveServerData);

            MainManager.Instance.OnGameBackHomeDelegateEvent += new DelegateEvent(OnGameBackHome);
            MainManager.Instance.OnGameComeBackDelegateEvent += new DelegateEvent(OnGameComeBack);

            base.Initialize();
        }

        public override void OnStartGame()
        {
            // The handler removes itself from OnGameStartDelegateEvent, so a subscription to it
            // fires only once.
            MainManager.Instance.OnGameStartDelegateEvent -= new DelegateEvent(OnStartGame);
        }

        /// <summary>
        /// 从配置文件初始化数据
        /// </summary>
        public void LoadConfig()
        {

        }


        /// <summary>
        /// 显示场景loading界面
        /// </summary>
        public virtual void ShowLoading()
        {
            // When the window already exists, it is only reactivated.
            if (sceneLoadingWnd == null)
            {
                sceneLoadingWnd = HUDManager.Instance.ShowModelWindow("SceneLoadingWnd");
            }
            else
            {
                sceneLoadingWnd.SetActive(true);
            }
        }

        /// <summary>
        /// 隐藏场景loading界面
        /// </summary>
        public virtual void HideLoading()
        {
            // The window is destroyed rather than hidden, so its state is not kept between loads.
            if (sceneLoadingWnd != null)
            {
                ResourcesManager.Instance.DestoryGameObject(sceneLoadingWnd);
                sceneLoadingWnd = null;
            }
        }

        /// <summary>
        /// Returns false when there is no window, and also when the window or one of its parents is
        /// inactive.
        /// </summary>
        public bool SceneLoadingShowing()
        {
            if (sceneLoadingWnd != null)
            {
                return sceneLoadingWnd.activeInHierarchy;
            }
            return false;
        }

        /// <summary>
        /// 显示loading界面后构建场景
        /// </summary>
        public IEnumerator LoadSence(GameScene gameSence)
        {
            // The loading window is shown and 0 percent is reported before anything is torn down.
            this.ShowLoading();

            LoadingSenceProgres(loadScenceMsg, 0);

            // The old scene is disposed before the new one is stored; in the other order,
            // DisposeSence would dispose the scene that is about to load.
            this.DisposeSence();
            this.currentSence = gameSence;
            this.currentSence.Loaded = false;
            // When the scene reports that its build is done, OnBuildSceneCompleted runs and
            // destroys the loading window.
            this.currentSence.OnBuildSceneCompleted += new DelegateEvent(OnBuildSceneCompleted);
            // 加载场景

            this._loadingSenceAsync = Application.LoadLevelAsync(_curSceneInfoVo.resId);

            // From now on the new scene's OnSenceLoading runs on every update from MainManager.
            MainManager.Instance.OnUpdateDelegateEvent += new DelegateEvent(this.currentSence.OnSenceLoading);
            UnityEngine.Resources.UnloadUnusedAssets();
            // The coroutine yields once and then ends; it does not wait for the async load to
            // finish.
            yield return 0;
        }

        /// <summary>
        /// 构建场景进度委托事件
        /// </summary>
        public void LoadingSenceProgres(string txtMessage, int percent)
        {
            // Without a listener, progress reports are dropped.
            if (_onLoadingSenceProgressDelegateEvent != null)
            {
                _onLoadingSenceProgressDelegateEvent(txtMessage, percent);
            }
        }


        /// <summary>
        /// 构建场景完成
        /// </summary>
        public void OnBuildSceneCompleted()
        {
            this.HideLoading();
        }



        #region AI脑子用来寻找NPC帮助玩家做任务


        /// <summary>
        /// Linear scan that returns the first match in dictionary enumeration order, or null.
        /// </summary>
        public NPCVo GetNPCByTypeId(int typeId)
        {
            foreach (NPCVo tmp in npcDic.Values)
            {
                if (tmp.typeId == typeId)
                    return tmp;
            }
            return null;
        }

        /// <summary>
        /// Compares the argument with each monster's mid. The first match found in enumeration
        /// order is returned, or null.
        /// </summary>
        public MonsterVo GetMonsterByTypeId(int typeId)
        {
            foreach (MonsterVo tmp in monsterDic.Values)
            {
                if (tmp.mid == typeId)
                    return tmp;
            }
            return null;
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison and returns the first match or null.
        /// </summary>
        public MonsterVo GetMonsterByName(string name)
        {
            foreach (MonsterVo tmp in monsterDic.Values)
            {
                if (tmp.name == name)
                    return tmp;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// 卸载
        /// </summary>
        public void UnInitialize()
        {

            // Undoes Initialize. _senceDic ends up null, so Initialize has to run again before
            // senceDic is used.
            NetManager.Instance.OnReceiveServerData -= new ReceiveNetWorkData(OnReceiveServerData);
            MainManager.Instance.OnGameBackHomeDelegateEvent -= new DelegateEvent(OnGameBackHome);
            MainManager.Instance.OnGameComeBackDelegateEvent -= new DelegateEvent(OnGameComeBack);
            this.DisposeSence();
            if (this._senceDic != null)
            {
                _senceDic.Clear();
            }
            _senceDic = null;

        }



        /// <summary>
        /// Does nothing when there is no current scene, so calling it twice is harmless.
        /// </summary>
        public void DisposeSence()
        {
            if (this.currentSence != null)
            {
                this.currentSence.Dispose();
                currentSence = null;
            }
        }

        /// <summary>
        /// 清空property
        /// </summary>
        public void clearData()
        {
            // Needs a current scene, because RemoveSceneEventListent is called on currentSence
            // before the three dictionaries are cleared.
            currentSence.RemoveSceneEventListent();
            playerDic.Clear();
            npcDic.Clear();
            monsterDic.Clear();

        }

        public int GetAutoId()
        {
            curAutoMonsterId++;
            return curAutoMonsterId;
        }


        //  收到服务器返回数据
        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {

            // Commands 12005 and 15606 are handled here and never reach _onReceiveServerData.
            // Every other command is forwarded to it.
            switch (cmd)
            {
                case 12005:
                    this.OnRequestEnterSenceCallBack((SCMD12005)data);
                    break;
                case 15606:
                    // Acts only while a friend fight is pending, which means this is the reply to
                    // the 15606 sent from RequestEnterScence. The friend is cleared first so the
                    // repeated request below goes straight to 12005; the previous ids it records
                    // are put back, as the first request already moved them.
                    if (BrateLix.Scene.Friend.FriendManager.Instance.fightFriendVO != null)
                    {
                        BrateLix.Scene.Friend.FriendManager.Instance.fightFriendVO = null;
                        BrateLix.Scene.Friend.FriendManager.Instance.OtherPlayerBaseVO = ((SCMD15606)data).userInfo;
                        int preCityId = _preCityId;
                        int preMapId = _preMapId;
                        RequestEnterScence(_curCityId, _curMapId);
                        _preCityId = preCityId;
                        _preMapId = preMapId;
                    }
                    break;
                default:
                    if (_onReceiveServerData != null)
                    {
                        _onReceiveServerData(cmd, data);
                    }
                    break;
            }

        }

        /// <summary>
        /// 回到主城
        /// </summary>
        public void EnterHomeScence()
        {
            // The 12005 callback treats a reply with scene id 100 as the home city, with resId
            // "100".
            RequestEnterScence(0, 100);
        }


        public void RequestEnterScence(int cityId, int mapId)
        {
            // The current ids move into the previous ones before the new ones are stored. For
            // example, going from city 2 map 5 to city 0 map 100 leaves PreCityId 2, PreMapId 5,
            // CurCityId 0 and CurMapId 100.
            ShowLoading(true);
            this._preCityId = this._curCityId;
            this._preMapId = this._curMapId;
            _curCityId = cityId;
            _curMapId = mapId;

            CCMD12005 data = new CCMD12005();
            data.cityId = cityId;
            data.mapId = mapId;
            // The model field carries the current dungeon level.
            data.model = _curFubenLevel;
            // A fight friend with player_id 0 falls through to a normal 12005 request that carries
            // friendId 0.
            if (BrateLix.Scene.Friend.FriendManager.Instance.fightFriendVO != null)
            {
                data.friendId = BrateLix.Scene.Friend.FriendManager.Instance.fightFriendVO.player_id;
                if (data.friendId != 0)
                {
                    CCMD15606 ccmd15606 = new CCMD15606();
                    ccmd15606.uid = data.friendId;
                    ccmd15606.type = 1;
                    // This path returns without sending the 12005 built above. It is sent later
                    // from the 15606 handler.
                    SendDataToServer(15606, ccmd15606);
                    return;
                }
            }
            NetManager.Instance.SendData(12005, data);
        }


        /// <summary>
        /// This also sets the previous ids to the current ones; for example, at city 3 map 7 both
        /// the previous and the current ids become 3 and 7.
        /// </summary>
        public void ReEnterScence()
        {
            RequestEnterScence(_curCityId, _curMapId);
        }

        private void OnRequestEnterSenceCallBack(SCMD12005 data)
        {
            // The first reply of any result moves the game state to ENTER_SENCE and fires
            // OnGameStartDelegateEvent once.
            if (MainManager.Instance.gameState != GameState.ENTER_SENCE)
            {
                MainManager.Instance.gameState = GameState.ENTER_SENCE;
                if (MainManager.Instance.OnGameStartDelegateEvent != null)
                {
                    MainManager.Instance.OnGameStartDelegateEvent();
                }
            }
            // Any other result changes nothing here; CurCityId and CurMapId keep the requested
            // values.
            if (data.result == 1)
            {
                clearData();
                reviveCost = data.reviveCost;
                BrateLix.Scene.Friend.FriendManager.Instance.fightFriendVO = null;
                // _currentId always becomes 1 in this branch.
                this._currentId = data.result;
                this._curSceneInfoVo.cityId = _curCityId;
                this._curSceneInfoVo.id = data.sceneid;
                if (_curSceneInfoVo.id == 100)
                {
                    _curSceneInfoVo.resId = "100";
                    _curSceneInfoVo.type = GameSenceType.CITY_SENCE;

                }
                else
                {
                    // Non-home scenes look up the map by the reply's scene id within the requested
                    // city. The map's resid becomes the Unity scene name.
                    CityVO city = MapManager.Instance.GetCityVOById(_curCityId);
                    MapVO map = city.GetMapVo(SceneManager.Instance.CurSceneInfoVo.id);
                    _curSceneInfoVo.resId = map.resid.ToString();
                    _curSceneInfoVo.type = map.type;
                }
                // The reply's drop lists replace the ones stored before.
                this.dropList = data.dropList;
                this.tdropList = data.tdropList;
                this.overDropList = data.overDropList;
                // The monster id counter is reset so the new scene's monsters start again at 101.
                curAutoMonsterId = 100;
                NetManager.Instance.StopReciveData = true;
                MainManager.Instance.OnEntedSence(_curSceneInfoVo.id, _curSceneInfoVo.type);

            }

        }


        /// <summary>
		/// 获取节点信息
		/// </summary>
		/// <param name="typeId"></param>
		/// <returns></returns>
		public SCMD12007 GetMonsterData(int typeId)
        {
            // Builds a local monster node with hp, mp and both limits at 100. h_lev is left at its
            // default, and OnAddMonster passes that as the level.
            SCMD12007 data = new SCMD12007();
            data.c_typeId = typeId;
            data.d_hp = data.f_hp_lim = 100;
            data.e_mp = data.g_mp_lim = 100;
            return data;
        }
        /// <summary>
        /// 根据怪物添加类型动态添加怪物
        /// </summary>
        public void OnAddMonsterByTypeID(int typeId, Vector2 pos)
        {
            SCMD12007 data = GetMonsterData(typeId);
            // The casts drop the fraction, so 12.7 becomes 12. Coordinates outside 0 to 65535 do
            // not fit in a ushort.
            data.a_x = (ushort)pos.x;
            data.b_y = (ushort)pos.y;
            this.OnAddMonster(data);

        }

        /// <summary>
        /// 添加怪物
        /// </summary>
        /// <param name="monsterNode"></param>
        public void OnAddMonster(SCMD12007 monsterNode)
        {
            // The public overload always passes true for showBirth.
            OnAddMonster(monsterNode, true);
        }

        /// <summary>
        /// 添加怪物
        /// </summary>
        /// <param name="monsterNode"></param>
        private void OnAddMonster(SCMD12007 monsterNode, bool showBirth)
        {
            // An unknown type id returns quietly: nothing is stored and no event fires.
            MonsterVo monsterVo = null;
            monsterVo = MonsterManager.Instance.GetMonsterVo(monsterNode.c_typeId, monsterNode.h_lev);
            if (monsterVo == null)
            {
                return;
            }
            monsterVo.id = this.GetAutoId();
            // maxHp is taken from the level row's hp, so a newly added monster is at full health.
            monsterVo.maxHp = monsterVo.hp;
            monsterVo.x = monsterNode.a_x;
            monsterVo.y = monsterNode.b_y;
            if (!monsterDic.ContainsKey(monsterVo.id))
                monsterDic.Add(monsterVo.id, monsterVo);
            else
                monsterDic[monsterVo.id] = monsterVo;
            if (_addMonsterDelegateEvent != null)
            {
                _addMonsterDelegateEvent(monsterVo);
            }
        }

        /// <summary>
        /// 玩家召唤怪物
        /// </summary>
        /// <param name="data"></param>
        public void OnPlayerConjure(SCMD20022 data)
        {
            // Uses the same level lookup as OnAddMonster, with the level taken from the summon
            // message.
            MonsterVo monsterVo = null;
            monsterVo = MonsterManager.Instance.GetMonsterVo(data.a_id, data.level);
            if (monsterVo == null)
            {
                return;
            }

            monsterVo.id = this.GetAutoId();
            if (!monsterDic.ContainsKey(monsterVo.id))
                monsterDic.Add(monsterVo.id, monsterVo);
            else
                monsterDic[monsterVo.id] = monsterVo;
            // The position is only set when a listener exists; otherwise the stored monster keeps
            // its default x and y.
            if (_onPlayerConjureDelegateEvent != null)
            {
                monsterVo.x = data.a_x;
                monsterVo.y = data.a_y;
                _onPlayerConjureDelegateEvent(monsterVo);
            }
        }


        /// <summary>
        /// 删除怪物
        /// </summary>
        /// <param name="id"></param>
        public void RemoveMonster(int id)
        {
            // The remove event fires even when the id was not in the dictionary.
            if (monsterDic.ContainsKey(id))
            {
                monsterDic.Remove(id);
            }
            if (_onRemoveMonsterDelegateEvent != null)
            {
                _onRemoveMonsterDelegateEvent(id);
            }
        }

        /// <summary>
        /// 充值状态改变
        /// </summary>
        public void OnPayCallBack(int id, string paykey, string security)
        {
            // Forwards the payment result as command 30000, then hides the HUD loading indicator.
            CCMD30000 data = new CCMD30000();
            data.id = id;
            data.paykey = paykey;
            data.security = security;
            SendDataToServer(30000, data);
            HUDManager.Instance.ShowLoading(false);
        }

        /// <summary>
        /// 游戏切换回来
        /// </summary>
        private void OnGameComeBack()
        {

        }

        private void OnGameBackHome()
        {
        }


        /// <summary>
        /// 处理系统消息
        /// </summary>
        public void OnLogout()
        {

            // Also stops the heartbeat before showing the box. DoLogout is the box's OK callback.
            if (!isLogout && isLogin)
            {
                isLogout = true;
                NetManager.Instance.RunHeartBeat(false);
                currentSence.AlertMessageBox(AlertMessageType.OK, LanguageManager.Instance.GetValueByKey("LOGOUT_MESSAGE"), DoLogout);
            }
        }

        /// <summary>
        /// Clearing isLogout first lets a later OnLogout show its box again.
        /// </summary>
        public void DoLogout()
        {
            isLogout = false;
            MainManager.Instance.ResumeGame();
            NetManager.Instance.Reset();
            MainManager.Instance.Logout();
        }

    }
    #endregion
}
