/*
 * A protobuf-net contract pairing an account id with an account name.
 */
using System;
using ProtoBuf;

namespace BrateLix.Local.DB
{
	[ProtoContract]
	public class MUser
	{
		[ProtoMember(1)]
		public Int32 accid;
		[ProtoMember(2)]
		public String accname;
	}
}
