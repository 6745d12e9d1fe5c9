using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.VO.Net;
using BralaVio.FightCorpse.VO.Task;

namespace BralaVio.FightCorpse.Scene.Flight.Controller
{
    /// <summary>
    /// 战斗计算: the hurt of a hit, and the rating of the current scene's fight when its result is
    /// submitted.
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

        /// <summary>
        /// 攻击: the hit of attacker's action (skill) on target.
        /// </summary>
        public static FightVo Attack(Character attacker, Character target, int skill)
        {
            FightVo vo = new FightVo();
            vo.isClient = true;
            vo.attackId = attacker.Id;
            vo.skill = skill;
            vo.targetId = target.Id;
            HitedVo hited = new HitedVo();
            hited.id = target.Id;
            hited.hurt = Hurt(attacker.DataVo, target.DataVo);
            vo.hitedList = new List<HitedVo>();
            vo.hitedList.Add(hited);
            return vo;
        }

        /// <summary>
        /// 伤害 = attack * attack / (attack + def), at least 1: a defence as high as the attack
        /// halves it; 220 on def 10 takes 210, 30 on def 50 takes 11.
        /// </summary>
        public static int Hurt(LiveThingVo attacker, LiveThingVo target)
        {
            int sum = attacker.attack + target.def;
            if (sum <= 0)
            {
                return 1;
            }
            return Mathf.Max(1, attacker.attack * attacker.attack / sum);
        }
    }
}
