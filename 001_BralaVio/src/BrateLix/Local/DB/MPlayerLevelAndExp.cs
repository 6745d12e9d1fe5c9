/*
 * A protobuf-net contract of base values for one player level: level, an exp value, energy and hp,
 * plus the combat stat set shared with players and goods. CreateRole reads the level-1 record
 * through EquipManager and copies these values into the new player row.
 */
using System;
using ProtoBuf;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse;
using BrateLix.Local.DB;

namespace BrateLix.Local.DB
{
	[ProtoContract]
	public class MPlayerLevelAndExp
	{
		[ProtoMember(1)]
		public Int32 attack;
		[ProtoMember(2)]
		public Int32 att_distan;
		[ProtoMember(3)]
		public Int32 bullet_num;
		[ProtoMember(4)]
		public Int32 cfq_anti;
		[ProtoMember(5)]
		public Int32 crit;
		[ProtoMember(6)]
		public Int32 crit_hurt;
		[ProtoMember(7)]
		public Int32 def;
		[ProtoMember(8)]
		public Int32 dodge;
		[ProtoMember(9)]
		public Int32 energy;
		[ProtoMember(10)]
		public Int32 euip_drop;
		/// <summary>
		/// CreateRole stores this value as the new player's exp_lim, not as its starting exp, which
		/// is 0.
		/// </summary>
		[ProtoMember(11)]
		public Int32 exp;
		[ProtoMember(12)]
		public Int32 exp_get;
		[ProtoMember(13)]
		public Int32 glod_get;
		[ProtoMember(14)]
		public Int32 hit;
		[ProtoMember(15)]
		public Int32 hp;
		[ProtoMember(16)]
		public Int32 jjbq_anti;
		[ProtoMember(17)]
		public Int32 level;
		[ProtoMember(18)]
		public Int32 penetration;
		[ProtoMember(19)]
		public Int32 qjq_anti;
		[ProtoMember(20)]
		public Int32 reload_speed;
		[ProtoMember(21)]
		public Int32 sdq_anti;
		[ProtoMember(22)]
		public Int32 skill_cd;
		[ProtoMember(23)]
		public Int32 skill_effct_delay;
		[ProtoMember(24)]
		public Int32 skill_effect_anti;
		[ProtoMember(25)]
		public Int32 skill_tigger;
		[ProtoMember(26)]
		public Int32 speed;
		[ProtoMember(27)]
		public Int32 ten;
		[ProtoMember(28)]
		public Int32 tjbq_anti;
		[ProtoMember(29)]
		public Int32 top;
		[ProtoMember(30)]
		public Int32 weapon_speed;
		[ProtoMember(31)]
		public Int32 wxcfq_anti;
	}
}
