/*
 * Fills a skill tip with the skill name and its level in an NGUI colour tag, plus that level's
 * detail text, or empty text when no level data exists.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SkillInfoTip : BaseWindow
    {
        public UILabel labName;
        public UILabel labIntro;

        public void SetData(SkillVo skillVo)
        {
            labName.text = skillVo.name + " [ffffac]Lv" + skillVo.level + "[-]";
            LevelVo levelVo = SkillManager.Instance.GetLevelVo(skillVo, skillVo.level);
            labIntro.text = levelVo != null ? levelVo.deatil : string.Empty;
        }
    }
}
