/*
 * Drives the home-screen HUD. It localizes button labels and routes each button click to a
 * delegate set by the owner, except the gift buttons, which call ShopManager directly. Incoming
 * chat appears in a ticker strip that scales open for 5 seconds and reopens every 60 seconds.
 * Notices are polled through NoticeManager, and each server command 15500 refreshes the task, mail
 * and friend markers and re-arms the poll. CheckFunctionLock styles a button as locked or open,
 * while OpenNewFunction runs a timed Invoke chain of unlock animations that shares the private
 * fields further down and ends in FunctionOpenEffectEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.HUD;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Chat.Model.Vo;
using BralaVio.FightCorpse.VO.Funciton;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows {
    public class HomeInfoWindow:BaseWindow {
        public UILabel labMessageList;

        public UISprite chatContent;

        public GameObject btnMail;

        public GameObject btnShop;

        public GameObject btnArena;

        public GameObject btnTask;

        public GameObject btnXinShouLiBao;
        public GameObject btnHaoHuaLiBao;

        public GameObject btnUChallenge;

        public GameObject btnDialyCheck;

        /// <summary>
        /// Receives random stored chat lines from showDanMuChat, each drawn in one of the colors
        /// held in chatColor.
        /// </summary>
        public ChatDanMu DanMuContent;

        public UIButton btnChat;

        public GameObject btnFriend;

        public UITable leftbuttonsContent;
        public UITable topbuttonsContent;

        /// <summary>
        /// ResetPosition counts only the members of these arrays that are active in the hierarchy.
        /// </summary>
        public GameObject[] leftbuttons;
        public GameObject[] topbuttons;

        [HideInInspector]
        public bool buttonsShow = false;

        /// <summary>
        /// Each Show...Delegate below is invoked by its matching click handler and skipped while
        /// null, so a click does nothing until the owner assigns it.
        /// </summary>
        [HideInInspector]
        public ShowHomeWinDelegateEvent ShowChatWinDelegate;

        public ShowHomeWinDelegateEvent ShowShopWinDelegate;

        public ShowHomeWinDelegateEvent ShowChongZhiWinDelegate;

        public ShowHomeWinDelegateEvent ShowArenaWinDelegate;

        public ShowHomeWinDelegateEvent ShowTaskWinDelegate;

        public ShowHomeWinDelegateEvent ShowChallengeWinDelegate;

        public ShowHomeWinDelegateEvent ShowMailWinDelegate;

        public ShowHomeWinDelegateEvent ShowDialyCheckDelegate;

        public ShowHomeWinDelegateEvent ShowFriendDelegate;

        //每次公告最大显示时间
        public float noticeIntavel = 0;

        /// <summary>
        /// Every received chat message is appended here, whichever display mode is active;
        /// showDanMuChat picks from it at random.
        /// </summary>
        private List<ChatVo> chatVoList = new List<ChatVo>();

        /// <summary>
        /// Filled with five colors in Initialize; showDanMuChat picks an index from 0 to 4.
        /// </summary>
        private List<Color> chatColor = new List<Color>();

        /// <summary>
        /// Chooses between the random floating display (true) and the ticker label (false);
        /// Initialize sets it to false before OnStart reads it.
        /// </summary>
        private bool isShowDanMu;

        public override void Initialize() {
            //设置文本
            transform.FindChild("Anchor_LEFT/offset/btnTask/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_63");
            transform.FindChild("Anchor_LEFT/offset/btnMail/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_64");
            transform.FindChild("Anchor_LEFT/offset/btnDialyCheck/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_65");
            transform.FindChild("Anchor_LEFT/offset/btnFriend/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("HOME_TILE_FRIEND");
            transform.FindChild("Anchor_RIGHT/offset/btnArena/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_66");
            transform.FindChild("Anchor_RIGHT/offset/btnUChallenge/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_67");
            transform.FindChild("Anchor_RIGHT/offset/btnShop/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_68");
            transform.FindChild("Anchor_TOP_RIGHT/offset/btnHaoHuaLiBao/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BTN_HHLB");
            transform.FindChild("Anchor_TOP_RIGHT/offset/btnXinShouLiBao/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BTN_XSLB");
            
            base.Initialize();
            isShowDanMu = false;

            labMessageList.text = string.Empty;

            // Paired with the removal in OnClose, so the chat manager stops calling into this
            // window once it is closed.
            ChatManager.Instance.OnReciveChatMessageDelegateEvent += OnReciveChatMessage;


            // Both the chat strip and the chat button open the chat window, and the two gift
            // buttons share OnShowLiBao, which tells them apart by object name.
            chatContent.gameObject.AddComponent<UIEventListener>().onClick = OnShowChatWin;
            btnChat.gameObject.AddComponent<UIEventListener>().onClick = OnShowChatWin;
            btnMail.AddComponent<UIEventListener>().onClick = OnShowMailWin;
            btnDialyCheck.AddComponent<UIEventListener>().onClick = OnShowDialyCheckWin;
            btnShop.AddComponent< UIEventListener>().onClick =OnShowShopWin;
            btnXinShouLiBao.AddComponent<UIEventListener>().onClick = OnShowLiBao;
            btnHaoHuaLiBao.AddComponent<UIEventListener>().onClick = OnShowLiBao;
            btnArena.AddComponent<UIEventListener>().onClick =  OnShowArenaWin;
            btnTask.AddComponent<UIEventListener>().onClick = OnShowTaskWin;
            btnUChallenge.AddComponent<UIEventListener>().onClick = OnShowChallengeWin;
            btnFriend.AddComponent<UIEventListener>().onClick = OnShowFriendWin;

            // Five colors for the floating chat, indexed at random in showDanMuChat.
            chatColor.Add(Color.white);
            chatColor.Add(Color.blue);
            chatColor.Add(Color.red);
            chatColor.Add(Color.green);
            chatColor.Add(Color.yellow);

            
            // When xslb is 1, btnXinShouLiBao is hidden and btnHaoHuaLiBao is shown; any other
            // value shows btnXinShouLiBao instead. OnReceiveServerData repeats the first case on
            // command 30007.
            if (RoleManager.Instance.roleBaseInfo.xslb == 1) {
                btnXinShouLiBao.SetActive(false);
                btnHaoHuaLiBao.SetActive(true);
            }else {
                btnXinShouLiBao.SetActive(true);
                btnHaoHuaLiBao.SetActive(false);
            }
        }

        /// <summary>
        /// Reads the poll interval from NetManager before the first GetAllNotice, so the re-arm in
        /// OnReceiveServerData waits that many seconds.
        /// </summary>
        public override void OnStart() {
            noticeIntavel = NetManager.Instance.NOTICE_TIME_INTVAL;
            GetAllNotice();
            // A y scale of 0 collapses the chat strip until ShowMessage tweens it open.
            chatContent.transform.localScale = new Vector3(1, 0, 1);
            if (isShowDanMu) {
                Invoke("showDanMuChat", 1);
            }
            // Paired with the removal in OnClose.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            base.OnStart();
        }

        /// <summary>
        /// Opens the chat strip with a 0.5 s scale tween and restarts the 5 s hide timer.
        /// Cancelling ShowMessage first drops any 60 s reopen still pending from hidenMessage, so a
        /// new message never leaves two loops running. Example: a message at t = 0 shows until t =
        /// 5, then the strip hides and reopens with the same text at t = 65 and hides again at t =
        /// 70.
        /// </summary>
        private void ShowMessage() {
            CancelInvoke("ShowMessage");
            if (chatContent != null) {
                TweenScale.Begin(chatContent.gameObject, 0.5f, new Vector3(1f, 1f, 1f));
            }
            CancelInvoke("hidenMessage");
            Invoke("hidenMessage", 5);
        }

        /// <summary>
        /// Collapses the strip over 0.5 s and schedules the next ShowMessage 60 s later; the two
        /// methods keep alternating until OnClose cancels both.
        /// </summary>
        private void hidenMessage() {
            TweenScale.Begin(chatContent.gameObject, 0.5f, new Vector3(1f, 0, 1f));
            Invoke("ShowMessage", 60);
        }

        

        /// <summary>
        /// Cancelling first keeps at most one poll pending when this is called directly while a
        /// scheduled call is still waiting.
        /// </summary>
        public void GetAllNotice() {
            CancelInvoke("GetAllNotice");
            NoticeManager.Instance.GetAllNotice();
        }

        private void OnShowChatWin(GameObject button) {
            if (ShowChatWinDelegate != null) {
                ShowChatWinDelegate();
            }
        }

        private void OnShowMailWin(GameObject button) {
            if (ShowMailWinDelegate != null) {
                ShowMailWinDelegate();
            }
        }

        private void OnShowDialyCheckWin(GameObject button) {
            if (ShowDialyCheckDelegate != null) {
                ShowDialyCheckDelegate();
            }
        }

        private void OnShowFriendWin(GameObject button) {
            if (ShowFriendDelegate != null) {
                ShowFriendDelegate();
            }
        }

        /// <summary>
        /// Branches on the GameObject name, so a renamed btnXinShouLiBao object would fall through
        /// to the type 2 call.
        /// </summary>
        private void OnShowLiBao(GameObject button) {
            if (button.name == "btnXinShouLiBao") {
                ShopManager.Instance.ShowLiBaoWin(1,"XinShowLiBao");
            }else {
                ShopManager.Instance.ShowLiBaoWin(2, "HaoHuaLiBao");
            }
        }

        private void OnShowShopWin(GameObject button) {
            if (ShowShopWinDelegate != null) {
                ShowShopWinDelegate();
            }
        }

        private void OnShowArenaWin(GameObject button) {
            if (ShowArenaWinDelegate != null) {
                ShowArenaWinDelegate();
            }
        }

        private void OnShowTaskWin(GameObject button) {
            if (ShowTaskWinDelegate != null) {
                ShowTaskWinDelegate();
            }
        }

        private void OnShowChallengeWin(GameObject button) {
            if (ShowChallengeWinDelegate != null) {
                ShowChallengeWinDelegate();
            }
        }

        private void SettingHandler(GameObject go) {
        }



        /// <summary>
        /// Stores every message, then, in ticker mode, shows world chat as the sender's name
        /// wrapped in the NGUI color tag [4fe6f7]...[-] followed by the text, and shows notices as
        /// bare text. Other types leave the label unchanged, yet ShowMessage still reopens the
        /// strip with the previous text.
        /// </summary>
        public void OnReciveChatMessage(ChatVo chatVo) {
            chatVoList.Add(chatVo);
            if (!isShowDanMu) {
                if (chatVo.type == (int)ChatType.world) {
                    labMessageList.text = "[4fe6f7]" + chatVo.nickname + ":[-]" + chatVo.content;
                } else if (chatVo.type == (int)ChatType.notice) {
                    labMessageList.text = chatVo.content;
                }
                ShowMessage();
            }
        }

        /// <summary>
        /// Each second, while chatVoList is not empty, adds one randomly chosen stored message in a
        /// random chatColor entry. The integer Random.Range excludes its upper bound, so both
        /// indexes stay in range. It reschedules itself even when the list is empty, until OnClose
        /// cancels it.
        /// </summary>
        private void showDanMuChat() {
            if (chatVoList.Count > 0) {
                int index = UnityEngine.Random.Range(0, chatVoList.Count);
                ChatVo chatVo = chatVoList[index];

                DanMuContent.Add(chatVo.content, chatColor[UnityEngine.Random.Range(0, chatColor.Count)], 0, 0);
            }
            Invoke("showDanMuChat", 1);
        }

        void OnReceiveServerData(int cmd, BaseCommand data) {
            switch (cmd) {
                // Each marker is recomputed from NoticeManager, so a marker clears as soon as its
                // check returns false. GetAllNotice's CancelInvoke keeps the re-armed poll below
                // to one pending call.
                case 15500:
                    //道具被修改，处理是否取消道具的通知
                    btnTask.GetComponent<NoticeItem>().isNotice = BralaVio.FightCorpse.Common.NoticeManager.Instance.CheckTaskNotice();
                    btnMail.GetComponent<NoticeItem>().isNotice = BralaVio.FightCorpse.Common.NoticeManager.Instance.CheckMailNotice();
                    btnFriend.GetComponent<NoticeItem>().isNotice = BralaVio.FightCorpse.Common.NoticeManager.Instance.ChecFriendNotice();
                    // The next poll, noticeIntavel seconds on.
                    Invoke("GetAllNotice", noticeIntavel);
                    break;
				// Only switches toward btnHaoHuaLiBao; unlike Initialize, this handler never shows
				// btnXinShouLiBao again.
				case 30007:
                    if (RoleManager.Instance.roleBaseInfo.xslb == 1) {
                        btnXinShouLiBao.SetActive(false);
                        btnHaoHuaLiBao.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps a home HUD function id to its button and label key. Ids not in the switch,
        /// including the scene-object functions, leave button null and change nothing. Only arena
        /// and challenge carry a background sprite name, which gets the dis_ prefix while locked.
        /// </summary>
        public void CheckFunctionLock(FuncitonLockVO funcitonLockVO,int level) {
            string openLevel = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
            openLevel = openLevel.Replace("#", level.ToString());
            GameObject button = null;
            string funcitonName = string.Empty, bagroundImg = string.Empty;
            switch (funcitonLockVO.id) {
                case (int)OpenFunctionID.HOME_FRIEND:
                    button = btnFriend;
                    funcitonName = LanguageManager.Instance.GetValueByKey("HOME_TILE_FRIEND");
                    break;
                case (int)OpenFunctionID.HOME_TASK:
                    button = btnTask;
                    funcitonName = LanguageManager.Instance.GetValueByKey("LABLE_63");
                    break;
                case (int)OpenFunctionID.HOME_MAIL:
                    button = btnMail;
                    funcitonName = LanguageManager.Instance.GetValueByKey("LABLE_64");
                    break;
                case (int)OpenFunctionID.HOME_DIALY:
                    button = btnDialyCheck;
                    funcitonName = LanguageManager.Instance.GetValueByKey("LABLE_65");
                    break;
                case (int)OpenFunctionID.HOME_ARENA:
                    button = btnArena;
                    bagroundImg = "homeibt02_01";
                    funcitonName = LanguageManager.Instance.GetValueByKey("LABLE_66");
                    break;
                case (int)OpenFunctionID.HOME_CHALLENGE:
                    button = btnUChallenge;
                    bagroundImg = "homeibt02_02";
                    funcitonName = LanguageManager.Instance.GetValueByKey("LABLE_67");
                    break;
                case (int)OpenFunctionID.HOME_SHOP:
                    button = btnShop;
                    funcitonName = LanguageManager.Instance.GetValueByKey("LABLE_68");
                    break;
            }

            if (button != null) {
                // Open: gold label gradient, plain background sprite, the button shown, and clicks
                // accepted through both the BoxCollider and the UIButton.
                if (funcitonLockVO.isOpen) {
                    UILabel label = button.transform.FindChild("Label").GetComponent<UILabel>();
                    label.gradientTop = new Color(255f / 255f, 230f / 255f, 192f / 255f);
                    label.gradientBottom = new Color(255f / 255f, 164f / 255f, 28f / 255f);
                    button.transform.FindChild("Label").GetComponent<UILabel>().text = funcitonName;
                    button.SetActive(true);
                    if (bagroundImg != string.Empty) {
                        button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = bagroundImg;
                    }
                   button.GetComponent<BoxCollider>().enabled = true;
                    button.GetComponent<UIButton>().enabled = true;
                } else {
                    // Locked: grey gradient with the collider and UIButton disabled, so taps are
                    // ignored. The active state is left as it was, so a hidden button stays
                    // hidden.
                    button.transform.FindChild("Label").GetComponent<UILabel>().text = funcitonName;
                    UILabel label = button.transform.FindChild("Label").GetComponent<UILabel>();
                    label.gradientTop = new Color(221f / 255f, 223f / 255f, 226f / 255f);
                    label.gradientBottom = new Color(109f / 255f, 109f / 255f, 109f / 255f);
                    if (bagroundImg != string.Empty) {
                        button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "dis_" + bagroundImg;
                    }

                    button.GetComponent<BoxCollider>().enabled = false;
                    button.GetComponent<UIButton>().enabled = false;
                }
            }
        }

        /// <summary>
        /// Slides the top button row left by 100 units per active button; for example, three active
        /// buttons give x = -300. activeInHierarchy is false for a button whose parent is inactive,
        /// so such a button is not counted.
        /// </summary>
        public void ResetPosition() {
            int counter = 0;
            foreach (GameObject button in topbuttons) {
                if (button.activeInHierarchy) counter++;
            }

            Vector3 pos = topbuttonsContent.transform.localPosition;
            pos.x = -100 * (counter);
            topbuttonsContent.transform.localPosition = pos;

            counter = 0;

            foreach (GameObject button in leftbuttons) {
                if (button.activeInHierarchy) counter++;
            }
        }

        /// <summary>
        /// Shared by the unlock animation: OpenNewFunction fills these fields and the Invoke-driven
        /// ShowOpenFunctionEffect steps read them later. Starting another unlock before
        /// FunctionOpenEffectEnd overwrites what the running one uses.
        /// </summary>
        private GameObject button = null;
        private GameObject effectGo;
        private GameObject homeSceneGo = null, homeSceneGo2 = null;
        private HomeObjectTitle homeObjectTitle;
        private string newTitle;
        private string keyTitle;
        private int openFunctionId;

        /// <summary>
        /// Requires the current scene to be a HomeScene, because the cast throws
        /// InvalidCastException otherwise. Scene functions pick an object through homescene.MoveTo
        /// plus a title key that is both the titleList key and the language key; HUD functions pick
        /// a button, and HOME_MAGIC reuses btnXinShouLiBao. For an id outside the switch neither
        /// branch runs, so FunctionOpenEffectEnd is never reached and OpenFunctionManager is not
        /// called back.
        /// </summary>
        public void OpenNewFunction(int id) {
            button = null;
            homeSceneGo = null;
            homeSceneGo2 = null;
            homeObjectTitle = null;
            HomeScene homescene = (HomeScene)SceneManager.Instance.CurrentSence;
            openFunctionId = id;

            switch (id) {
                case (int)OpenFunctionID.HOME_WEAPON_PART:
                    homeSceneGo = homescene.MoveTo("wangge01");
                    keyTitle = "HOME_TILE_WEAPON_PART";
                    break;
                case (int)OpenFunctionID.HOME_POLISH:
                    homeSceneGo = homescene.MoveTo("zuozi01");
                    // A second object, found by name, is tinted along with the first.
                    // GameObject.Find returns null when no active object has that name, and the
                    // tint steps then skip it.
                    homeSceneGo2 = GameObject.Find("gongzuotai01");
                    keyTitle = "HOME_TILE_EQUIP_POLISH";
                    break;
                case (int)OpenFunctionID.HOME_MAP:
                    homeSceneGo = homescene.MoveTo("ditu01");
                    keyTitle = "HOME_TILE_MAP";
                    break;
                case (int)OpenFunctionID.HOME_BACKPACK:
                    homeSceneGo = homescene.MoveTo("shubao01");
                    keyTitle = "HOME_TILE_BACKPACK";
                    break;
                case (int)OpenFunctionID.HOME_BET:
                    homeSceneGo = homescene.MoveTo("zuozi02");
                    homeSceneGo2 = GameObject.Find("diannao02");
                    keyTitle = "HOME_TILE_BET";
                    break;
                case (int)OpenFunctionID.HOME_SKILL:
                    homeSceneGo = homescene.MoveTo("qiangba");
                    keyTitle = "HOME_TILE_SKILL";
                    break;
                case (int)OpenFunctionID.HOME_COMBAT:
                    homeSceneGo = homescene.MoveTo("shadai01");
                    keyTitle = "HOME_TILE_UPPOWER";
                    break;
                case (int)OpenFunctionID.HOME_MATERIALS:
                    homeSceneGo = homescene.MoveTo("jiazi01");
                    keyTitle = "HOME_TILE_MATERIAL";
                    break;
                case (int)OpenFunctionID.HOME_STREN:
                    homeSceneGo = homescene.MoveTo("daojuxiangzi");
                    keyTitle = "HOME_TILE_STREN";
                    break;
                case (int)OpenFunctionID.HOME_FRIEND:
                    button = btnFriend;
                    break;
                case (int)OpenFunctionID.HOME_TASK:
                    button = btnTask;
                    break;
                case (int)OpenFunctionID.HOME_MAIL:
                    button = btnMail;
                    break;
                case (int)OpenFunctionID.HOME_DIALY:
                    button = btnDialyCheck;
                    break;
                case (int)OpenFunctionID.HOME_ARENA:
                    button = btnArena;
                    break;
                case (int)OpenFunctionID.HOME_CHALLENGE:
                    button = btnUChallenge;
                    break;
                case (int)OpenFunctionID.HOME_SHOP:
                    button = btnShop;
                    break;
                case (int)OpenFunctionID.HOME_MAGIC:
                    button = btnXinShouLiBao;
                    break;
                default:
                    break;
            }



            // Destroys any leftover effect before adding a new one, then starts the button
            // animation: the clone appears now, ShowOpenFunctionEffect2 runs 1.5 s later, and the
            // end step follows 0.5 s after that.
            if (button != null) {
                if (effectGo != null) {
                    Destroy(effectGo);
                }
                homescene.MoveTo("ditu01");
                effectGo = AddUIEffect("uijiesuo");
                ShowOpenFunctionEffect1();//新按钮显示特效
            }

            // Scene path: the title moves out and the red tint starts now, the title swap and
            // white tint come after 1 s, and the end step follows 1 s later.
            if (homeSceneGo != null) {
                effectGo = AddUIEffect("uijiesuo");
                ShowOpenFunctionEffect3();//表现新功能入口
            }
        }

        //表现新功能入口
        private void ShowOpenFunctionEffect3() {
            // Lifts the old title 50 units while fading it out over 0.6 s and tints the object red
            // over 1 s; ShowOpenFunctionEffect4 reverses both after 1 s.
            HomeScene homescene = (HomeScene)SceneManager.Instance.CurrentSence;
            homeObjectTitle = homescene.titleList[keyTitle];
            newTitle = LanguageManager.Instance.GetValueByKey(keyTitle);
            Vector3 pos = homeObjectTitle.txtTitle.transform.localPosition;
            pos.y += 50f;
            TweenPosition.Begin(homeObjectTitle.txtTitle.gameObject, 0.6f, pos);
            TweenAlpha.Begin(homeObjectTitle.txtTitle.gameObject, 0.6f, 0f);

            TweenColor.Begin(homeSceneGo, 1f, Color.red);
            if (homeSceneGo2 != null) {
                TweenColor.Begin(homeSceneGo2, 1f, Color.red);
            }
            
            Invoke("ShowOpenFunctionEffect4", 1f);
        }

        private void ShowOpenFunctionEffect4() {
            // The text is swapped while the title is invisible. The title then drops the same 50
            // units and fades in, which returns it to its starting position.
            homeObjectTitle.txtTitle.text = newTitle;
            Vector3 pos = homeObjectTitle.txtTitle.transform.localPosition;
            pos.y -= 50f;
            TweenPosition.Begin(homeObjectTitle.txtTitle.gameObject, 0.6f, pos);
            TweenAlpha.Begin(homeObjectTitle.txtTitle.gameObject, 0.6f, 1f);

            TweenColor.Begin(homeSceneGo, 1f, Color.white);
            if (homeSceneGo2 != null) {
                TweenColor.Begin(homeSceneGo2, 1f, Color.white);
            }
            Invoke("FunctionOpenEffectEnd", 1f);
        }

        /// <summary>
        /// The clone of button flown in by the animation; FunctionOpenEffectEnd destroys it and
        /// uses its non-null value to recognize the button path.
        /// </summary>
        private GameObject tempButton;


        //新按钮显示特效
        private void ShowOpenFunctionEffect1() {
            // The clone keeps the original's parent, so the later localPosition tween lands
            // exactly on the real button. Stripping the dis_ prefix makes the clone look unlocked
            // while the real button is still styled as locked.
            tempButton = Instantiate(button) as GameObject;
            tempButton.transform.parent = button.transform.parent;
            UILabel label = tempButton.transform.FindChild("Label").GetComponent<UILabel>();
            label.gradientTop = new Color(255f / 255f, 230f / 255f, 192f / 255f);
            label.gradientBottom = new Color(255f / 255f, 164f / 255f, 28f / 255f);

            UISprite bagroundImg = tempButton.transform.FindChild("Background").GetComponent<UISprite>();
            bagroundImg.spriteName = bagroundImg.spriteName.Replace("dis_", string.Empty);

            // Starts at the world origin with zero scale and grows to 1.2 over 0.5 s, then holds
            // until ShowOpenFunctionEffect2 at 1.5 s.
            tempButton.transform.position = Vector3.zero;
            tempButton.transform.localScale = Vector3.zero;
            TweenScale.Begin(tempButton, 0.5f, Vector3.one * 1.2f);
            Invoke("ShowOpenFunctionEffect2",1.5f);
        }

        private void ShowOpenFunctionEffect2() {
            float time = 0.5f;
            // Moves the clone to the real button's local position and back to scale 1 in 0.5 s,
            // the same delay that precedes FunctionOpenEffectEnd.
            TweenPosition.Begin(tempButton, time, button.transform.localPosition);
            TweenScale.Begin(tempButton, time, Vector3.one);
            Invoke("FunctionOpenEffectEnd", time);
        }

        /// <summary>
        /// Every call destroys the effect and calls OpenFunctionManager.ShowFunctionOpenEffect.
        /// Only the button path, where tempButton is set, marks the lock VO open and reruns
        /// CheckFunctionLock, so the real button turns gold and clickable as the clone disappears.
        /// </summary>
        private void FunctionOpenEffectEnd() {
            if (effectGo != null) {
                Destroy(effectGo);
                effectGo = null;
            }
            if (tempButton != null) {
                Destroy(tempButton);
                FuncitonLockVO funcitonLockVO = OpenFunctionManager.Instance.GetFuncitonLockVO(openFunctionId);
                funcitonLockVO.isOpen = true;
                CheckFunctionLock(funcitonLockVO, funcitonLockVO.level);
                tempButton = null;
            }
            OpenFunctionManager.Instance.ShowFunctionOpenEffect();
        }


        /// <summary>
        /// Unsubscribes both events and cancels the ticker and floating-chat timers before
        /// base.OnClose runs.
        /// </summary>
        public override void OnClose(GameObject button) {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            ChatManager.Instance.OnReciveChatMessageDelegateEvent -= OnReciveChatMessage;
            CancelInvoke("getNewMessage");
            CancelInvoke("showDanMuChat");
            CancelInvoke("ShowMessage");
            CancelInvoke("hidenMessage");
            base.OnClose(button);
        }
    }
}
