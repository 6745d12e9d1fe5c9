using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.State;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// The fight's computer players (the monsters, a helper, the player on auto-fight): each frame
    /// its owner walks to the nearest enemy inside its trace area and attacks it inside its attack
    /// area. isStop holds them all while a window is in the way.
    /// </summary>
    public class BaseAIController : BaseCharacterState
    {
        public static bool isStop;

        /// <summary>
        /// 受AI控制的角色
        /// </summary>
        public static List<Character> monsterList = new List<Character>();

        void Start()
        {
            monsterList.Add(owner);
        }

        void OnDestroy()
        {
            monsterList.Remove(owner);
        }

        void Update()
        {
            if (isStop || owner.IsDead)
            {
                return;
            }
            Character target = owner.GetNearestEnemy(owner.traceArea);
            if (target == null)
            {
                owner.StopMove();
                owner.StopAttack();
            }
            else if (Vector3.Distance(owner.transform.position, target.transform.position) <= owner.attackArea)
            {
                owner.StopMove();
                owner.DoAttack();
            }
            else
            {
                owner.DoMove(target.transform.position);
            }
        }
    }
}
