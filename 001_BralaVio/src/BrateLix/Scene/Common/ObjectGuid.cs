using System;
using UnityEngine;

namespace BrateLix.Scene.Common {
    /// <summary>
    /// 对象ID的结构
    /// </summary>
	public struct ObjectGuid {
        // 对象ID会拆分成三类，而且利用的是long中的高8位存放类型
        // |8bit |16bit |8bit |32bit |
        // |type |subid |     |id    |
		private readonly long raw;

        /// <summary>
        /// 本身的函数
        /// </summary>
        /// <param name="guid"></param>
        public ObjectGuid(long guid) {
			raw = guid;
		}
        /// <summary>
        /// 本身的构造函数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public ObjectGuid(byte type, int id) {
			// Casting id to uint stops sign extension, so a negative id fills only the low 32 bits
			// and leaves the type byte intact. Type 3 with id 7 gives 0x0300000000000007.
			raw = ((long)type << 56) | (uint)id;
		}
        /// <summary>
        /// 本身的对象构造，设置对象的类型，编号，和列表顺序
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <param name="subId"></param>
        public ObjectGuid(byte type, int id, short subId) {
            // SubId goes to bits 40 to 55, and neither constructor sets bits 32 to 39. Type 1, id
            // 5, subId 2 gives 0x0100020000000005.
            raw = ((long)type << 56) | ((long)(ushort)subId << 40) | (uint)id;
		}

        /// <summary>
        /// 对象的ID
        /// </summary>
		public int Id {
			get {
				// Keeps the low 32 bits. The int cast turns 0xFFFFFFFF back into -1, so negative
				// ids round-trip.
				return (int)(raw & uint.MaxValue);
			}
		}

        /// <summary>
        /// 获取绑定在Monster等中的列表ID
        /// </summary>
		public short SubId {
			get {
				return (short)((raw & 0x00ffff0000000000) >> 40);
			}
		}

        /// <summary>
        /// 对象的类型
        /// </summary>
		public byte Type {
			get {
				// The shift is arithmetic, but the byte cast keeps only the low 8 bits, so types
				// 128 to 255 come back unchanged.
				return (byte)(raw >> 56);
			}
		}

        /// <summary>
        /// 继承的类函数
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
		public override bool Equals(object obj) {
			// Only a boxed ObjectGuid can match. A boxed long with the same raw value returns
			// false despite the implicit conversion.
			if (obj == null || obj.GetType() != typeof(ObjectGuid))
				return false;
			return raw == ((ObjectGuid)obj).raw;
		}

        /// <summary>
        /// 继承的类函数
        /// </summary>
        /// <returns></returns>
		public override int GetHashCode() {
			return raw.GetHashCode();
		}

        /// <summary>
        /// 继承的类函数
        /// </summary>
        /// <returns></returns>
		public override string ToString() {
			// SubId is left out, so guids that differ only in SubId print the same.
			return "{ " + this.Type + ", " + this.Id + " }";
		}

        /// <summary>
        /// 将对象转成long类型
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
		public static implicit operator long(ObjectGuid guid) {
			// Both conversions keep all 64 bits, so long and ObjectGuid convert back and forth
			// without loss.
			return guid.raw;
		}

        /// <summary>
        /// 将对long类型的数值对象化
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
		public static implicit operator ObjectGuid(long guid) {
			return new ObjectGuid(guid);
		}

        /// <summary>
        /// 对象的等于比较
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
		public static bool operator ==(ObjectGuid lhs, ObjectGuid rhs) {
			return lhs.raw == rhs.raw;
		}

        /// <summary>
        /// 对象的不等于比较
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
		public static bool operator !=(ObjectGuid lhs, ObjectGuid rhs) {
			return lhs.raw != rhs.raw;
		}
	}
}
