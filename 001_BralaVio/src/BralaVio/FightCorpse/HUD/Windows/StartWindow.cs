/*
 * Start screen window: after the base awake it sets the localized start-game label and adds the
 * uikaichang UI effect.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 开始窗口
    /// </summary>
    public class StartWindow : BaseWindow
    {

        public UILabel server_title;

        public UILabel labClick;
        public UILabel labVersion;

        public GameObject satrtGameBtn;


        public override void OnAwake()
        {
            // Here the base awake runs before the label is set; the shop and skill windows set
            // their labels before calling it.
            base.OnAwake();
            labClick.text = LanguageManager.Instance.GetValueByKey("CLICK_START_GAME");
            AddUIEffect("uikaichang");
        }
    }
}
