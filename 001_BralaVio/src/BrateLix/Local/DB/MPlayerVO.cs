/*
 * A protobuf-net contract for a player record. It covers the account link, name, sex and career,
 * currencies, level and experience, energy and hp with their limits, and the combat stats. It also
 * covers arena and progress values and login and timing fields. accname, last_login_ip, nickname
 * and weapon are strings; the rest are 32-bit integers. The field names parallel the PlayerConst
 * keys CreateRole writes, though fields such as vip, vip_time, online_time, relive_times, tired
 * and equip are not among those keys.
 */
using System;
using ProtoBuf;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Map;
using BrateLix.Scene.Mail;

namespace BrateLix.Local.DB
{
	[ProtoContract]
	public class MPlayerVO
	{
		[ProtoMember(1)]
		public Int32 accid;
		[ProtoMember(2)]
		public String accname;
		[ProtoMember(3)]
		public Int32 ant_penetration;
		[ProtoMember(4)]
		public Int32 arena_max_num;
		[ProtoMember(5)]
		public Int32 arena_open;
		[ProtoMember(6)]
		public Int32 arena_rank;
		[ProtoMember(7)]
		public Int32 arena_score;
		[ProtoMember(8)]
		public Int32 attack;
		[ProtoMember(9)]
		public Int32 att_distan;
		[ProtoMember(10)]
		public Int32 bullet_num;
		[ProtoMember(11)]
		public Int32 career;
		[ProtoMember(12)]
		public Int32 cash;
		[ProtoMember(13)]
		public Int32 cell_num;
		[ProtoMember(14)]
		public Int32 cfq_anti;
		[ProtoMember(15)]
		public Int32 challeng_open;
		[ProtoMember(16)]
		public Int32 crit;
		[ProtoMember(17)]
		public Int32 crit_hurt;
		[ProtoMember(18)]
		public Int32 def;
		[ProtoMember(19)]
		public Int32 dodge;
		/// <summary>
		/// CreateRole sets energy and max_energy to the same level-1 value. OnLogin replaces energy
		/// and energy_time with what RestorePlayerEnergy returns.
		/// </summary>
		[ProtoMember(20)]
		public Int32 energy;
		[ProtoMember(21)]
		public Int32 energy_time;
		[ProtoMember(22)]
		public Int32 equip;
		[ProtoMember(23)]
		public Int32 euip_drop;
		[ProtoMember(24)]
		public Int32 exp;
		[ProtoMember(25)]
		public Int32 exp_get;
		[ProtoMember(26)]
		public Int32 exp_lim;
		[ProtoMember(27)]
		public Int32 glod_get;
		[ProtoMember(28)]
		public Int32 gold;
		[ProtoMember(29)]
		public Int32 hit;
		[ProtoMember(30)]
		public Int32 honour;
		[ProtoMember(31)]
		public Int32 hp;
		/// <summary>
		/// hp and hp_lim both start at the level-1 hp when a role is created.
		/// </summary>
		[ProtoMember(32)]
		public Int32 hp_lim;
		[ProtoMember(33)]
		public Int32 id;
		[ProtoMember(34)]
		public Int32 jjbq_anti;
		[ProtoMember(35)]
		public Int32 last_action_time;
		[ProtoMember(36)]
		public String last_login_ip;
		[ProtoMember(37)]
		public Int32 last_login_time;
		[ProtoMember(38)]
		public Int32 level;
		[ProtoMember(39)]
		public Int32 love;
		[ProtoMember(40)]
		public Int32 max_energy;
		[ProtoMember(41)]
		public Int32 mp;
		[ProtoMember(42)]
		public Int32 mp_lim;
		[ProtoMember(43)]
		public Int32 newstep;
		[ProtoMember(44)]
		public String nickname;
		[ProtoMember(45)]
		public Int32 online_time;
		[ProtoMember(46)]
		public Int32 penetration;
		[ProtoMember(47)]
		public Int32 prev_login_time;
		[ProtoMember(48)]
		public Int32 qjq_anti;
		[ProtoMember(49)]
		public Int32 reg_time;
		[ProtoMember(50)]
		public Int32 relive_times;
		[ProtoMember(51)]
		public Int32 reload_speed;
		[ProtoMember(52)]
		public Int32 sdq_anti;
		[ProtoMember(53)]
		public Int32 sex;
		[ProtoMember(54)]
		public Int32 skill_cd;
		[ProtoMember(55)]
		public Int32 skill_effct_delay;
		[ProtoMember(56)]
		public Int32 skill_effect_anti;
		[ProtoMember(57)]
		public Int32 skill_tigger;
		[ProtoMember(58)]
		public Int32 sn;
		[ProtoMember(59)]
		public Int32 speed;
		[ProtoMember(60)]
		public Int32 status;
		[ProtoMember(61)]
		public Int32 ten;
		[ProtoMember(62)]
		public Int32 tired;
		[ProtoMember(63)]
		public Int32 tjbq_anti;
		/// <summary>
		/// tried, with tag 64, is a separate field from tired, with tag 62. CreateRole writes tried
		/// as 100 together with tried_time, and leaves tired unset.
		/// </summary>
		[ProtoMember(64)]
		public Int32 tried;
		[ProtoMember(65)]
		public Int32 tried_time;
		[ProtoMember(66)]
		public Int32 vip;
		[ProtoMember(67)]
		public Int32 vip_time;
		[ProtoMember(68)]
		public Int32 weapon_speed;
		[ProtoMember(69)]
		public Int32 wxcfq_anti;
		[ProtoMember(70)]
		public String weapon;
	}
}
