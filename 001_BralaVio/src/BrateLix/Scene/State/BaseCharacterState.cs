/*
 * Base MonoBehaviour for character states. Lock counts nested locks and disables the component.
 * UnLock re-enables it on every call and lowers the count, never below zero. StartState and
 * EndState are empty hooks for subclasses.
 */
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Animations;
using System.Collections.Generic;

namespace BrateLix.Scene.State
{
	public class BaseCharacterState:MonoBehaviour {
		
		[HideInInspector]
		public List<BaseCharacterState> mLockStateList = new List<BaseCharacterState>();

		public Character owner;

		public bool stopRun;

		public BaseAnimationCtrl animationContrl;

        private int LockTimes;

		public virtual void Lock()
		{
            LockTimes++;
			if(transform != null)
				enabled = false;
		}
		
		public virtual void UnLock()
		{
			if(transform != null)
				enabled = true;

            LockTimes--;
            if (LockTimes <= 0)
            {
                LockTimes = 0;
            }
		}

		public virtual void StartState()
		{

		}
		
		public virtual void EndState()
		{
		}

	}
}
