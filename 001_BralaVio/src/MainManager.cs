/*
 * A persistent MonoBehaviour that owns the game's lifetime: Awake registers it as the static
 * instance and keeps it across scene loads, Start initializes the resource, network and game
 * managers, and OnDispose shuts them down before destroying itself. Unity callbacks are relayed to
 * public delegate fields for per-frame updates, focus changes and a delayed call, each invoked
 * only when set. Several virtual methods have empty bodies here and can be overridden.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Pay;
using BrateLix.LocalData;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Scene;

public class MainManager : MonoBehaviour
{
	private static MainManager instance;
	private int curentSenceId;
	private GameState _gameState;
	private GameScene currentSence;
	public DelegateEvent OnUpdateDelegateEvent;
	public DelegateEvent OnFixedUpdateDelegateEvent;
	public DelegateEvent OnGameStartDelegateEvent;
	public DelegateEvent OnDataInited;
	public DelegateEvent OnDelayCallDelegateEvent;
	public DelegateEvent OnGameBackHomeDelegateEvent;
	public DelegateEvent OnGameComeBackDelegateEvent;
	public GAME_MODEL gameModel;
	protected bool _isInitData;
	private readonly LocalDataManager dataBaseManager = LocalDataManager.Instance;
	private readonly NetManager networkManager = NetManager.Instance;
	private readonly ResourcesManager resourcesManager = ResourcesManager.Instance;
	private readonly GameManager _gameManager = GameManager.Instance;
	private readonly NotificationCenter notificationCenter = NotificationCenter.Instance;
	public static MainManager Instance
	{
		get
		{
			return MainManager.instance;
		}
	}
	public bool isInitData
	{
		get
		{
			return this._isInitData;
		}
		set
		{
			this._isInitData = value;
		}
	}
	public LocalDataManager DataBaseManager
	{
		get
		{
			return this.dataBaseManager;
		}
	}
	public NetManager NetworkEngine
	{
		get
		{
			return this.networkManager;
		}
	}
	public ResourcesManager ResourcesManager
	{
		get
		{
			return this.resourcesManager;
		}
	}
	public NotificationCenter NotificationCenter
	{
		get
		{
			return this.notificationCenter;
		}
	}
	public int CurentSenceId
	{
		get
		{
			return this.curentSenceId;
		}
		set
		{
			this.curentSenceId = value;
		}
	}
	public GameScene CurentSence
	{
		get
		{
			return this.currentSence;
		}
		set
		{
			this.currentSence = value;
		}
	}
	public GameState gameState
	{
		get
		{
			return this._gameState;
		}
		set
		{
			this._gameState = value;
		}
	}
	private void Awake()
	{
		Application.runInBackground = true;
		// Instance is null until Awake runs, and a second MainManager would replace the first
		// here.
		MainManager.instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
		FrameRefreshManager.Instance.MainMonoScript = this;
		PayManager.Instance.Add(base.gameObject);
		// -1 is Unity's SleepTimeout.NeverSleep value, which keeps the screen on.
		Screen.sleepTimeout = -1;
	}
	private void Start()
	{
		this.OnInitialize();
		// The analytics session opened here is closed in OnApplicationQuit before disposal.
		TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "Android");
	}
	private void Update()
	{
		// FrameRefreshManager ticks before the update delegate listeners in each frame.
		FrameRefreshManager.Instance.RunUpdate();
		this.OnUpdate();
	}
	private void FixedUpdate()
	{
		this.OnFixedUpdate();
	}
	private void OnApplicationQuit()
	{
		TalkingDataGA.OnEnd();
		this.OnDispose();
	}
	/// <summary>
	/// Losing focus fires the back-home event and regaining it fires the come-back event.
	/// </summary>
	private void OnApplicationFocus(bool isFocus)
	{
		if (isFocus)
		{
			this.OnGameComeBack();
		}
		else
		{
			this.OnGameBackHome();
		}
	}
	private void OnApplicationPause(bool isPause)
	{
	}
	public virtual void OnInitialize()
	{
		this.resourcesManager.Initialize();
		this.networkManager.Initialize();
		this._gameManager.Initialize();
	}
	public virtual void OnUpdate()
	{
		if (this.OnUpdateDelegateEvent != null)
		{
			this.OnUpdateDelegateEvent();
		}
	}
	public virtual void OnFixedUpdate()
	{
		if (this.OnFixedUpdateDelegateEvent != null)
		{
			this.OnFixedUpdateDelegateEvent();
		}
	}
	/// <summary>
	/// Shuts down the network manager first and resources last, then destroys this component and
	/// its GameObject; OnDisconnect takes the same path.
	/// </summary>
	public virtual void OnDispose()
	{
		this.networkManager.UnInitialize();
		this._gameManager.UnInitialize();
		this.resourcesManager.UnInitialize();
		UnityEngine.Object.Destroy(this);
		UnityEngine.Object.Destroy(base.gameObject);
	}
	public virtual void OnDisconnect()
	{
		this.OnDispose();
	}
	public virtual void InitData()
	{
	}
	public virtual void ShowLoginScene()
	{
	}
	public virtual void ShowCreateRoleScene()
	{
	}
	/// <summary>
	/// Loads whatever CurentSence holds at the time of the call, running the loader as a coroutine
	/// on this object.
	/// </summary>
	public virtual void LoadSence()
	{
		base.StartCoroutine(SceneManager.Instance.LoadSence(this.currentSence));
	}
	public virtual void Logout()
	{
	}
	public virtual void OnEntedSence(int senceId, int type)
	{
	}
	/// <summary>
	/// A time scale of 0 stops FixedUpdate and scaled time, but Update and the update delegate keep
	/// running.
	/// </summary>
	public void PauseGame()
	{
		Time.timeScale = 0f;
	}
	public void ResumeGame()
	{
		Time.timeScale = 1f;
	}
	/// <summary>
	/// Invoke finds OnDelayCall by its name string, so renaming that method silently stops the
	/// delayed call; the delay counts scaled time, so it does not elapse while the game is paused.
	/// </summary>
	public void DelayCall(float delay)
	{
		base.Invoke("OnDelayCall", delay);
	}
	private void OnDelayCall()
	{
		if (this.OnDelayCallDelegateEvent != null)
		{
			this.OnDelayCallDelegateEvent();
		}
	}
	private void OnGameBackHome()
	{
		if (this.OnGameBackHomeDelegateEvent != null)
		{
			this.OnGameBackHomeDelegateEvent();
		}
	}
	private void OnGameComeBack()
	{
		if (this.OnGameComeBackDelegateEvent != null)
		{
			this.OnGameComeBackDelegateEvent();
		}
	}
	public virtual void ExitGame()
	{
		Application.Quit();
	}
}
