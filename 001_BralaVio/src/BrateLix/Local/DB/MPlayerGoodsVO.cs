/*
 * A Protocol Buffers contract, built with protobuf-net attributes, for one goods item held by a
 * player. It holds identity and ownership fields such as id, goods_id and player_id, and placement
 * and kind in location, type and subtype. It also holds counts, levels, star and strengthening
 * progress, polishing data, and the same set of combat stat values found in the player and level
 * records. goods_name, holes, new_polish_pro, parts, polish_pro and randpro are strings; every
 * other field is a 32-bit integer.
 */
using System;
using ProtoBuf;

namespace BrateLix.Local.DB
{
	/// <summary>
	/// Each ProtoMember number is the field's tag on the wire, and values are matched by tag, not
	/// by name. Changing or reusing a number breaks reading data written with the old numbering.
	/// </summary>
	[ProtoContract]
	public class MPlayerGoodsVO
	{
		[ProtoMember(1)]
		public Int32 ant_penetration;
		[ProtoMember(2)]
		public Int32 attack;
		[ProtoMember(3)]
		public Int32 att_distan;
		[ProtoMember(4)]
		public Int32 bullet_num;
		[ProtoMember(5)]
		public Int32 cfq_anti;
		[ProtoMember(6)]
		public Int32 crit;
		[ProtoMember(7)]
		public Int32 crit_hurt;
		[ProtoMember(8)]
		public Int32 def;
		[ProtoMember(9)]
		public Int32 dodge;
		[ProtoMember(10)]
		public Int32 energy;
		[ProtoMember(11)]
		public Int32 euip_drop;
		[ProtoMember(12)]
		public Int32 exp;
		[ProtoMember(13)]
		public Int32 exp_get;
		[ProtoMember(14)]
		public Int32 glod_get;
		[ProtoMember(15)]
		public Int32 goods_id;
		[ProtoMember(16)]
		public String goods_name;
		[ProtoMember(17)]
		public Int32 hit;
		[ProtoMember(18)]
		public String holes;
		[ProtoMember(19)]
		public Int32 hp;
		[ProtoMember(20)]
		public Int32 id;
		[ProtoMember(21)]
		public Int32 isUpStar;
		[ProtoMember(22)]
		public Int32 jjbq_anti;
		[ProtoMember(23)]
		public Int32 level;
		[ProtoMember(24)]
		public Int32 level_stren_num;
		[ProtoMember(25)]
		public Int32 location;
		[ProtoMember(26)]
		public Int32 max_exp;
		[ProtoMember(27)]
		public Int32 max_stren;
		[ProtoMember(28)]
		public Int32 motility;
		[ProtoMember(29)]
		public Int32 mp;
		[ProtoMember(30)]
		public String new_polish_pro;
		[ProtoMember(31)]
		public Int32 num;
		[ProtoMember(32)]
		public String parts;
		[ProtoMember(33)]
		public Int32 penetration;
		[ProtoMember(34)]
		public Int32 player_id;
		[ProtoMember(35)]
		public Int32 polish_num;
		[ProtoMember(36)]
		public String polish_pro;
		[ProtoMember(37)]
		public Int32 qjq_anti;
		[ProtoMember(38)]
		public Int32 quality;
		[ProtoMember(39)]
		public String randpro;
		[ProtoMember(40)]
		public Int32 reload_speed;
		[ProtoMember(41)]
		public Int32 sdq_anti;
		[ProtoMember(42)]
		public Int32 sell_price;
		[ProtoMember(43)]
		public Int32 skillId;
		[ProtoMember(44)]
		public Int32 skill_cd;
		[ProtoMember(45)]
		public Int32 skill_effct_delay;
		[ProtoMember(46)]
		public Int32 skill_effect_anti;
		[ProtoMember(47)]
		public Int32 skill_tigger;
		[ProtoMember(48)]
		public Int32 speed;
		[ProtoMember(49)]
		public Int32 star;
		[ProtoMember(50)]
		public Int32 stren_num;
		[ProtoMember(51)]
		public Int32 subtype;
		[ProtoMember(52)]
		public Int32 ten;
		[ProtoMember(53)]
		public Int32 tired;
		[ProtoMember(54)]
		public Int32 tjbq_anti;
		[ProtoMember(55)]
		public Int32 type;
		[ProtoMember(56)]
		public Int32 weapon_speed;
		[ProtoMember(57)]
		public Int32 wxcfq_anti;
	}
}
