/*
 * Carries one attack: attacker id and position, hp and mp values, skill and level, target
 * position, direction and id, and the HitedVo results; isClient starts false.
 */
using System.Collections.Generic;

namespace BrateLix.Scene.VO.Fight
{
	public class FightVo
	{
		public int type;
		public int attackId;
		public int x;
		public int y;
		public int attackhp;
		public int attackmp;
        public int skill;
        public int skill_level;
        public int target_x;
		public int target_y;
		
		
		public int target_direct;
		public int targetId;

        public bool isClient = false;
        
		public List<HitedVo> hitedList;
	}
}
