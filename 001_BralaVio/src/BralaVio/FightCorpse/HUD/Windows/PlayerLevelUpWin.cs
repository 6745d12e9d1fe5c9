//系统自带引用
using UnityEngine;
//用户引用
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Player;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// 类说明：等级升级界面
	/// </summary>
	public class PlayerLevelUpWin : BrateLix.HUD.Windows.BaseWindow 
	{
        /// <summary>
        /// 原来的等级
        /// </summary>
        public UILabel labOldLevel;

        /// <summary>
        /// 最新等级
        /// </summary>
        public UILabel labNewLevel;

        /// <summary>
        /// 旧的能量值
        /// </summary>
        public UILabel labOldEneger;

        /// <summary>
        /// 新的能量值
        /// </summary>
        public UILabel labNewEneger;

        /// <summary>
        /// 新增加开放功能
        /// </summary>
        public UILabel labMsg;

        /// <summary>
        /// Level-up effect object created in Initialize and kept so OnShowAnimationEnd can activate
        /// it.
        /// </summary>
        GameObject jinxiangzi;
	    /// <summary>
	    /// Initializes the window labels and the level-up effect.
	    /// </summary>
        public override void Initialize()
        {
            transform.FindChild("Anchor/title").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_224");
            transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_225");
            transform.FindChild("Anchor/msg/labMsg").GetComponent<UILabel>().text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LABLE_226");
            base.Initialize();

            // The effect is added during Initialize and placed 40 units below the centre; it is
            // switched on only when the show animation ends.
            jinxiangzi = AddUIEffect("uishengji2");
            jinxiangzi.transform.localPosition = new Vector3(0, -40, 0);
			// Plays a sound, fetched from SoundsManager by id, on this window's GameObject as the
			// window initializes.
			AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1162), this.gameObject);
        }

        public override void OnStart()
        {
            base.OnStart();
            // NewStepManager is asked to check its steps after the base start, each time this
            // window starts.
            NewStepManager.Instance.CheckNewStep();
        }
	    /// <summary>
	    /// Shows the data.
	    /// </summary>
	    /// <param name="OldLevel">Old level.</param>
	    /// <param name="NewLevel">New level.</param>
	    /// <param name="Msg">Message.</param>
        public void ShowData(int OldLevel, int NewLevel, string Msg)
        {
            // Level data for both levels comes from EquipManager, and its energy values fill the
            // two energy labels below.
            PlayerLevelVO oldLevelVO = EquipManager.Instance.GetPlayerLevelVO(OldLevel);
            PlayerLevelVO newLevelVO = EquipManager.Instance.GetPlayerLevelVO(NewLevel);

            labOldLevel.text = "Lv."+OldLevel;
            labNewLevel.text = "Lv."+NewLevel;

            labOldEneger.text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LEVELUP_WINDOW_ENERGY") + oldLevelVO.energy;
            labNewEneger.text =  BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LEVELUP_WINDOW_ENERGY") + newLevelVO.energy;
            // labMsg is emptied, replacing the caption that Initialize gave it.
            labMsg.text = string.Empty;
			// Once the labels are set, OpenFunctionManager checks for newly opened functions.
			OpenFunctionManager.Instance.CheckNewFunctionOpen ();
        }

        public override void OnShowAnimationEnd()
        {
            base.OnShowAnimationEnd();
            jinxiangzi.SetActive(true);
        }
	}
}
