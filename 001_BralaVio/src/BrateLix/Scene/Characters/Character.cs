using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.Weapon;
using BralaVio.FightCorpse.Scene.Animations.Player;
using BralaVio.FightCorpse.Scene.Effect;
using BralaVio.FightCorpse.VO.Net;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 角色: a character of the scene (player, monster, NPC), a component on its model. Its data
    /// (DataVo) holds its hp; its actions (_skillAct) hit the nearest enemy in its attack range.
    /// Positions and distances are those of its transform; the model is a blank placeholder.
    /// </summary>
    public class Character : MonoBehaviour
    {
        protected LiveThingVo _dataVo;

        protected PlayerAnimationCtrl _animationContrl;

        protected SkillAct _skillAct;

        protected BaseWeapon _currentWeapon = new BaseWeapon();

        protected bool isInFire;

        public Transform fireTrans;

        public Transform gunTrans;

        private bool _lockMove;

        /// <summary>
        /// 场景id: the local id of a monster, the player id of a player.
        /// </summary>
        public int Id { get; set; }

        public CharacterType CharacterType { get; set; }

        public virtual LiveThingVo DataVo
        {
            get { return _dataVo; }
            set { _dataVo = value; }
        }

        /// <summary>
        /// 移动速度, units a second.
        /// </summary>
        public virtual float moveSpeed
        {
            get { return 0f; }
        }

        /// <summary>
        /// 攻击距离: an enemy nearer than this is hit.
        /// </summary>
        public virtual float attackArea
        {
            get { return 0f; }
        }

        /// <summary>
        /// 追踪距离: the AI walks to an enemy nearer than this; a player's goes after any enemy of
        /// the scene.
        /// </summary>
        public virtual float traceArea
        {
            get { return float.MaxValue; }
        }

        public bool IsDead
        {
            get { return _dataVo == null || _dataVo.hp <= 0; }
        }

        public virtual void Awake()
        {
            _skillAct = gameObject.AddComponent<SkillAct>();
        }

        public virtual void Start()
        {
        }

        /// <summary>
        /// One frame's walk toward target, on the ground plane.
        /// </summary>
        public virtual void DoMove(Vector3 target)
        {
            if (_lockMove)
            {
                return;
            }
            Vector3 pos = transform.position;
            target.y = pos.y;
            transform.LookAt(target);
            transform.position = Vector3.MoveTowards(pos, target, moveSpeed * Time.deltaTime);
            if (_animationContrl != null)
            {
                _animationContrl.Move(AnimationValue.MOVE_TYPE_RUN);
            }
        }

        public virtual void StopMove()
        {
            if (_animationContrl != null)
            {
                _animationContrl.StopMove();
            }
        }

        public virtual void DoAttack()
        {
        }

        /// <summary>
        /// 换弹完成: a reload still pending is dropped.
        /// </summary>
        public virtual void ResetClip()
        {
            CancelInvoke("ResetClip");
        }

        public virtual void StopAttack()
        {
            StopFire();
        }

        /// <summary>
        /// 消耗子弹: a shot has left the gun.
        /// </summary>
        public virtual void CurBullet()
        {
        }

        protected virtual void StopFire()
        {
            isInFire = false;
            _skillAct.Stop();
        }

        /// <summary>
        /// 死亡
        /// </summary>
        public virtual void OnDie()
        {
        }

        /// <summary>
        /// 受击: takes the hurt of each hit on it; at hp 0 it dies, once.
        /// </summary>
        public virtual void OnHited(FightVo vo)
        {
            if (IsDead)
            {
                return;
            }
            foreach (HitedVo hited in vo.hitedList)
            {
                if (hited.id == Id)
                {
                    _dataVo.hp -= hited.hurt;
                }
            }
            if (_dataVo.hp <= 0)
            {
                _dataVo.hp = 0;
                OnDie();
            }
        }

        /// <summary>
        /// 最近的敌人 within range, or null. A monster's enemies are the scene's players, the
        /// others' are its monsters; the dead count as gone.
        /// </summary>
        public Character GetNearestEnemy(float range)
        {
            GameScene scene = SceneManager.Instance.CurrentSence;
            Dictionary<int, Character> enemies = tag == "Monster" ? scene.PlayerDic : scene.MonsterDic;
            Character nearest = null;
            float min = range;
            foreach (Character item in enemies.Values)
            {
                if (item != null && !item.IsDead)
                {
                    float distance = Vector3.Distance(transform.position, item.transform.position);
                    if (distance <= min)
                    {
                        min = distance;
                        nearest = item;
                    }
                }
            }
            return nearest;
        }

        public void LockMove(bool isLock)
        {
            _lockMove = isLock;
        }

        public void LockPlayerInput(InputType type)
        {
            if (type == InputType.MOVE)
            {
                _lockMove = true;
            }
        }

        /// <summary>
        /// 销毁: the model goes with the character.
        /// </summary>
        public virtual void Destroy()
        {
            Object.Destroy(gameObject);
        }
    }
}
