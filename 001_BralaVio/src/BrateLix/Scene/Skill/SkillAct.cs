using UnityEngine;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Flight.Controller;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 技能动作: a character's fire and skill actions. An action hits the nearest enemy in the
    /// character's attack range at once; the actions and their effects are missing art, so a shot
    /// has no flight time.
    /// </summary>
    public class SkillAct : BaseSkill
    {
        /// <summary>
        /// A weapon's shot: one bullet, one hit.
        /// </summary>
        public override void UseAction(int skillid, Vector3 weaponPos, Vector3 firePos)
        {
            base.UseAction(skillid, weaponPos, firePos);
            character.CurBullet();
            JustHit(skillid);
        }

        public override void JustHit(int hitid)
        {
            Character target = character.GetNearestEnemy(character.attackArea);
            if (target != null)
            {
                target.OnHited(FightCalculate.Attack(character, target, hitid));
            }
        }
    }
}
