/*
 * Holds a guild-pray rank-reward row as a protobuf-net contract, with a key on tag 1 and a rank on
 * tag 2. Unrecognized tags are kept so they can be written back out.
 */
using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ConfGuildPrayRankRewardInfo")]
	public class ConfGuildPrayRankRewardInfo : global::ProtoBuf.IExtensible
	{

		private int _PrimaryKey;

		private int _Rank;

		private global::ProtoBuf.IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PrimaryKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PrimaryKey
		{
			get { return _PrimaryKey; }
			set { _PrimaryKey = value; }
		}

		/// <summary>
		/// Rank is signed and unchecked, so zero or negative values pass through. A negative rank
		/// costs ten bytes in TwosComplement encoding.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Rank
		{
			get { return _Rank; }
			set { _Rank = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
