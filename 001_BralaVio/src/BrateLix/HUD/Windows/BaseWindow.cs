using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;

namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// Base of the NGUI windows. Awake runs Initialize and then OnAwake, Start runs OnStart. The
    /// close button (closeBtn) and Close go through OnClose, which calls OnCloseEvent and takes the
    /// window out of the current scene.
    /// </summary>
    public class BaseWindow : GameBehaviour
    {
        public delegate void DelegateEvent();

        /// <summary>
        /// 关闭按钮, optional.
        /// </summary>
        public GameObject closeBtn;

        /// <summary>
        /// 是否模态窗口
        /// </summary>
        public bool isModle;

        /// <summary>
        /// 是否全屏窗口
        /// </summary>
        public bool isFullWin;

        public bool disableMainButton;

        /// <summary>
        /// 标题 and the values the main info bar shows beside it.
        /// </summary>
        public string mTitle;
        public List<TitleType> mTitleInfo = new List<TitleType>();

        public GameObject uIEffectCamera;

        [HideInInspector]
        public Transform transForm;

        [HideInInspector]
        public DelegateEvent OnCloseEvent;

        [HideInInspector]
        public DelegateEvent OnShowEvent;

        /// <summary>
        /// Set by Close(true): the scene is being disposed and clears its own window lists.
        /// </summary>
        private bool _isDispose;

        protected override void Awake()
        {
            transForm = transform;
            if (closeBtn != null)
            {
                closeBtn.AddComponent<UIEventListener>().onClick = OnClose;
            }
            Initialize();
            base.Awake();
        }

        public virtual void Initialize()
        {
        }

        public override void OnStart()
        {
            if (OnShowEvent != null)
            {
                OnShowEvent();
            }
            OnShowAnimationEnd();
        }

        /// <summary>
        /// 窗口显示完成; windows show without an opening animation, so this follows OnStart.
        /// </summary>
        public virtual void OnShowAnimationEnd()
        {
        }

        /// <summary>
        /// 窗口回到最前 / 被覆盖
        /// </summary>
        public virtual void OnFront()
        {
        }

        public virtual void OnBack()
        {
        }

        public void Close()
        {
            Close(false);
        }

        public void Close(bool isDispose)
        {
            _isDispose = isDispose;
            OnClose(null);
        }

        /// <summary>
        /// 关闭窗口; button is the close button, or null when closed by code.
        /// </summary>
        public virtual void OnClose(GameObject button)
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }
            GameScene scene = SceneManager.Instance.CurrentSence;
            if (!_isDispose && scene != null)
            {
                scene.DelWinWin(gameObject);
                scene.SetWinModel();
            }
            Destroy(gameObject);
        }

        #region 标签页

        /// <summary>
        /// Each tab's click goes to OnTabClick.
        /// </summary>
        public void InitTab(GameObject[] tabs)
        {
            foreach (GameObject tab in tabs)
            {
                tab.AddComponent<UIEventListener>().onClick = OnTabClick;
            }
        }

        /// <summary>
        /// As InitTab(tabs), with the tabs' click area set to width x height.
        /// </summary>
        public void InitTab(GameObject[] tabs, int width, int height)
        {
            InitTab(tabs);
            foreach (GameObject tab in tabs)
            {
                BoxCollider box = tab.GetComponent<BoxCollider>();
                if (box != null)
                {
                    box.size = new Vector3(width, height, 0f);
                }
            }
        }

        public virtual void OnTabClick(GameObject button)
        {
        }

        #endregion

        /// <summary>
        /// 显示窗口 in the current scene.
        /// </summary>
        public GameObject ShowWindow(string name)
        {
            return SceneManager.Instance.CurrentSence.ShowWindow(name);
        }

        /// <summary>
        /// A copy of the HUD prefab Prefab/HUD/name, for the caller to place.
        /// </summary>
        public GameObject InstantiateHUDObject(string name)
        {
            return ResourcesManager.Instance.InstantiateHUDObject(name);
        }

        /// <summary>
        /// 界面特效: the effect Prefab/Effect/name under this window, drawn above it; null when the
        /// effect is missing.
        /// </summary>
        public GameObject AddUIEffect(string name)
        {
            GameObject effect = ResourcesManager.AddChild(gameObject, ResourcesManager.Instance.InstantiateEffect(name, Vector3.zero));
            if (effect != null)
            {
                SetEffectRenderQueue(effect);
            }
            return effect;
        }

        /// <summary>
        /// Draws the renderers under go after the NGUI panels (render queue 3000 and up).
        /// </summary>
        public void SetEffectRenderQueue(GameObject go)
        {
            foreach (Renderer item in go.GetComponentsInChildren<Renderer>(true))
            {
                item.sharedMaterial.renderQueue = 4000;
            }
        }

        /// <summary>
        /// 置顶
        /// </summary>
        public void ShowOnTop()
        {
            NGUITools.BringForward(gameObject);
        }

        public void SendDataToServer(ushort cmd)
        {
            SendDataToServer(cmd, null);
        }

        public void SendDataToServer(ushort cmd, BaseCommand data)
        {
            NetManager.Instance.SendData(cmd, data);
        }

        /// <summary>
        /// 提示
        /// </summary>
        public void AlertMessageTip(string msg)
        {
            FontTipsManager.Instance.ShowTip(msg);
        }

        /// <summary>
        /// 确认框: onOKEvent runs when OK is pressed.
        /// </summary>
        public void AlertConfirm(string msg, BrateLix.Scene.DelegateEvent onOKEvent)
        {
            SceneManager.Instance.CurrentSence.AlertConfirm(msg, onOKEvent);
        }
    }
}
