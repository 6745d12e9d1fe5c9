/*
 * Builds and runs the home scene. On load it creates the gesture, camera and home-object prefabs,
 * opens the main and home info windows, connects the HUD buttons and finger events to the OnShow*
 * handlers, and places floating titles over the clickable props. It then decides whether to open a
 * window by itself. A tap on a prop passes through OnFingerDown (raycast and highlight), then
 * OnFingerUp (same finger only), then OnClickObject, then an OnShow* method, which stores the
 * window in winTran and passes it to HideBack. While winTran is set, taps are ignored and camera
 * control is off, until the window's close event clears it. DelegateHome is a separate singleton
 * that holds a multicast callback taking a bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.CameraControll;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Funciton;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Pay;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// Scene class for the home city; it owns the title labels, the pressed-prop state and the
    /// single tracked window, and it must be disposed so its static gesture subscriptions are
    /// removed.
    /// </summary>
    public class HomeScene : GameScene
    {
        /// <summary>
        /// Transform of the window last opened through an OnShow* method or SetFullScreenWindow;
        /// while it is non-null, finger down and up do nothing, and OnWinCloseEvent sets it back to
        /// null.
        /// </summary>
        private Transform winTran;
        /// <summary>
        /// Taken from the HomeObject prefab; it is disabled while a window is open, and its
        /// minX/maxX bound the x position that MoveTo sets.
        /// </summary>
        public HomeCameraControll mHomeCameraControll;
        private HomeInfoWindow homeInfoWindow;
        private MainInfoWindow mainInfoWindow;

        /// <summary>
        /// Keyed by language key such as "HOME_TILE_MAP"; Dictionary.Add throws on a duplicate key,
        /// so ShowTitle can run only once per scene instance.
        /// </summary>
        public Dictionary<string, HomeObjectTitle> titleList = new Dictionary<string, HomeObjectTitle>();
        /// <summary>
        /// Tweens use half of this value, so highlighting and un-highlighting take 0.2 / 2 = 0.1
        /// seconds.
        /// </summary>
        private float showTimeIntval = 0.2f;
        /// <summary>
        /// Together with fingerId and clickObjectScale, this holds the prop currently pressed, the
        /// finger that pressed it, and its scale before the 1.1x enlargement.
        /// </summary>
        private GameObject clickObject;
        private int fingerId;
        private Vector3 clickObjectScale;
        /// <summary>
        /// BaseWindow found on winTran through its WindowType component; HideBack attaches the
        /// close and show callbacks to it.
        /// </summary>
        private BaseWindow baseWindow;
        /// <summary>
        /// Copied from SceneManager at load; OpenWindow maps 1 to strengthen, 2 to bag and 3 to
        /// weapon, and any nonzero value also suppresses the automatic daily-check and
        /// return-window logic.
        /// </summary>
        private int _openId;

        /// <summary>
        /// Set through LockHomeObjectButton; when true, finger down and up return at once, though
        /// OnFingerMoveBegin still cancels a press.
        /// </summary>
        private bool isLockObjectButton;

        public override void OnSceneLoaded()
        {
            // The request is read and then zeroed, so it is used once and a later load of this
            // scene without a new request opens nothing.
            _openId = SceneManager.Instance.openId;
            SceneManager.Instance.openId = 0; 

            _sceneType = GameSenceType.CITY_SENCE;
            // The gesture prefab is created before the FingerGestures events are subscribed
            // further down.
            ResourcesManager.Instance.InstantiateGameObject("Prefab/FingerGestures");
            // A camera prefab is created only when no main camera exists; the following lines need
            // Camera.main to carry a CameraFollow component.
            if (Camera.main == null)
            {
                ResourcesManager.Instance.InstantiateGameObject("Prefab/HomeCamera");
            }
            // The home object is placed at (-10, 1.5, -4); the camera follows its transform and is
            // snapped to it at once through SetPosition.
            GameObject homeObject = ResourcesManager.Instance.InstantiateGameObject("Prefab/HomeObject", new Vector3(-10, 1.5f, -4), Vector3.zero, Vector3.one);
            mHomeCameraControll = homeObject.GetComponent<HomeCameraControll>();
            Camera.main.GetComponent<CameraFollow>().target = homeObject.transform;
            Camera.main.GetComponent<CameraFollow>().SetPosition(homeObject.transform);
            // Both info windows must exist before the delegates, SetFunctionOpen and SetNotice
            // below, which all use homeInfoWindow or mainInfoWindow.
            mainInfoWindow = ShowWindow("MainInfoWindow").GetComponent<MainInfoWindow>();
            homeInfoWindow = ShowWindow("HomeInfoWindow").GetComponent<HomeInfoWindow>();
            base.OnSceneLoaded();
            // Sound id 1007 is played on the main info window's object once the base scene setup
            // has run.
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1007),mainInfoWindow.gameObject);

            Input.multiTouchEnabled = true;

            // The HUD buttons call these handlers, which open their windows without a CheckCanOpen
            // level check; the HUD's own lock display comes from CheckFunctionLock in
            // SetFunctionOpen.
            homeInfoWindow.ShowChatWinDelegate = OnShowChatWin;
            homeInfoWindow.ShowShopWinDelegate = OnShowSkopWin;
            homeInfoWindow.ShowChongZhiWinDelegate = OnShowChongZhiWin;
            homeInfoWindow.ShowArenaWinDelegate = OnShowArenaWin;
            homeInfoWindow.ShowTaskWinDelegate = OnShowTaskWin;
            homeInfoWindow.ShowChallengeWinDelegate = OnShowChallengeWin;
            homeInfoWindow.ShowMailWinDelegate = OnShowMailWin;
            homeInfoWindow.ShowDialyCheckDelegate = OnShowDialyCheckWin;
            homeInfoWindow.ShowFriendDelegate = OnShowFriendWin;

            // These static events are unsubscribed in Dispose; without that, the handlers would
            // keep running against a disposed scene.
            FingerGestures.OnFingerDown += OnFingerDown;
            FingerGestures.OnFingerUp += OnFingerUp;
            FingerGestures.OnFingerMoveBegin += OnFingerMoveBegin;

            // Must come before SetFunctionOpen, which looks up titleList by key and would throw
            // KeyNotFoundException if the titles were missing.
            ShowTitle();
            RoleManager.Instance.ResetPlayerData();
            SceneManager.Instance.sceneLoadingRandBG = true;
  
            // The step is set from the role data before IsNewStep is queried in the condition
            // below.
            NewStepManager.Instance.CurStep = RoleManager.Instance.roleBaseInfo.newstep;
            SetFunctionOpen();
            LoadPref();
            // The automatic opening runs only when no function-open effect is playing, no openId
            // was requested and IsNewStep is false. The daily check is tested on its own, and then
            // only the first true flag among arena, challenge and scene isBack is acted on.
            if (!OpenFunctionManager.Instance.ShowFunctionOpenEffect() && _openId == 0 && !NewStepManager.Instance.IsNewStep())
            {
                if (DialyCheckManager.Instance.CheckShowDialyCheckWin())
                {
                    OnShowDialyCheckWin();
                }
                if (ArenaManager.Instance.isBack)
                {
                    // The arena and challenge flags are cleared so their window opens once, while
                    // SceneManager.isBack is left as it is here.
                    ArenaManager.Instance.isBack = false;
                    OnShowArenaWin();
                }
                else if(ChallengeManager.Instance.isBack)
                {
                    ChallengeManager.Instance.isBack = false;
                    OnShowChallengeWin();
                }
                else if (SceneManager.Instance.isBack)
                {
                    OnShowWorldMap();
                }
            }
            SetNotice();
            // Adds an iTween camera fade and fades it to amount 0 over 1 second, revealing the
            // scene.
            iTween.CameraFadeAdd();
            iTween.CameraFadeTo(0f, 1f);

            PayManager.Instance.Init();
            // Runs last, so a window requested through openId opens after titles, locks and
            // notices are all set.
            OpenWindow();
        }

        /// <summary>
        /// Shows and immediately closes WorldMap, FuBenWindow and BagBgWindow, so each is created
        /// during scene load rather than on first use.
        /// </summary>
        private void LoadPref()
        {
            GameObject obj = ShowWindow("WorldMap");
            obj.GetComponent<BaseWindow>().Close();
            obj = ShowWindow("FuBenWindow");
            // FuBenWindow receives SetData(1) before it is closed.
            obj.GetComponent<FuBenWindow>().SetData(1);
            obj.GetComponent<BaseWindow>().GetComponent<BaseWindow>().Close();
            obj = ShowWindow("BagBgWindow");
            obj.GetComponent<BaseWindow>().GetComponent<BaseWindow>().Close();
            
        }

        /// <summary>
        /// For each lock entry, updates the matching prop title and/or forwards the entry to
        /// homeInfoWindow.CheckFunctionLock; ids with no case are skipped. The title rule is: level
        /// 999 or more leaves the text empty, an open entry shows its name, and otherwise
        /// OPEN_LEVEL is shown with "#" replaced by the level.
        /// </summary>
        public void SetFunctionOpen()
        {
            int curLevel = RoleManager.Instance.roleBaseInfo.level;
            String title = string.Empty;
            UILabel titleUILabel = null;
            foreach (FuncitonLockVO fvo in OpenFunctionManager.Instance.FuncitonLockVODic.Values)
            {
                // Reset on each pass so an entry without a title never writes to the label of the
                // previous entry.
                titleUILabel = null;
                switch (fvo.id)
                {
                        //武器
                    case (int)OpenFunctionID.HOME_WEAPON_PART:
                        // The indexer throws if ShowTitle did not add this key.
                        titleUILabel = titleList["HOME_TILE_WEAPON_PART"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_WEAPON_PART");

                        break;
                        //装备
                    case (int)OpenFunctionID.HOME_POLISH:
                        titleUILabel = titleList["HOME_TILE_EQUIP_POLISH"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_EQUIP_POLISH");
                        break;
                        //背包
                    case (int)OpenFunctionID.HOME_BACKPACK:
                        titleUILabel = titleList["HOME_TILE_BACKPACK"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_BACKPACK");
                        break;
                        //世界地图
                    case (int)OpenFunctionID.HOME_MAP:
                        titleUILabel = titleList["HOME_TILE_MAP"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_MAP");
                        break;
                        //下注
                    case (int)OpenFunctionID.HOME_BET:
                        titleUILabel = titleList["HOME_TILE_BET"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_BET");
                        break;
                        //学习技能
                    case (int)OpenFunctionID.HOME_SKILL:
                        titleUILabel = titleList["HOME_TILE_SKILL"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_SKILL");
                        break;
                        //升级
                    case (int)OpenFunctionID.HOME_COMBAT:
                        titleUILabel = titleList["HOME_TILE_UPPOWER"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_UPPOWER");
                        break;
                        //好友界面
                    case (int)OpenFunctionID.HOME_FRIEND:
                        // Friend is the only case that has both a HUD button lock and a prop
                        // title.
                        homeInfoWindow.CheckFunctionLock(fvo,curLevel);
                        titleUILabel = titleList["HOME_TILE_FRIEND"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_FRIEND");
                        break;
                        //材料
                    case (int)OpenFunctionID.HOME_MATERIALS:
                        titleUILabel = titleList["HOME_TILE_MATERIAL"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_MATERIAL");
                        break;
                        //强化界面
                    case (int)OpenFunctionID.HOME_STREN:
                        titleUILabel = titleList["HOME_TILE_STREN"].GetComponent<HomeObjectTitle>().txtTitle;
                        title = LanguageManager.Instance.GetValueByKey("HOME_TILE_STREN");
                        break;
                    // These functions have HUD buttons only, so titleUILabel stays null and the
                    // title block below is skipped.
                    case (int)OpenFunctionID.HOME_TASK:
                    case (int)OpenFunctionID.HOME_MAIL:
                    case (int)OpenFunctionID.HOME_DIALY:
                    case (int)OpenFunctionID.HOME_ARENA:
                    case (int)OpenFunctionID.HOME_CHALLENGE:
                    case (int)OpenFunctionID.HOME_SHOP:
                    case (int)OpenFunctionID.HOME_MAGIC:
                        
                        homeInfoWindow.CheckFunctionLock(fvo, curLevel);
                        break;
                }
                if (titleUILabel != null)
                {
                    // Checked before isOpen, so an entry at level 999 or more shows no text even
                    // when it is open.
                    if (fvo.level >= 999)
                    {
                        titleUILabel.text = string.Empty;
                    }
                    else if (fvo.isOpen)
                    {
                        titleUILabel.text = title;
                    }
                    else
                    {
                        // For example, with fvo.level 15 each "#" in the OPEN_LEVEL text becomes
                        // "15".
                        title = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
                        title = title.Replace("#",fvo.level.ToString());
                        titleUILabel.text = title;
                    }                   
                }
            }
        }

        /// <summary>
        /// Called only from OnFunctionOpenEffectEnd, after the open effect has finished.
        /// </summary>
        private void CheckNewStep()
        {
            NewStepManager.Instance.CheckNewStep();
        }

        /// <summary>
        /// Finds the root object "gongnengmoxinh" and creates one title for each of 11 props; the
        /// prop names match the cases in OnClickObject, except "zuozi01", which is clickable but
        /// has no title.
        /// </summary>
        private void ShowTitle()
        {
            GameObject homeObject = GameObject.Find("gongnengmoxinh");

            SetScenceObjectTitle(homeObject, "shubao01", "HOME_TILE_BACKPACK");
            SetScenceObjectTitle(homeObject, "wangge01", "HOME_TILE_WEAPON_PART");
            SetScenceObjectTitle(homeObject, "qiangba", "HOME_TILE_SKILL");
            SetScenceObjectTitle(homeObject, "gongzuotai01", "HOME_TILE_EQUIP_POLISH");
            SetScenceObjectTitle(homeObject, "ditu01", "HOME_TILE_MAP");
            SetScenceObjectTitle(homeObject, "zuozi02", "HOME_TILE_BET");
            SetScenceObjectTitle(homeObject, "jiazi01", "HOME_TILE_MATERIAL");
            SetScenceObjectTitle(homeObject, "shadai01", "HOME_TILE_UPPOWER");
            SetScenceObjectTitle(homeObject, "beizi01", "HOME_TILE_FRIEND");
            SetScenceObjectTitle(homeObject, "daojuxiangzi", "HOME_TILE_STREN");
            SetScenceObjectTitle(homeObject, "yifugui01", "HOME_TILE_TUJIAN");
        }

        /// <summary>
        /// Looks up objName + "/title" as the anchor, creates a HomeObjectTitle under HUDRoot.go,
        /// lets UIFollowTarget keep it over the 3D anchor, sets the localized text and stores it
        /// under the language key.
        /// </summary>
        private void SetScenceObjectTitle(GameObject parent, string objName, string title)
        {
            Transform trans = parent.transform.FindChild(objName + "/title");
            HomeObjectTitle homeObjectTitle = NGUITools.AddChild(HUDRoot.go, ResourcesManager.Instance.LoadGameObject(ResourcesManager.HUD_Prefab_Path + "/HomeObjectTitle")).GetComponentInChildren<HomeObjectTitle>();
            homeObjectTitle.name = "HUDText_";
            UIFollowTarget uift = homeObjectTitle.gameObject.AddComponent<UIFollowTarget>();
            uift.target = trans;
            homeObjectTitle.txtTitle.text = LanguageManager.Instance.GetValueByKey(title);
            titleList.Add(title, homeObjectTitle);
        }
        /// <summary>
        /// Refreshes the task, mail and friend badges; it runs at load and again on every window
        /// close.
        /// </summary>
        public void SetNotice()
        {
            bool isNotice = NoticeManager.Instance.CheckTaskNotice();
            homeInfoWindow.btnTask.GetComponent<NoticeItem>().isNotice = isNotice;  
            homeInfoWindow.btnMail.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckMailNotice();
            homeInfoWindow.btnFriend.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.ChecFriendNotice();
        }

        public void MainInfoSetValue(int index, string value)
        {
            mainInfoWindow.SetValue(index, value);
        }

        public override void LockHomeObjectButton(bool isLock)
        {
            isLockObjectButton = isLock;
        }

        /// <summary>
        /// A press is ignored while a window is tracked or the props are locked. A press whose
        /// screen position is exactly zero is skipped. A hit on the GUI layer through any non-main
        /// camera swallows the press, and only then is the main camera raycast against the
        /// "mapsystem" layer.
        /// </summary>
        private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
        {
            if (winTran != null || isLockObjectButton)
            {
                return;
            }
            Vector3 worldPos = fingerPos;   //获取手指按下的屏幕坐标
            if (worldPos != Vector3.zero)   //如果是坐标不为零
            {
                foreach (Camera item in Camera.allCameras)
                {
                    // The main camera is excluded because it renders the 3D props, not the GUI.
                    if (item.transform != Camera.main.transform)
                    {
                        Ray rayTemp = item.ScreenPointToRay(worldPos);
                        RaycastHit hitTemp;
                        // The mask is one bit at the layer index; for example, layer 8 gives 1 <<
                        // 8 = 256.
                        LayerMask mask = 1 << LayerMask.NameToLayer("GUI");
                        if (Physics.Raycast(rayTemp, out hitTemp, Mathf.Infinity, mask.value))
                        {
                            return;
                        }
                    }
                }
                Ray rayCamera = Camera.main.ScreenPointToRay(worldPos);
                RaycastHit hit;
                LayerMask mask2 = 1 << LayerMask.NameToLayer("mapsystem");
                if (Physics.Raycast(rayCamera, out hit, Mathf.Infinity, mask2.value))
                {
                    // The press is remembered with its finger id so that only the same finger
                    // releasing it opens the window. An object another finger still holds is
                    // restored first.
                    if (clickObject != null)
                    {
                        TweenColor.Begin(clickObject, 0, Color.white);
                        TweenScale.Begin(clickObject, 0, clickObjectScale);
                    }
                    clickObject = hit.transform.gameObject;
                    fingerId = fingerIndex;
                    TweenColor.Begin(clickObject, showTimeIntval / 2, Color.red);
                    // The scale is saved before the 1.1x tween below, because that tween and every
                    // restore use the saved value.
                    clickObjectScale = clickObject.transform.localScale;
                    AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1113), clickObject);
                    TweenScale.Begin(clickObject, showTimeIntval / 2, clickObjectScale * 1.1f);
                }
            }
        }

        /// <summary>
        /// Acts only when the lifting finger is the one that pressed the prop. The prop is restored
        /// instantly (duration 0) before the click is dispatched, and the press is then cleared so
        /// a second release does nothing.
        /// </summary>
        private void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
        {
            if (winTran != null || isLockObjectButton)
            {
                return;
            }
            if (fingerId == fingerIndex && clickObject != null)
            {
                if (winTran != null)
                {
                    return;
                }
                TweenColor.Begin(clickObject, 0, Color.white);
                TweenScale.Begin(clickObject, 0, clickObjectScale);
                OnClickObject(clickObject);
                clickObject = null;
            }
        }

        /// <summary>
        /// Any finger starting to move cancels the current press and restores it over 0.1 seconds,
        /// so dragging to pan the camera does not open a window; the finger id is not checked here.
        /// </summary>
        private void OnFingerMoveBegin(int fingerIndex, Vector2 fingerPos)
        {
            if (clickObject != null)
            {
                TweenColor.Begin(clickObject, showTimeIntval / 2, Color.white);
                TweenScale.Begin(clickObject, showTimeIntval / 2, clickObjectScale);
                clickObject = null;
            }
        }

        public override void RemoveSceneEventListent()
        {
            base.RemoveSceneEventListent();
        }

        /// <summary>
        /// 点击物体
        /// </summary>
        /// <param name="obj"></param>
        public void OnClickObject(GameObject obj)
        {
            baseWindow = null;
            switch (obj.name)
            {
                //世界地图
                case "ditu01":
                    OnShowWorldMap();
                    break;
                //升级
                case "shadai01":
                    AlertMessageTip(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("WAITTING_FUNCTION"));
                    break;
                //背包
                case "shubao01":
                    OnShowBagBgWindow();
                    break;
                //下注
                case "zuozi02":
                    OnShowBetWindow();
                    break;
                //改造
                case "zuozi01":
                case "gongzuotai01":
                    OnShowEquipPolishWindow();
                    break;
                //材料
                case "jiazi01":
                    OnShowMaterialWindow();
                    break;
                //武器
                case "wangge01":
                    OnShowWeaponWindow();
                    break;
                //技能
                case "qiangba":
                    OnShowSkillWindow();
                    break;
                //好友
                case "beizi01":
                    OnShowFriendWindow();
                    break;
                case "daojuxiangzi":
                    OnShowStrenWindow();
                    break;
                case "yifugui01":
                    OnShowTuJianWin();
                    break;
            }
        }

        /// <summary>
        /// Opens the window requested through the one-time openId; 0 or any other value not listed
        /// opens nothing.
        /// </summary>
        private void OpenWindow()
        {
            switch (_openId)
            {
                case 1:
                    OnShowStrenWindow();
                    break;
                case 2:
                    OnShowBagBgWindow();
                    break;
                case 3:
                    OnShowWeaponWindow();
                    break;
            }
        }

        /// <summary>
        /// Lets other code register a window it opened itself; it is treated as full screen, so
        /// mainInfoWindow receives it.
        /// </summary>
        public void SetFullScreenWindow(Transform win)
        {
            winTran = win;
            HideBack();
        }

        private void HideBack()
        {
            HideBack(true);
        }

        /// <summary>
        /// Does nothing when winTran is null. Otherwise it stops camera control and attaches the
        /// close and show callbacks to the window's BaseWindow. Only full-screen windows are passed
        /// to mainInfoWindow.SetWindowInfo; WorldMap, Mail and DialyCheck pass false.
        /// </summary>
        private void HideBack(bool isFullScreen)
        {
            if (winTran != null)
            {
                mHomeCameraControll.enabled = false;
                baseWindow = winTran.GetComponent<WindowType>().windowType;
                // Plain assignment, so any earlier OnCloseEvent handler on that window is
                // replaced.
                baseWindow.OnCloseEvent = OnWinCloseEvent;
                baseWindow.OnShowEvent = OnWinShowEvent;
                if (isFullScreen)
                {
                    mainInfoWindow.SetWindowInfo(baseWindow);
                }
            }
        }

        private void OnWinShowEvent()
        {
        }

        /// <summary>
        /// Refreshes badges, re-enables the camera, removes the tracked window through DelWinWin
        /// and clears winTran so taps work again. Locks are re-applied only when no open effect
        /// starts; if one does, OnFunctionOpenEffectEnd re-applies them afterwards.
        /// </summary>
        private void OnWinCloseEvent()
        {
            SetNotice();
            mHomeCameraControll.enabled = true;
            if (winTran != null)
            {
                DelWinWin(winTran.gameObject);
            }
            winTran = null;
            if (!OpenFunctionManager.Instance.ShowFunctionOpenEffect())
            {
                SetFunctionOpen();
            }
        }

        public void OnFunctionOpenEffectEnd()
        {
            // Calls the component's OnEnable directly rather than toggling enabled.
            mHomeCameraControll.OnEnable();
            CheckNewStep();
            SetFunctionOpen();
        }

        public void ShowMainInfoWindow(bool isShow)
        {
            if (isShow)
            {
                // Brought forward before activation, so the window shows on top when it appears.
                NGUITools.BringForward(mainInfoWindow.gameObject);
            } 
            mainInfoWindow.gameObject.SetActive(isShow);
            
        }

        /// <summary>
        /// When the function is locked, shows OPEN_LEVEL with "#" replaced by the required level
        /// and returns false. For example, a lock level of 20 gives text containing "20".
        /// </summary>
        private bool CheckCanOpen(int id)
        {
            FuncitonLockVO lockvo = OpenFunctionManager.Instance.GetFuncitonLockVO(id);
            if (!lockvo.isOpen)
            {
                String t = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
                t = t.Replace("#", lockvo.level.ToString());
                AlertMessageTip(t);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 世界地图
        /// </summary>
        public void OnShowWorldMap()
        {
            // Opened as not full screen, so the main info window is not told about the map.
            if (CheckCanOpen((int)OpenFunctionID.HOME_MAP))
            {
                winTran = ShowWindow("WorldMap").transform;
                HideBack(false);
            }
        }

        /// <summary>
        /// 强化界面
        /// </summary>
        public void OnShowStrenWindow()
        {
            if (CheckCanOpen((int)OpenFunctionID.HOME_STREN))
            {
                winTran = ShowWindow("SelEquipStrenWindow").transform;
                HideBack();
            }
        }

        /// <summary>
        /// 背包
        /// </summary>
        public void OnShowBagBgWindow()
        {
            OnShowBagBgWindow(0);
        }
        /// <summary>
        /// type is handed to the bag as beginShowType; the overload without a parameter passes 0.
        /// </summary>
        public void OnShowBagBgWindow(int type)
        {
            if (CheckCanOpen((int)OpenFunctionID.HOME_BACKPACK))
            {
                winTran = ShowWindow("BagBgWindow").transform;
                BagWindow bagWindow = winTran.GetComponent<BagWindow>();
                bagWindow.beginShowType = type;
                HideBack();
            }
        }
        /// <summary>
        /// 下注
        /// </summary>
        public void OnShowBetWindow()
        {
            if (CheckCanOpen((int)OpenFunctionID.HOME_BET))
            {
                winTran = ShowWindow("BetWindow").transform;
                HideBack();
            }
        }
        /// <summary>
        /// 装备改造
        /// </summary>
        public void OnShowEquipPolishWindow()
        {
            if (CheckCanOpen((int)OpenFunctionID.HOME_POLISH))
            {
                winTran = ShowWindow("EquipPolishWindow").transform;
                HideBack();
            }
        }
        /// <summary>
        /// 材料
        /// </summary>
        public void OnShowMaterialWindow()
        {
            if (CheckCanOpen((int)OpenFunctionID.HOME_MATERIALS))
            {
                winTran = ShowWindow("MaterialWindow").transform;
                HideBack();
            }
        }
        /// <summary>
        /// 武器升级
        /// </summary>
        public void OnShowWeaponWindow()
        {
            if (CheckCanOpen((int)OpenFunctionID.HOME_WEAPON_PART))
            {
                winTran = ShowWindow("WeaponWindow").transform;
                HideBack();
            }
        }

        /// <summary>
        /// 技能升级
        /// </summary>
        public void OnShowSkillWindow()
        {
            if (CheckCanOpen((int)OpenFunctionID.HOME_SKILL))
            {
                winTran = ShowWindow("SkillWindow").transform;
                HideBack();
            }

        }

        /// <summary>
        /// 好友界面
        /// </summary>
        public void OnShowFriendWindow()
        {
            if (CheckCanOpen((int)OpenFunctionID.HOME_FRIEND))
            {
                winTran = ShowWindow("FriendWindow").transform;
                HideBack();
            }
        }


        /// <summary>
        /// Windows opened from HUD delegates skip CheckCanOpen.
        /// </summary>
        private void OnShowChatWin()
        {
            winTran = ShowWindow("ChatWindow").transform;
            HideBack();
        }

        public void OnShowSkopWin()
        {
            OnShowSkopWin(0);
        }

        /// <summary>
        /// If _winDic already holds an active "ShopWindow", it returns without reopening it.
        /// Otherwise startIndex is set before HideBack; the overload without a parameter passes 0.
        /// </summary>
        public void OnShowSkopWin(int startIndex)
        {
            GameObject parentGo;
            foreach (string name in _winDic.Keys)
            {
                parentGo = _winDic[name];
                if (parentGo != null && parentGo.transform != null && parentGo.activeInHierarchy && name == "ShopWindow")
                {
                    return;
                }
            }
            winTran = ShowWindow("ShopWindow").transform;
            winTran.GetComponent<ShopWindow>().startIndex = startIndex;
            HideBack();
        }

        public void OnShowChongZhiWin()
        {
            winTran = ShowWindow("CashShopWindow").transform;
            HideBack();
        }

        private void OnShowArenaWin()
        {
            winTran = ShowWindow("ArenaWindow").transform;
            HideBack();
        }

        private void OnShowChallengeWin()
        {
            winTran = ShowWindow("ChallengeWindow").transform;
            HideBack();
        }

        /// <summary>
        /// Mail and daily check are opened as not full screen.
        /// </summary>
        private void OnShowMailWin()
        {
            winTran = ShowWindow("MailWindow").transform;
            HideBack(false);
        }

        private void OnShowDialyCheckWin()
        {
            winTran = ShowWindow("DialyCheckWindow").transform;
            HideBack(false);
        }

        private void OnShowFriendWin()
        {
            winTran = ShowWindow("FriendWindow").transform;
            HideBack();
        }

        public void OnShowTaskWin()
        {
            winTran = ShowWindow("TaskWindow").transform;
            HideBack();
        }

        public void OnShowTuJianWin()
        {
            winTran = ShowWindow("TuJianWindow").transform;
            HideBack();
        }

        /// <summary>
        /// Finds the object by name and moves the camera control to the object's x, clamped to
        /// [minX, maxX], keeping y and z. For example, with maxX 5 an object at x 12 gives x 5.
        /// Setting both targetPosition and position makes the move immediate, then the found object
        /// is returned.
        /// </summary>
        public GameObject MoveTo(string name)
        {
            GameObject gameObject = GameObject.Find(name);
            Vector3 vc = mHomeCameraControll.transform.position;
            vc.x = gameObject.transform.position.x;
            if (vc.x > mHomeCameraControll.maxX)
            {
                vc.x = mHomeCameraControll.maxX;
            }
            else if (vc.x < mHomeCameraControll.minX)
            {
                vc.x = mHomeCameraControll.minX;
            }
            mHomeCameraControll.targetPosition = vc;
            mHomeCameraControll.transform.position = vc;
            return gameObject;
        }

        /// <summary>
        /// Unsubscribes the static gesture events and destroys the titles, which sit under
        /// HUDRoot.go and not under the home object; Unity's null comparison skips titles that are
        /// already destroyed. base.Dispose runs last.
        /// </summary>
        public override void Dispose()
        {
            FingerGestures.OnFingerDown -= OnFingerDown;
            FingerGestures.OnFingerUp -= OnFingerUp;
            FingerGestures.OnFingerMoveBegin -= OnFingerMoveBegin;
            foreach (HomeObjectTitle homeObjectTile in titleList.Values)
            {
                if (homeObjectTile != null && homeObjectTile.transform != null)
                {
                    GameObject.Destroy(homeObjectTile.gameObject);
                }
            }
            base.Dispose();
        }

        public override void OnPlayerLevelUp(int oldLevel, int newLevel)
        {
            PlayerLevelUpWin win = ShowWindow("PlayerLevelUpWin").GetComponent<PlayerLevelUpWin>();
            // The level-up window is given the old and new levels and an empty string.
            win.ShowData(oldLevel, newLevel, string.Empty);
        }

        /// <summary>
        /// The cash and gold overrides each open a pack window through ShopManager, each with its
        /// own id and key.
        /// </summary>
        public override void CheckBuyCash()
        {
            ShopManager.Instance.ShowLiBaoWin(4, "ZuanShiLiBao");
        }

        public override void CheckBuyGold()
        {
            ShopManager.Instance.ShowLiBaoWin(3, "JinBiLiBao");
        }
    }

    /// <summary>
    /// Process-wide singleton holding a multicast UpgradeBuild callback; callers add and remove
    /// handlers, and RunUpBuild invokes every handler currently added with the same bool.
    /// </summary>
    public class DelegateHome
    {
        public delegate void UpgradeBuild(bool b);

        /// <summary>
        /// Created once when the type is initialized and shared through Instance.
        /// </summary>
        private static readonly DelegateHome _instance = new DelegateHome();
        public static DelegateHome Instance { get { return _instance; } }

        UpgradeBuild upgradeBuilder;

        public void AddUpBuild(UpgradeBuild fun)
        {
            upgradeBuilder += fun;
        }

        public void RemoveUpBuild(UpgradeBuild fun)
        {
            // Removing a handler that was never added leaves the delegate unchanged, following C#
            // delegate rules.
            upgradeBuilder -= fun;
        }

        public void RunUpBuild(bool b)
        {
            // The check is needed because the delegate is null until a handler is added and again
            // after the last one is removed.
            if (upgradeBuilder != null)
            {
                upgradeBuilder(b);
            }
        }
    }
}
