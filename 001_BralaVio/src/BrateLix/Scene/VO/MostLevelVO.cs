using ProtoBuf;

namespace BrateLix.Scene.VO
{
	/// <summary>
	/// 怪物等级属性: a monster type's stats at one level; skillid and skilllv are matching comma
	/// lists of its skills and their levels.
	/// </summary>
	[ProtoContract]
	public class MostLevelVO
	{
		[ProtoMember(1)]
		public int hp;
		[ProtoMember(2)]
		public int attack;
		[ProtoMember(3)]
		public int def;
		[ProtoMember(4)]
		public int hit;
		[ProtoMember(5)]
		public int dodge;
		[ProtoMember(6)]
		public int crit;
		[ProtoMember(7)]
		public int anti_crit;
		[ProtoMember(8)]
		public float anti_1;
		[ProtoMember(9)]
		public float anti_2;
		[ProtoMember(10)]
		public float anti_3;
		[ProtoMember(11)]
		public float anti_4;
		[ProtoMember(12)]
		public float anti_5;
		[ProtoMember(13)]
		public float anti_6;
		[ProtoMember(14)]
		public string skillid = string.Empty;
		[ProtoMember(15)]
		public string skilllv = string.Empty;
	}
}
