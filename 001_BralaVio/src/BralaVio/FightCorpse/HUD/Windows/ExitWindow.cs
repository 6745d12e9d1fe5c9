using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 退出战斗: opened over the paused fight. btnOK leaves it for the home (12005, map 100),
    /// btnCancel goes back to the fight; both resume the game.
    /// </summary>
    public class ExitWindow : BaseWindow
    {
        public UILabel labMessage;
        public UIButton btnOK;
        public UIButton btnCancel;

        public override void Initialize()
        {
            base.Initialize();
            labMessage.text = LanguageManager.Instance.GetValueByKey("EXIT_FIGHT");
            btnOK.gameObject.AddComponent<UIEventListener>().onClick = OnExit;
            btnCancel.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
        }

        private void OnExit(GameObject button)
        {
            MainManager.Instance.ResumeGame();
            SceneManager.Instance.EnterHomeScence();
        }

        public override void OnClose(GameObject button)
        {
            MainManager.Instance.ResumeGame();
            base.OnClose(button);
        }
    }
}
