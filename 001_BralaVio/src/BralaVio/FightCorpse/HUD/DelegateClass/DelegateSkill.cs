using UnityEngine;

namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary>
    /// A process-wide holder of the skill window's callback for a skill dropped on a slot;
    /// subscribers have to remove themselves.
    /// </summary>
    public class DelegateSkill
    {
        public delegate void ChangeSkill(int skillid, Vector3 vec3);

        private static readonly DelegateSkill _instance = new DelegateSkill();
        public static DelegateSkill Instance { get { return _instance; } }

        ChangeSkill changeSkill;

        public void AddChangeSkillFun(ChangeSkill fun)
        {
            changeSkill += fun;
        }

        public void RemoveChangeFun(ChangeSkill fun)
        {
            changeSkill -= fun;
        }
    }
}
