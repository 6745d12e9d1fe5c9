using BrateLix.Scene;
using BralaVio.FightCorpse.VO.Task;

namespace BralaVio.FightCorpse.Scene.Flight.Controller
{
    /// <summary>
    /// 战斗评分: rates the fight of the current scene when its result is submitted.
    /// </summary>
    public static class FightCalculate
    {
        /// <summary>
        /// The score is the number of monsters killed; a fight the player ends alive earns all
        /// three stars, else one.
        /// </summary>
        public static CalculateVO FinalScore()
        {
            GameScene scene = SceneManager.Instance.CurrentSence;
            CalculateVO vo = new CalculateVO();
            vo.score = scene.SkillMonsterNum;
            vo.star = scene.IsAlive ? 3 : 1;
            return vo;
        }
    }
}
