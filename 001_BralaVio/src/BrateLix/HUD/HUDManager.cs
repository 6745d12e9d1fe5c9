using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene;

namespace BrateLix.HUD
{
    /// <summary>
    /// 界面管理: shows the window views (Prefab/HUD/name) under the NGUI root, which it makes on
    /// first use with the HUD camera and keeps through scene loads; also the waiting mark and the
    /// message box.
    /// </summary>
    public class HUDManager
    {
        private static readonly HUDManager _instance = new HUDManager();

        public static Camera mHUDCamera;

        private GameObject _uiRoot;

        private GameObject _loading;

        public static HUDManager Instance
        {
            get { return _instance; }
        }

        public GameObject UIRoot
        {
            get
            {
                if (_uiRoot == null)
                {
                    _uiRoot = ResourcesManager.Instance.InstantiateHUDObject("UIRoot");
                    _uiRoot.name = "UIRoot";
                    Object.DontDestroyOnLoad(_uiRoot);
                    mHUDCamera = _uiRoot.GetComponentInChildren<Camera>();
                }
                return _uiRoot;
            }
        }

        public GameObject ShowWindow(string name)
        {
            return ShowWindow(name, false, WindowShowType.SHOW);
        }

        /// <summary>
        /// 显示窗口: the object is named after its view, which GameScene's window list relies on.
        /// isModle makes the window modal whatever its own setting.
        /// </summary>
        public GameObject ShowWindow(string name, bool isModle, WindowShowType showType)
        {
            GameObject win = ResourcesManager.AddChild(UIRoot, ResourcesManager.Instance.InstantiateHUDObject(name));
            win.name = name;
            if (isModle)
            {
                win.GetComponent<BaseWindow>().isModle = true;
            }
            return win;
        }

        /// <summary>
        /// 显示模态窗口
        /// </summary>
        public GameObject ShowModelWindow(string name)
        {
            return ShowWindow(name, true, WindowShowType.SHOW);
        }

        //等待条
        public void ShowLoading(bool isShow)
        {
            ShowLoading(isShow, string.Empty);
        }

        public void ShowLoading(bool isShow, string msg)
        {
            if (_loading == null)
            {
                _loading = ResourcesManager.AddChild(UIRoot, ResourcesManager.Instance.InstantiateHUDObject("Loading"));
                _loading.name = "Loading";
            }
            _loading.GetComponent<UILabel>().text = msg;
            _loading.SetActive(isShow);
        }

        /// <summary>
        /// 弹框: a modal message box; onOKEvent runs when OK is pressed.
        /// </summary>
        public GameObject AlertMessageBox(AlertMessageType type, string msg, DelegateEvent onOKEvent)
        {
            GameObject msgWin = ShowModelWindow("MessageBoxWindow");
            msgWin.GetComponent<MessageBoxWindow>().SetData(type, msg, onOKEvent);
            return msgWin;
        }
    }
}
