using UnityEngine;
using BrateLix.Resources;

namespace BrateLix.HUD
{
    /// <summary>
    /// 文字提示: a short message over the windows that goes away by itself.
    /// </summary>
    public class FontTipsManager
    {
        private static readonly FontTipsManager _instance = new FontTipsManager();

        /// <summary>
        /// Seconds a tip stays on screen.
        /// </summary>
        private const float TIP_TIME = 2f;

        public static FontTipsManager Instance
        {
            get { return _instance; }
        }

        public void ShowTip(string msg)
        {
            GameObject tip = ResourcesManager.AddChild(HUDManager.Instance.UIRoot, ResourcesManager.Instance.InstantiateHUDObject("FontTip"));
            tip.name = "FontTip";
            tip.GetComponent<UILabel>().text = msg;
            Object.Destroy(tip, TIP_TIME);
        }
    }
}
