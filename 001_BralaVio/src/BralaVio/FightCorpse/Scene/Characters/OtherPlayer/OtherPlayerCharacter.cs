/*
 * Controls another player's character in a fight scene. On Start it reads the player's data to set
 * up a nav mesh agent, splits enabled skills into acttype 1 skills with cooldowns and the rest,
 * and looks up the gun's skill, reload action, shot interval and muzzle positions. DoMove steers
 * the agent, and DoAttack first tries a random skill whose cooldown has ended, otherwise falling
 * back to DoFire. DoFire limits shots to one per interval and starts a reload when the clip is
 * empty. The flags isChangeClip and isInFire are shared by firing, reloading and stopping, and
 * ResetClip refills the clip and clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Animations;
using BralaVio.FightCorpse.Scene.Animations.Player;
using BrateLix.Scene.BackPack;

using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Scene;
using BralaVio.FightCorpse.VO.Net;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO.Fight;

namespace BralaVio.FightCorpse.Scene.Characters.OtherPlayer
{
    public class OtherPlayerCharacter : Character
    {
        /// <summary>
        /// Cached cast of _dataVo, set in Start, so the data object must be a PlayerBaseVo by then.
        /// </summary>
        private PlayerBaseVo _playerVo;

        public BaseAIController playerAIController;
        private int weaponSkillId;//枪械技能
        private Vector3 weaponPos = Vector3.zero;
        private Vector3 firePos = Vector3.zero;
        /// <summary>
        /// True while a reload action plays; DoFire does nothing until ResetClip or StopFire clears
        /// it.
        /// </summary>
        private bool isChangeClip = false;
        private int changeActId;
        /// <summary>
        /// Time.time of the last shot; starting at 0 lets the first shot through once Time.time
        /// reaches _bulletSpeed.
        /// </summary>
        private float _fireTime = 0;
        private int weaponType;

        /// <summary>
        /// Minimum seconds between shots, taken from weapon_speed and compared with Time.time -
        /// _fireTime.
        /// </summary>
        private float _bulletSpeed;
        private bool shutting = false;
        /// <summary>
        /// Scratch list reused by DoAttack to gather the skills whose cooldown has ended.
        /// </summary>
        private List<InUseSkill> tempList = new List<InUseSkill>();
        private List<InUseSkill> ZDSkillList = new List<InUseSkill>();
        private List<SkillVo> BDSkillList = new List<SkillVo>();
        private NavMeshAgent navMeshAgent;
        public override LiveThingVo DataVo
        {
            get
            {
                return _dataVo;
            }
            set
            {
                // The base setter stores the value in _dataVo, and the null check guards the casts
                // that follow.
                base.DataVo = value;
                if (_dataVo != null)
                {
                    PlayerBaseVo playerVo = (PlayerBaseVo)_dataVo;
                    _dataVo.AddPassiveSkill(SkillManager.Instance.bdSkills());
                    // Copies six resist values from the player data into the generic anti_1 to
                    // anti_6 slots, in this order.
                    _dataVo.anti_1 = playerVo.tjbq_anti;
                    _dataVo.anti_2 = playerVo.wxcfq_anti;
                    _dataVo.anti_3 = playerVo.sdq_anti;
                    _dataVo.anti_4 = playerVo.qjq_anti;
                    _dataVo.anti_5 = playerVo.jjbq_anti;
                    _dataVo.anti_6 = playerVo.cfq_anti;
                }
            }
        }
        public override float moveSpeed
        {
            get
            {
                // Read from the data on each access, so speed changes show up here.
                return ((PlayerBaseVo)_dataVo).speed;
            }
        }
        public override float attackArea
        {
            get
            {
                return ((PlayerBaseVo)_dataVo).att_distan;
            }
        }
        public override void Awake()
        {
            // The animation controller is created before base.Awake, so it already exists when
            // base code or ResetClip uses it.
            _animationContrl = new PlayerAnimationCtrl();
            _animationContrl.Initialize(this);
            base.Awake();
        }
        public override void Start()
        {
            _playerVo = (PlayerBaseVo)_dataVo;
            _dataVo.LType = CharacterType.OTHER_PLAYER;
            navMeshAgent = GetComponent<NavMeshAgent>();
            // Settings are applied only to a newly added agent; an agent already on the object
            // keeps its own speed and acceleration.
            if (navMeshAgent == null)
            {
                navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = 0;
                navMeshAgent.speed = moveSpeed;
                navMeshAgent.angularSpeed = 360;
                navMeshAgent.acceleration = 80;
            }

            ZDSkillList.Clear();
            BDSkillList.Clear();
            foreach (SkillVo skillVo in _playerVo.skillList)
            {
                // Only skills with status 1 are used: acttype 1 skills are wrapped in InUseSkill
                // to track cooldown, others go to BDSkillList.
                if (skillVo.status == 1)
                {
                    if (skillVo.acttype == 1)
                    {
                        InUseSkill usedSkill = new InUseSkill();
                        usedSkill.skillVo = skillVo;
                        ZDSkillList.Add(usedSkill);
                    }
                    else
                    {
                        BDSkillList.Add(skillVo);
                    }

                }
            }
            
            GoodsBasic basicData = GoodsListManage.Instance.getBasicGood(_playerVo.gunBodyId);
            weaponType = basicData.subtype;
            // The gun body's subtype selects both the firing skill and the reload action.
            WeaponTypeVO vo = Type2SkillIdManager.Instance.GetVOByType(weaponType);
            weaponSkillId = vo.skillid;
            changeActId = vo.changeClipId;
            _bulletSpeed = _playerVo.weapon_speed;
            VO.Goods.PartVO partVo = basicData.GetPartById(_playerVo.gunBodyId);
            if (partVo != null)
            {
                weaponPos = partVo.holePos;
                firePos = partVo.firePos;
            }
            // When a muffler is fitted and its part is found, its hole and muzzle positions
            // replace the gun body's.
            if (_playerVo.mufflerId != 0)
            {
                partVo = basicData.GetPartById(_playerVo.mufflerId);
                if (partVo != null)
                {
                    weaponPos = partVo.holePos;
                    firePos = partVo.firePos;
                }
            }
            // FindChild returns null if the hierarchy path does not match the model.
            gunTrans = transform.FindChild("B_root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/B_gun");
            // Clip size is the base bullet count plus the attribute bonus; ResetClip then fills
            // the clip to it.
            _currentWeapon.TotalBullet = _playerVo.bullet_num + _playerVo.attributeVo.bullet_num;
            ResetClip();
            base.Start();
            // Kinematic so forces do not move the body; movement goes through the nav agent.
            rigidbody.isKinematic = true;
        }
        public override void DoMove(Vector3 target)
        {
            // Moves are ignored while a skill plays, so the skill is not cut off.
            if (_skillAct.playing)
            {
                return;
            }
            StopAttack();
            isInFire = false;
            _animationContrl.Move(AnimationValue.MOVE_TYPE_RUN);
            // Resume is needed because StopMove calls Stop, which halts the agent until resumed.
            navMeshAgent.Resume();
            navMeshAgent.SetDestination(target);
        }
        public override void StopMove()
        {
            if (navMeshAgent != null&&navMeshAgent.enabled)
            {
                navMeshAgent.acceleration = 80;
                navMeshAgent.Stop();
                _animationContrl.StopMove();
            }
        }
        public override void DoAttack()
        {
            if (_skillAct.playing == false)
            {
                StopMove();
                _animationContrl.Attacking = true;
                tempList.Clear();
                foreach (InUseSkill skill in ZDSkillList)
                {
                    // A skill is ready once Time.time has passed its expiry time.
                    if (Time.time > skill.expriedTime)
                    {
                        tempList.Add(skill);
                    }
                }
                if (tempList.Count > 0)
                {

                    // The integer overload excludes the maximum, so with 3 ready skills rand is 0,
                    // 1 or 2.
                    int rand = UnityEngine.Random.Range(0, tempList.Count);
                    if (rand >= tempList.Count)
                    {
                        rand = tempList.Count - 1;
                    }
                    InUseSkill useSkill = tempList[rand];
                    StopAttack();
                    // The cooldown comes from the skill's current level, e.g. cd 5 used at time 12
                    // makes it ready after 17.
                    useSkill.expriedTime = Time.time + useSkill.skillVo.getLevelVo(useSkill.skillVo.level).cd;
                    isInFire = true;
                    _skillAct.playing = true;
                    _skillAct.UseSkill(useSkill.skillVo.skill_id);
                    return;
                }
            }
            // Firing goes on when no skill plays or when the playing action is the gun's own
            // skill.
            if (_skillAct.playing == false || _skillAct.SkillID == weaponSkillId)
            {
                DoFire();
            }
        }
        private void DoFire()
        {
            if (isChangeClip == true)
            {
                return;
            }
            if (_skillAct.playing == false || isInFire == true)
            {
                // An empty clip starts the reload action instead of a shot.
                if (_currentWeapon.CurBullet == 0)
                {
                    _animationContrl.Attacking = true;
                    isChangeClip = true;
                    _skillAct.Stop();
                    _skillAct.ChangeClip(changeActId);
                }
                else
                {

                    // Weapon type 101 shoots only when no skill action is playing; other types
                    // shoot regardless.
                    if (weaponType == 101)
                    {
                        shutting = !_skillAct.playing;
                    }
                    else
                    {
                        shutting = true;
                    }
                    // With _bulletSpeed 0.2 and a last shot at 10.0, the next shot is allowed from
                    // 10.2 on.
                    if (shutting == true && _bulletSpeed <= (Time.time - _fireTime))
                    {
                        _fireTime = Time.time;
                        _animationContrl.Attacking = true;
                        isInFire = true;
                        _skillAct.UseAction(weaponSkillId, weaponPos, firePos, _animationContrl.moving);
                    }
                }
            }
        }
        public override void ResetClip()
        {
            base.ResetClip();
            _currentWeapon.CurBullet = _currentWeapon.TotalBullet;
            isChangeClip = false;
            isInFire = false;
            _animationContrl.Attacking = false;
        }
        public override void StopAttack()
        {
            // An interrupted reload still refills the clip before firing stops.
            if (isChangeClip == true)
            {
                ResetClip();
            }
            StopFire();
        }
        public override void CurBullet()
        {
            // Called once per shot; DoFire starts a reload when this reaches 0.
            _currentWeapon.CurBullet--;
        }
        protected override void StopFire()
        {
            base.StopFire();
            isInFire = false;
            isChangeClip = false;
            // Clears both the move and attack animation states.
            _animationContrl.StopMove();
            _animationContrl.StopAttack();
        }

        public override void OnDie()
        {
            // The collider is turned off so the dead body stops taking collisions.
            CapsuleCollider cc = GetComponent<CapsuleCollider>();
            if (cc != null)
            {
                cc.enabled = false;
            }
            StopAttack();
            // The AI is locked before base death handling runs.
            playerAIController.Lock();
            base.OnDie();
            _animationContrl.OnDie();
            SceneManager.Instance.CurrentSence.OnPlayerDeath(Id);
        }
        public override void Destroy()
        {
            // Other players are also kept in BaseAIController.monsterList, so they are removed
            // from it before the base destroy.
            BaseAIController.monsterList.Remove(this);
            base.Destroy();
        }
    }
}
