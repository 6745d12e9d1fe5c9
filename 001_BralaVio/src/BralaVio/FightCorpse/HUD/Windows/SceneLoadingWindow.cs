/*
 * Loading screen that shows the scene-loading progress reported by SceneManager's loading event,
 * subscribing in OnAwake and unsubscribing in OnClose.
 */
using System;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{

    /// <summary>
    /// 场景加载窗口
    /// </summary>
    public class SceneLoadingWindow : BaseWindow
    {
        
        public UISlider ProgressBar;

        public UILabel labMessage;

        public UITexture textRandom;

        public Transform LoadingIcon;

        public override void OnAwake()
        {
            // This changes the shared material, so every renderer that uses it gets render queue
            // 5000.
            LoadingIcon.renderer.sharedMaterial.renderQueue = 5000;
            base.OnAwake();
            // Removing before adding keeps the handler registered only once, even if OnAwake runs
            // again.
            SceneManager.Instance.OnLoadingSenceDelegateEvent -= LoadingSenceDelegateEvent;
            SceneManager.Instance.OnLoadingSenceDelegateEvent += LoadingSenceDelegateEvent;
        }

        private void LoadingSenceDelegateEvent(string txtMessage, int percent)
        {
            if (labMessage != null && labMessage.transform != null)
            {
                // A positive percent shows e.g. "Loading(45%)" and sets the bar to 0.45; zero or
                // less shows only the message and leaves the bar as it is.
                if(percent>0){
                    labMessage.text = txtMessage+"(" + percent + "%)";
                    ProgressBar.value = percent / 100.0f;
                }else{
                    labMessage.text = txtMessage;
                }
            }
        }
        
        public override void OnClose(GameObject button)
        {
            SceneManager.Instance.OnLoadingSenceDelegateEvent -= LoadingSenceDelegateEvent;
            base.OnClose(button);
        }
        private void LoadRandBG()
        {
            // Random.Range with ints excludes the upper bound, so tag is 01 to 05.
            string tag = "0" + UnityEngine.Random.Range(1, 6);
            textRandom.mainTexture = ResourcesManager.Instance.LoadTexture("LoadingBG/"+tag);
        }
    }
}
