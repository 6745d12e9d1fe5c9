/*
 * Mirrors movement and attack state into Animator parameters: every call stores its flag, while
 * the Animator calls are skipped when the owner has none. Initialize must run first to find the
 * Animator; before that, the calls only change the flags. Death clears movement and attack before
 * it sets the death parameter.
 */
using UnityEngine;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Animations.Player
{
    /// <summary>
    /// 人物动画控制: keeps whether the character moves and attacks, and hands it to the model's
    /// Animator, when the model has one (the models are missing art).
    /// </summary>
    public class PlayerAnimationCtrl : BaseAnimationCtrl
    {
        private Animator _animator;
        private bool _moving;
        private bool _attacking;

        public void Initialize(Character owner)
        {
            // Null when the owner has no Animator, so each later method checks it before touching
            // parameters.
            _animator = owner.GetComponent<Animator>();
        }

        public bool moving
        {
            get { return _moving; }
        }

        public bool Attacking
        {
            get { return _attacking; }
            set
            {
                _attacking = value;
                if (_animator != null)
                {
                    // true sets ATTACK to MAIN_ATTACK; false sets it to STOP_ATTACK.
                    _animator.SetInteger(AnimationName.ATTACK, value ? AnimationValue.MAIN_ATTACK : AnimationValue.STOP_ATTACK);
                }
            }
        }

        public void Move(int moveType)
        {
            _moving = true;
            if (_animator != null)
            {
                _animator.SetBool(AnimationName.MOVE, AnimationValue.MOVE);
                _animator.SetInteger(AnimationName.MOVE_TYPE, moveType);
            }
        }

        public void StopMove()
        {
            _moving = false;
            if (_animator != null)
            {
                _animator.SetBool(AnimationName.MOVE, AnimationValue.STOP_MOVE);
                _animator.SetInteger(AnimationName.MOVE_TYPE, AnimationValue.MOVE_TYPE_STOP);
            }
        }

        public void StopAttack()
        {
            // Goes through the Attacking setter, so the Animator parameter is reset along with the
            // flag.
            Attacking = false;
        }

        public void OnDie()
        {
            // Movement and attack parameters are cleared before DEATH is set.
            StopMove();
            StopAttack();
            if (_animator != null)
            {
                _animator.SetBool(AnimationName.DEATH, true);
            }
        }
    }
}
