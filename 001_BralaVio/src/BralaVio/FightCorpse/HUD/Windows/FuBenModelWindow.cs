/*
 * Shows a pop-up for choosing model 1, 2 or 3. SetData gives click handlers to the first openLevel
 * buttons and greys out the rest, then checks the button for the current selection. A click on an
 * enabled button reports its position plus one through OnSelFuBenModel and closes the window. A
 * click on the full-screen background closes it without reporting.
 */
using BralaVio.FightCorpse.Common;
using UnityEngine;

using BrateLix.HUD.Windows;
using BrateLix.HUD;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.LocalData;
/// <summary>
/// 选择副本方式
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenModelWindow:BaseWindow
    {
        /// <summary>
        /// 提示
        /// </summary>
        public UILabel labMesssage;
        /// <summary>
        /// 模式列表
        /// </summary>
        public UIButton[] modelList;
        [HideInInspector]
        public SelFuBenModelDelegateEvent OnSelFuBenModel;

        /// <summary>
        /// The 1-based number of the selected model. A value of 0 checks no button.
        /// </summary>
        private int curSel = 0;
        public override void Initialize()
        {
            labMesssage.text = LanguageManager.Instance.GetValueByKey("LABEL52");
            base.Initialize();
        }
        public override void OnStart()
        {
            // The clickbg collider is sized to the current screen resolution, so a click anywhere
            // off the buttons hits it and closes the window.
            Transform trans = transform.FindChild("clickbg");
            float width = Screen.currentResolution.width;
            float height = Screen.currentResolution.height;
            trans.GetComponent<BoxCollider>().size = new Vector3(width, height, 0);
            trans.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
            base.OnStart();
            ShowOnTop();
        }

        public void SetData(int openLevel,int sel)
        {
            curSel = sel;
            UIButton btn;
            // openLevel 1 enables button 0, 2 enables buttons 0 and 1, and 3 enables all three.
            // Any other value changes no button but still updates the checks below. Buttons that
            // stay off get the wtsmb03_dis background and a label wrapped in the [898989]...[-]
            // colour tags.
            if (openLevel == 1)
            {
                btn = modelList[0];
                btn.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");
                btn = modelList[1];
                btn.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                btn.transform.GetComponent<UIButton>().enabled = false;
                btn.enabled = false;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL17") + "[-]";
                btn = modelList[2];
                btn.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                btn.transform.GetComponent<UIButton>().enabled = false;
                btn.enabled = false;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL18") + "[-]";
            }
            else if (openLevel == 2)
            {
                btn = modelList[0];
                btn.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");
                btn = modelList[1];
                btn.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL17");
                btn = modelList[2];
                btn.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                btn.transform.GetComponent<UIButton>().enabled = false;
                btn.enabled = false;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL18") + "[-]";
            }
            else if (openLevel == 3)
            {
                btn = modelList[0];
                btn.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");
                btn = modelList[1];
                btn.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL17");
                btn = modelList[2];
                btn.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                btn.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL18");
            }
            // The check marks follow curSel. For example, sel 2 shows the check only on
            // modelList[1].
            for (int i = 0; i < modelList.Length; i++)
            {
                btn = modelList[i];
                if (curSel == i + 1)
                {
                    btn.transform.FindChild("check").gameObject.SetActive(true);
                }
                else
                {
                    btn.transform.FindChild("check").gameObject.SetActive(false);
                }
            }
        }

        void OnSelectModle(GameObject button)
        {

            // The clicked button's index i maps to model i + 1, so modelList[0] reports 1.
            for (int i = 0; i < modelList.Length; i++)
            {
                if (modelList[i].gameObject == button)
                {
                    if (this.OnSelFuBenModel != null)
                    {
                        this.OnSelFuBenModel(i + 1);
                    }
                }
            }
            // Closes after any button click, whether or not a delegate is assigned.
            Close();
        }
    }
}
