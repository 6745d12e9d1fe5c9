/*
 * Base MonoBehaviour for a character's skills. Start finds the owner Character and sets up the
 * hostile layer mask, the tags, the gun transform and the weapon data. Subclasses override the
 * virtual hooks (UseAction, ChangeClip, JustHit, JustAct, Stop, OnDie, Passive). UseAction
 * resolves a skill id through SkillManager into _skillVO, which Interrupt and interrupt then read.
 * SetAnimator turns string key/value pairs into typed Animator parameters and only works once the
 * animator setter has been given a value.
 */
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Effect;
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;

namespace BrateLix.Scene.Skill
{
	public class BaseSkill : MonoBehaviour {
		public int SkillID = 0;

		public bool playing = false;


		
		/// <summary>
		/// Input type that LockCharacter passes to Character.LockPlayerInput; it is MOVE unless a
		/// subclass changes it.
		/// </summary>
		protected InputType mInputType= InputType.MOVE;

		protected int step;
		protected int start;
		protected int end;

        protected BasicEffect _effect;
        protected GameObject _effObj = null;

		protected Animator _animator;

		protected SkillVo _skillVO;

		protected Character character;
		
		protected LayerMask layerMask;
		protected LayerMask layerMap;
		protected string enmenyTag;
		protected string ownerTag;

		protected bool _isstop = false;

		protected Transform gun;

		protected GoodsBasic goodBasic;

		protected bool _moving = false;

		protected Transform fireTrans;

		protected Transform gunTrans;

		protected bool _islock;

		public DaleteUnLockCharacter unLockEvent;

		/// <summary>
		/// Looks the id up in the skill config; an unknown id gives null, which the VO overload
		/// ignores.
		/// </summary>
		public void  UseSkill(int skillId)
		{
			_skillVO = SkillManager.Instance.GetSkillVOByTypeId(skillId);
            UseSkill(_skillVO);
		}

        public virtual void UseSkill(SkillVo skillVO)
		{
			// SkillID is cleared before the null check, so a null VO leaves it at 0. Because of
			// this reset, the comparison below clears playing for any skill whose skill_id is not
			// 0.
			SkillID = 0;
			if(skillVO == null)
            {
				return;
			}

			_skillVO = skillVO;

            if (skillVO.skill_id != SkillID && _skillVO != null)
            {
                playing = false;
            }

            SkillID = skillVO.skill_id;

		}

		public bool islock
		{
			get{
				return _islock;
			}
		}

		public virtual void ChangeClip(int actId)
		{
			playing = true;
			_isstop = false;
		}


		/// <summary>
		/// Records whether the owner is moving, which SetAnimator uses to turn attack value "10"
		/// into "1".
		/// </summary>
		public virtual void UseAction(int skillid,Vector3 weaponPos, Vector3 firePos,bool moving)
		{
			_moving = moving;
			UseAction(skillid,weaponPos,firePos);
		}

		public virtual void JustHit(int hitid)
		{

		}

		public virtual void JustAct(int actid)
		{
			
		}


		public virtual void OnDie()
		{

		}

        public virtual bool IsInSkill
        {
            get
            {
                return false;
            }
        }

		public Animator animator
		{
			set{
				_animator = value;
			}

		}

		
		public virtual void  Passive(SkillVo skillVO)
		{

		}

		public virtual void UseAction(int skillid,Vector3 weaponPos, Vector3 firePos)
		{
			UseSkill(skillid);

		}


		public virtual void Stop()
		{
			_isstop = true;
			playing = false;

			if(unLockEvent != null)
			{
				unLockEvent();
			}
		}

		/// <summary>
		/// True only when the current skill has itrptHit 1 and either itrpthitIds is "0" or
		/// itrptIds lists skillId as a decimal string; e.g. skillId 205 matches an entry "205".
		/// </summary>
		public bool Interrupt(int skillId)
		{
			if(_skillVO != null && _skillVO.itrptHit == 1)
			{
				if(_skillVO.itrpthitIds == "0")
				{
					return true;
				}
				
				else if(_skillVO.itrptIds != null)
				{
					foreach(string str in _skillVO.itrptIds)
					{
						if(str == skillId.ToString())
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Reports true when no skill is loaded; otherwise only an interrupt value of 1 counts.
		/// </summary>
		public bool interrupt
		{
			get{
				if(_skillVO != null)
				{
					return (_skillVO.interrupt == 1);	
				}
				return true;
			}
		}

		/// <summary>
		/// Keys outside the cases below are ignored. int.Parse and float.Parse throw on non-numeric
		/// text, and the bool keys are true only for "1".
		/// </summary>
		protected void SetAnimator(string key,string value)
		{

			if(_animator == null)
			{
				return;
			}

			if("attack" == key)
			{
				if(_moving == true && value == "10")
				{
					value = "1";
				}
			}

			switch(key)
	        {
	      
				case "attack":
				case "hurt":
				case "moveType":
				case "showAction":
		               _animator.SetInteger(key,int.Parse(value));
		               
	               break;
				
				case "move":
				case "die":
	            case "spawn":
				case "bird":

					_animator.SetBool(key,value == "1");

					break;

				case "movespeed":

					_animator.SetFloat(key,float.Parse(value));

					break;

			}
		}

		/// <summary>
		/// Does nothing, and leaves _islock false, when Start found no Character.
		/// </summary>
		protected virtual void LockCharacter()
		{
			if(character != null)
			{			
				character.LockPlayerInput(mInputType);
				character.LockMove(true);
				_islock = true;
			}
		}

        protected Character GetTargetCharacter(GameObject go)
        {
			return go.GetComponent<Character>();
		}
		
		/// <summary>
		/// trans sits at vet3 and looks at vet3 plus this object's forward vector, so it faces the
		/// same direction as this object.
		/// </summary>
		protected void TargetPos(Transform trans,Vector3 vet3)
		{
			trans.position = vet3;
			trans.LookAt(transform.forward + vet3);
		}

		/// <summary>
		/// Expects a Character on the same GameObject. A Monster-tagged owner targets the Player
		/// layer; any other owner targets the Monster and Props layers.
		/// </summary>
		private void Start()
		{
			character = gameObject.GetComponent<Character>();


			layerMask = character.tag =="Monster" ? 1<<LayerMask.NameToLayer("Player") : (1<<LayerMask.NameToLayer("Monster")|1<<LayerMask.NameToLayer("Props"));

			enmenyTag = character.tag == "Monster" ? "Player" : "Monster";

			ownerTag = character.tag == "Monster" ? "Monster" : "Player";


			// The path ends in "gun" plus EquipManager's weapon type, so which transform is found
			// depends on the weapon equipped when Start runs.
			gun = transform.FindChild("B_root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/B_gun/gun" + EquipManager.Instance.weaponType);
			
		
			goodBasic = GoodsListManage.Instance.getBasicGood(RoleManager.Instance.roleBaseInfo.gunBodyId);

			layerMap = 1 << LayerMask.NameToLayer("mapsystem");

			fireTrans = character.fireTrans;
			gunTrans = character.gunTrans;

		}		
		
		private static Dictionary<string, int> df;
	}
}
