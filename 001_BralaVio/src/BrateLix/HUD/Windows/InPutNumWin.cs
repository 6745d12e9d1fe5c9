/*
 * Modal quantity prompt for an equipment item. ShowData must run first; it sets the default of 1
 * and the limit text, such as 1-5 for five in stock. OK accepts only whole numbers from 1 to the
 * item's num, passes the value to OnOKEvent and closes the window.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;

namespace BrateLix.HUD.Windows {
    public class InPutNumWin : BaseWindow {
        public SelNumDelegateEvent OnOKEvent;

        public UILabel Messsage;

        public GameObject OKBtn;

        public GameObject CancleBtn;

        private AlertMessageType _type;

        private EquipVO equipVO;

        public UIInput txtNum;
        public UILabel labLimit;

        public InPutNumWin() {
            isModle = true;
        }

        public override void Initialize() {
            transform.FindChild("Anchor/CancleBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_88");
            transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_89");
            transform.FindChild("Anchor/OkBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_90");

            
            // Cancel uses the base OnClose, so OnOKEvent is not fired.
            CancleBtn.gameObject.AddComponent<UIEventListener>().onClick = this.OnClose;
            OKBtn.gameObject.AddComponent<UIEventListener>().onClick = this.OnOK;
        }

        public void ShowData(EquipVO item) {
            equipVO = item;
            txtNum.value = "1";
            labLimit.text = "1-" + equipVO.num;
        }

        public void OnOK(GameObject button) {
            int inputNum;
            // Non-numeric, empty or below-1 input shows ILLGAL_INPUT. With num 5, an input of 7
            // shows SALE_MAX_NUM with # replaced by 5, and the window stays open.
            if (!int.TryParse(txtNum.value.Trim(), out inputNum) || inputNum < 1) {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("ILLGAL_INPUT"));
                return;
            }
            if (inputNum > equipVO.num) {
                string message = LanguageManager.Instance.GetValueByKey("SALE_MAX_NUM");
                message = message.Replace("#", equipVO.num.ToString());
                AlertMessageTip(message);
                return;
            }
            if (OnOKEvent != null) {
                OnOKEvent(inputNum);
            }

            Close();
        }
    }
}
