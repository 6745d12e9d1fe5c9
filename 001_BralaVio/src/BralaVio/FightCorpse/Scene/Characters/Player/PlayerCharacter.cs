using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Animations.Player;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.VO.Net;

namespace BralaVio.FightCorpse.Scene.Characters.Player
{
    /// <summary>
    /// 主角: the player's character, made from RoleManager.roleBaseInfo and the equipped gun. The
    /// HUD's move pad and fire button drive it (OnMove, OnFire); on auto-fight its AI does.
    /// The gun fires weapon_speed shots a second, a clip of bullet_num, and reloads in
    /// reload_speed tenths of a second.
    /// </summary>
    public class PlayerCharacter : Character
    {
        private PlayerBaseVo _playerVo;

        public BaseAIController playerAIController;

        [HideInInspector]
        public bool isAutoFlight = false;

        private int weaponSkillId;//枪械技能
        private int changeActId;
        private bool isChangeClip = false;
        private float _fireTime = 0;
        private bool _isFire = false;
        private Vector3 _moveDir = Vector3.zero;

        /// <summary>
        /// speed is a percentage of 5 units a second.
        /// </summary>
        public override float moveSpeed
        {
            get { return _playerVo.speed * 0.05f; }
        }

        public override float attackArea
        {
            get { return _playerVo.att_distan; }
        }

        public override void Awake()
        {
            _animationContrl = new PlayerAnimationCtrl();
            _animationContrl.Initialize(this);
            base.Awake();
            playerAIController = gameObject.AddComponent<BaseAIController>();
            playerAIController.owner = this;
            playerAIController.enabled = isAutoFlight;
        }

        public override void Start()
        {
            _playerVo = (PlayerBaseVo)_dataVo;
            WeaponTypeVO vo = Type2SkillIdManager.Instance.GetVOByType(EquipManager.Instance.weaponType);
            weaponSkillId = vo.skillid;
            changeActId = vo.changeClipId;
            _currentWeapon.TotalBullet = _playerVo.bullet_num + _playerVo.attributeVo.bullet_num;
            ResetClip();
            base.Start();
        }

        public void SetAutoFlight(bool isAuto)
        {
            isAutoFlight = isAuto;
            playerAIController.enabled = isAuto;
            if (!isAuto)
            {
                StopMove();
                StopAttack();
            }
        }

        /// <summary>
        /// 摇杆: the pad dragged by delta walks the player that way (screen up is the map's z),
        /// until it is let go (zero).
        /// </summary>
        public void OnMove(Vector2 delta)
        {
            _moveDir = new Vector3(delta.x, 0, delta.y).normalized;
        }

        /// <summary>
        /// 开火按钮: fires while held.
        /// </summary>
        public void OnFire(bool pressed)
        {
            _isFire = pressed;
        }

        /// <summary>
        /// 技能: the skill hits the nearest monster in range at once.
        /// </summary>
        public void UseSkill(SkillVo skillVo)
        {
            _skillAct.UseSkill(skillVo);
            _skillAct.JustHit(skillVo.skill_id);
        }

        void Update()
        {
            if (IsDead || isAutoFlight || BaseAIController.isStop)
            {
                return;
            }
            if (_moveDir != Vector3.zero)
            {
                DoMove(transform.position + _moveDir);
            }
            else
            {
                StopMove();
            }
            if (_isFire)
            {
                DoAttack();
            }
            else if (isInFire)
            {
                StopAttack();
            }
        }

        /// <summary>
        /// One shot when the gun is ready; an empty clip starts the reload.
        /// </summary>
        public override void DoAttack()
        {
            if (isChangeClip)
            {
                return;
            }
            if (_currentWeapon.CurBullet <= 0)
            {
                isChangeClip = true;
                _skillAct.Stop();
                _skillAct.ChangeClip(changeActId);
                Invoke("ResetClip", _playerVo.reload_speed * 0.1f);
            }
            else if (Time.time - _fireTime >= 1f / _playerVo.weapon_speed)
            {
                _fireTime = Time.time;
                isInFire = true;
                _animationContrl.Attacking = true;
                _skillAct.UseAction(weaponSkillId, Vector3.zero, Vector3.zero, _animationContrl.moving);
            }
        }

        public override void ResetClip()
        {
            base.ResetClip();
            _currentWeapon.CurBullet = _currentWeapon.TotalBullet;
            isChangeClip = false;
        }

        public override void CurBullet()
        {
            _currentWeapon.CurBullet--;
        }

        protected override void StopFire()
        {
            base.StopFire();
            _animationContrl.StopAttack();
        }

        public override void OnDie()
        {
            _isFire = false;
            _moveDir = Vector3.zero;
            playerAIController.Lock();
            base.OnDie();
            _animationContrl.OnDie();
            SceneManager.Instance.CurrentSence.OnPlayerDeath(Id);
        }
    }
}
