/*
 * Holds one monster type as a protobuf contract. Its fixed fields use tags 1 to 24, and its
 * per-level stats sit in a dictionary at tag 25. GetLevelVO looks a level up in that dictionary.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO
{
	/// <summary>
	/// 怪物配置: one monster type of monster.txt, with its stats per level.
	/// </summary>
	[ProtoContract]
	public class MostXMlVO
	{
		/// <summary>
		/// These tag numbers are the wire keys, so renumbering any field stops data serialized with
		/// the old numbers from reading back into it.
		/// </summary>
		[ProtoMember(1)]
		public int mid;
		[ProtoMember(2)]
		public int type;
		[ProtoMember(3)]
		public string name;
		[ProtoMember(4)]
		public string modleId;
		[ProtoMember(5)]
		public string skinId;
		[ProtoMember(6)]
		public float att_area;
		[ProtoMember(7)]
		public float trace_area;
		[ProtoMember(8)]
		public float speed;
		[ProtoMember(9)]
		public float att_speed;
		[ProtoMember(10)]
		public int retime;
		[ProtoMember(11)]
		public string icon;
		[ProtoMember(12)]
		public string dieHitId;
		[ProtoMember(13)]
		public string dieSound;
		[ProtoMember(14)]
		public string critHitId;
		[ProtoMember(15)]
		public string hitsound;
		[ProtoMember(16)]
		public string effect;
		[ProtoMember(17)]
		public int control;
		[ProtoMember(18)]
		public float relSpeed;
		[ProtoMember(19)]
		public float deathTime;
		[ProtoMember(20)]
		public int effectType;
		[ProtoMember(21)]
		public int summon;
		[ProtoMember(22)]
		public int brBlood;
		[ProtoMember(23)]
		public string brNames;
		[ProtoMember(24)]
		public float height;
		/// <summary>
		/// Created empty at construction, so GetLevelVO on a fresh instance returns null instead of
		/// throwing.
		/// </summary>
		[ProtoMember(25)]
		public Dictionary<int, MostLevelVO> levels = new Dictionary<int, MostLevelVO>();

		/// <summary>
		/// Null for a level the type has no row for.
		/// </summary>
		public MostLevelVO GetLevelVO(int level)
		{
			// Checked first because the indexer throws KeyNotFoundException for a missing key. For
			// example, level 7 on a type with rows 1 to 5 returns null.
			if (levels.ContainsKey(level))
			{
				return levels[level];
			}
			return null;
		}
	}
}
