using System.Collections.Generic;
using BralaVio.FightCorpse.VO.Net;

namespace BrateLix.Scene.VO
{
	/// <summary>
	/// 怪物信息: a monster of the scene, made by MonsterManager from its type (monster.txt) at a
	/// level; id is its local id in the scene and (x, y) its place.
	/// </summary>
	public class MonsterVo : LiveThingVo
	{
		public int id;
		public int type;
		public int mid;
		public string name;
		public string modleId;
		public string skinId;
		public int lv;
		public float att_area;
		public float trace_area;
		public float speed;
		public float att_speed;
		public int retime;
		public string icon;
		public string dieHitId;
		public string dieSound;
		public string critHitId;
		public string hitSound;
		public string effect;
		public int control;
		public float relSpeed;
		public float deathTime;
		public int effectType;
		public int summon;
		public int brBlood;
		public string brNames;
		public float height;
		public int anti_crit;
		public Dictionary<int, MstSkillVO> skillDic;
		public int hit;
		public int dodge;
		public int crit;
		public int x;
		public int y;
	}
}
