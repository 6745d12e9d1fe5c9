using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 使用中的技能: a skill a fighter casts, usable again once Time.time passes expriedTime.
    /// </summary>
    public class InUseSkill
    {
        public SkillVo skillVo;
        public float expriedTime;
    }
}
