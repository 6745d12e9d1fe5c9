/*
 * Speed, attack range and chase range are read from the MonsterVo that Start takes from _dataVo,
 * so they are valid only once Start has run. Start attaches the AI and a health bar, DoAttack
 * spaces out uses of one skill, and OnDie schedules the monster's removal through SceneManager.
 */
using UnityEngine;
using BrateLix.HUD;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.State;

namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    /// <summary>
    /// 怪物: a monster of MonsterManager (MonsterVo). Its AI walks to the player inside trace_area
    /// and attacks every att_speed seconds inside att_area with its first skill; a health bar shows
    /// its hp. Dead, it lies deathTime seconds before the scene removes it.
    /// </summary>
    public class MonsterCharacter : Character
    {
        private MonsterVo _monsterVo;
        private BaseAIController _aiController;
        private HealthBarWindow _healthBar;
        private int _skillId;
        private float _attackTime = 0;

        public override float moveSpeed
        {
            get { return _monsterVo.speed; }
        }

        public override float attackArea
        {
            get { return _monsterVo.att_area; }
        }

        public override float traceArea
        {
            get { return _monsterVo.trace_area; }
        }

        public override void Start()
        {
            _monsterVo = (MonsterVo)_dataVo;
            if (_monsterVo.skillDic != null)
            {
                // Only the first key the dictionary yields is kept; with no skills, _skillId stays
                // 0.
                foreach (int id in _monsterVo.skillDic.Keys)
                {
                    _skillId = id;
                    break;
                }
            }
            _aiController = gameObject.AddComponent<BaseAIController>();
            _aiController.owner = this;
            _healthBar = HUDManager.Instance.ShowWindow("HealthBarWindow").GetComponent<HealthBarWindow>();
            _healthBar.owner = this;
            base.Start();
        }

        public override void DoAttack()
        {
            // With att_speed 1.5, an attack at 10.0 means none before 11.5. Because _attackTime
            // starts at 0, the first attack can come once Time.time reaches att_speed.
            if (Time.time - _attackTime >= _monsterVo.att_speed)
            {
                _attackTime = Time.time;
                _skillAct.UseAction(_skillId, Vector3.zero, Vector3.zero);
            }
        }

        public override void OnDie()
        {
            _aiController.Lock();
            base.OnDie();
            // Invoke finds the method by its name, so "RemoveMonster" must match it.
            Invoke("RemoveMonster", _monsterVo.deathTime);
        }

        private void RemoveMonster()
        {
            SceneManager.Instance.RemoveMonster(Id);
        }

        public override void Destroy()
        {
            // The health bar is a separate HUD window, so it has to be destroyed here. The null
            // check covers a Destroy that comes before Start.
            if (_healthBar != null)
            {
                Object.Destroy(_healthBar.gameObject);
            }
            base.Destroy();
        }
    }
}
