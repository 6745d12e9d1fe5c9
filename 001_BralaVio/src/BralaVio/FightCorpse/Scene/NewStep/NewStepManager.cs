using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.NewStep
{
    /// <summary>
    /// The player's tutorial step (player.newstep, moved on by the local server). The tutorial runs
    /// until the server's NEW_STEP_END step.
    /// </summary>
    public class NewStepManager
    {
        private static readonly NewStepManager _instance = new NewStepManager();

        public static NewStepManager Instance
        {
            get { return _instance; }
        }

        // 新手引导结束的步骤（服务端 NEW_STEP_END）
        private const int NEW_STEP_END = 9999;
        // 第一次下注的步骤（服务端 NEW_STEP_FIRST_BET）
        public const int NEWSTEP_BEGIN_BET = 13;

        private int _curStep;

        public int CurStep
        {
            get { return _curStep; }
            set { _curStep = value; }
        }

        public bool IsNewStep()
        {
            return _curStep < NEW_STEP_END;
        }

        /// <summary>
        /// Takes the step the last reply gave the player. The guide screens of each step are not
        /// part of this code, so nothing is shown for a step.
        /// </summary>
        public void CheckNewStep()
        {
            _curStep = RoleManager.Instance.roleBaseInfo.newstep;
        }
    }
}
